using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Ad loader interface.
    /// </summary>
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Event handler for on native custom template ad loaded event.
        /// </summary>
        event EventHandler<GoogleMobileAds.Api.CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        
        /// <summary>
        /// Event handler for on ad failed to load event.
        /// </summary>
        event EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Loads ad with the given request.
        /// </summary>
        /// <param name="request">GoogleMobileAds.Api.AdRequest.</param>
        void LoadAd(GoogleMobileAds.Api.AdRequest request);
    }
}
