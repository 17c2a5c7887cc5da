/*
 * Stand-in for the Appodeal ad service. It shows no ads: each call of show writes a line saying
 * that an ad of that type was asked for, and whether the service was initialised for that type.
 */
using System;

namespace AppodealAds.Unity.Api
{
	public static class Appodeal
	{
		static int initialisedTypes;
		/// how many ads were asked for, for the host to show
		public static int asked;

		public static void initialize(string appKey, int adTypes)
		{
			initialisedTypes |= adTypes;
		}

		public static void show(int adTypes)
		{
			asked++;
			bool ready = (initialisedTypes & adTypes) == adTypes;
			Console.WriteLine("Appodeal: an ad of type " + adTypes + " was asked for; the service is "
			                  + (ready ? "initialised" : "not initialised") + " for it");
		}
	}
}
