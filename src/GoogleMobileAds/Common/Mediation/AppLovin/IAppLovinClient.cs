namespace GoogleMobileAds.Common.Mediation.AppLovin
{
    /// <summary>
    ///  This interface defines the methods used to communicate settings from
    ///  AppLovin to AdMob. These settings will be set using the mediation UI for AppLovin.
    /// </summary>
    public interface IAppLovinClient
    {
        /// <summary>
        /// Initialize the AppLovin SDK.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Sets whether or not the user has provided consent for information
        /// sharing and receiving of personalized or non-personalized ads (if
        /// applicable). Useful only if you have a GDPR compliant privacy policy.
        /// </summary>
        /// <param name="hasUserConsent"></param>
        void SetHasUserConsent(bool hasUserConsent);

        /// <summary>
        /// Sets whether or not the user has declared themselves as being child-directed for purposes of
        /// the Children's Online Privacy Protection Act (COPPA).
        /// </summary>
        /// <param name="isAgeRestrictedUser"></param>
        void SetIsAgeRestrictedUser(bool isAgeRestrictedUser);
    }
}
