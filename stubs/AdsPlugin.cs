// Stand-in for the ad service: shows no ads, and writes one console line for each call.
using System;

public class AdsPlugin {
	public static readonly AdsPlugin Instance = new AdsPlugin ();

	public void Initialize (bool first, bool second) {
		Console.WriteLine ("ads: initialize (" + first + ", " + second + ")");
	}

	public void ShowInterstitial () {
		Console.WriteLine ("ads: show an interstitial (none here)");
	}
}
