namespace GoogleMobileAds.Common.Mediation.UnityAds
{
    /// <summary>
    ///  This interface defines the method used to communicate GDPR consent to
    ///  UnityAds. 
    /// </summary>
    public interface IUnityAdsClient
    {
        /// <summary>
        // Sets user's consent for engaging in behavioural advertising. This will cause all requests made
        // after the settings are updated to be compliant with GDPR regulations.
        // Parameters:
        //   consent:
        //     Boolean value representing the user's consent for UnityAds
        //     requesting personalized ads. true if User consent is given, otherwise false.
        /// </summary>
        void SetGDPRConsentMetaData(bool consent);
    }
}
