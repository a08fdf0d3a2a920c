namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Custom template ads are the only native format listed.
    /// </summary>
    public enum NativeAdType
    {
        // Custom native ads with snippet formatted in JSON.
        CustomTemplate
    }
}
