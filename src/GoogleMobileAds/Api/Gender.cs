namespace GoogleMobileAds.Api
{
    /// <summary>
    ///  A user gender. </summary>
    public enum Gender
    {
        /// <summary>
        ///  Unknown user gender. </summary>
        Unknown,
        /// <summary>
        ///  Male gender. </summary>
        Male,
        /// <summary>
        ///  Female gender. </summary>
        Female
    }
}
