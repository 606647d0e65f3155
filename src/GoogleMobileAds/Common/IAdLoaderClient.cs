using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	// The interface for interacting with a native ad loader.
	public interface IAdLoaderClient
	{
		// This handler is called when a native ad request fails.
		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		// This handler is called when a custom native template ad assets are loaded successfully.
		event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

		// Initiates a request to load an ad.
		void LoadAd(AdRequest request);
	}
}
