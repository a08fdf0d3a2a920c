using System;

namespace GoogleMobileAds.Common
{
    // This defines a native ad loader that will issue callbacks. 
    public interface IAdLoaderClient
    {
        // This event is triggered when a native ad has been successfully loaded.
        event EventHandler<GoogleMobileAds.Api.CustomNativeEventArgs>
            OnCustomNativeTemplateAdLoaded;

        // This event is triggered when a native ad has failed to load.
        event EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Results arrive through the two events above, not as a return value.
        /// </summary>
        void LoadAd(GoogleMobileAds.Api.AdRequest request);
    }
}
