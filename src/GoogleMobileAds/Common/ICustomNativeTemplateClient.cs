using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // An interface for client communication between the CustomNativeTemplateAd object and 
    // the underlying platform-specific implementation classes.
    // This defines a native custom template ad, and how to interact with it on the Google Mobile Ads
    // network.
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Image assets come back as raw bytes and text assets as strings, each looked up by asset
        /// name.
        /// </summary>
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        // Get the list of available asset names that are recognized in the ad.
        List<string> GetAvailableAssetNames();

        string GetText(string key);

        // Performs a click on the ad.
        void PerformClick(string assetName);

        // Records an impression to count this ad request.
        void RecordImpression();
    }
}
