namespace GoogleMobileAds.Common.Mediation.IronSource
{
    /// <summary>
    ///  This interface defines the method used to communicate GDPR consent to
    ///  IronSource. 
    /// </summary>
    public interface IIronSourceClient
    {
        /// <summary>
        // Sets the consent for ironSource requesting only non-personalized ad,
        // to not send personal identifiable information.

        // Parameters:
        //   consent:
        //     Boolean value representing the user's consent for ironSource
        //     requesting personalized ads. true if User consent is given, otherwise false.
        /// </summary>
        void SetConsent(bool consent);
    }
}
