// Stand-in for the Google Mobile Ads SDK: there is no ad service here, so an interstitial is
// "loaded" at once and showing it prints one line.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		// An interstitial is shown once; another needs a new load.
		public void Show()
		{
			if (loaded)
			{
				Console.WriteLine("Interstitial ad shown: " + adUnitId);
				loaded = false;
			}
		}
	}
}
