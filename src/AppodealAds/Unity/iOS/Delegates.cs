/*
 * Native callback shapes: one parameterless, one carrying reward amount and name.
 */
namespace AppodealAds.Unity.iOS
{
	internal delegate void AppodealNativeDelegate();
	internal delegate void AppodealRewardedVideoDidFinishDelegate(int amount, string name);
}
