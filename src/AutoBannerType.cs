/// <summary>
/// Integer codes for the banner kind: nothing, or three rows of text.
/// </summary>
public static class AutoBannerType {
	public const int Nothing	= 0;
	public const int ThreeLiner	= 1;
}
