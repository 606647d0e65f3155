using GoogleMobileAds.Api;

/// <summary>
/// Shows an interstitial ad, loading one first when none is loaded.
/// </summary>
public class AdsCotroller
{
	static InterstitialAd interstitial;

	public static void ShowAds()
	{
		if (interstitial == null || !interstitial.IsLoaded())
		{
			// Google's sample interstitial unit, which serves test ads.
			interstitial = new InterstitialAd("ca-app-pub-3940256099942544/1033173712");
			interstitial.LoadAd(new AdRequest.Builder().Build());
		}
		interstitial.Show();
	}
}
