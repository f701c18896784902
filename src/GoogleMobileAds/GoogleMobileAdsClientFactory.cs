using UnityEngine;

using GoogleMobileAds.Android;

namespace GoogleMobileAds
{
    /// <summary>
    /// Assists in the creation of client side shims to the Google Mobile Ads SDK.
    /// </summary>
    class GoogleMobileAdsClientFactory
    {
        #region Android clients

        /// <summary>
        /// Returns an instance of Android banner client.
        /// </summary>
        internal static Common.IGoogleMobileAdsBannerClient GetGoogleMobileAdsBannerClient(
                Common.IAdListener listener)
        {

            // This factory has Android clients only; each call builds a new banner client bound to
            // the listener passed in.
            return new AndroidBannerClient(listener);
        }

        /// <summary>
        /// Returns an instance of Android interstitial client.
        /// </summary>
        internal static Common.IGoogleMobileAdsInterstitialClient
                GetGoogleMobileAdsInterstitialClient(Common.IAdListener listener)
        {

            // Likewise returns a new Android interstitial client on every call.
            return new AndroidInterstitialClient(listener);
        }

        #endregion
    }
}
