namespace GoogleMobileAds.Common
{
    // The interface for interacting with the Mobile Ads SDK platform code.
    public interface IMobileAdsClient
    {
        void Initialize(string appId);

        /// <summary>
        /// Expected range is 0 to 1. Muting is set separately below.
        /// </summary>
        void SetApplicationVolume(float volume);

        void SetApplicationMuted(bool muted);
    }
}
