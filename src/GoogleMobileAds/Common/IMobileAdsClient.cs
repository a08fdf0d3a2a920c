namespace GoogleMobileAds.Common
{
    // Provides functions of the MobileAds class. 
    public interface IMobileAdsClient
    {
        // Initializes the SDK.
        void Initialize(string appId);

        // Sets the app's volume.
        void SetApplicationVolume(float volume);

        // Whether the app's volume should be muted or not.
        void SetApplicationMuted(bool muted);
    }
}
