namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines all the ad positions available for banner ads.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Values follow declaration order, so reordering changes their integer values.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }
}
