namespace GoogleMobileAds.Api
{
    // Display position of the ad.
    public enum AdPosition
    {
        // Ad is positioned at top of screen.
        Top,

        // Ad is positioned at bottom of screen.
        Bottom,

        // Ad is positioned at top-left of screen.
        TopLeft,

        // Ad is positioned at top-right of screen.
        TopRight,

        // Ad is positioned at bottom-left of screen.
        BottomLeft,

        // Ad is positioned at bottom-right of screen.
        BottomRight,

        // Ad is positioned at center of screen.
        Center,
    }
}
