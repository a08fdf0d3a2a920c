namespace GoogleMobileAds.Api
{
    // Represents a user's gender for the purpose of ad targeting.
    public enum Gender
    {
        // Unknown gender.
        Unknown,

        // Male gender.
        Male,

        // Female gender.
        Female
    }
}
