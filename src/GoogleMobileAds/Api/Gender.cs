namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An enum indicating the user's gender.
    /// </summary>
    public enum Gender {
        /// <summary>
        /// Unknown is 0, so an unset gender reads as Unknown.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
