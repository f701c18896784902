using LRBattle.Tools;

namespace AssetBundles
{
    /// <summary>
    /// Stages of the asset bundle update, listed in the order they run; code that compares states
    /// by their numeric value depends on this order, so insert new stages in sequence.
    /// </summary>
    public enum AssetBundleUpdateState
    {
        None,
        RequestDownloadURL,
        RequestBundleVersion,
        RequestDownloadBundleManifest,
        RequestAssetBundleManagerInitialize,
        LoadAssetBundleInfo,
        LoadStreamingAssetInfo,
        StartLoad,
        StreamingDownload,
        NetWorkDownload,
        DownloadCaching,
        /// <summary>
        /// Terminal state; the spelling must stay as it is because other code refers to the name.
        /// </summary>
        Finsh
    }
}

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Explicit values are kept stable because they are passed to native ad code as integers.
    /// </summary>
    public enum AdPosition
    {
        Top = 0,
        Bottom = 1,
    }

    /// <summary>
    /// Zero is Unknown, so a default-initialized value means the gender was not given.
    /// </summary>
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2,
    }
}

namespace GoogleMobileAds.Common
{
    using GoogleMobileAds;
    using GoogleMobileAds.Api;

    /// <summary>
    /// Interface for the banner ad listener.
    /// </summary>
    internal interface IAdListener
    {
        /// <summary>
        /// Callback when an ad request finished successfully.
        /// </summary>
        void FireAdLoaded();

        /// <summary>
        /// Callback when an ad request failed.
        /// </summary>
        void FireAdFailedToLoad(string message);

        /// <summary>
        /// Callback when the ad opens an overlay that covers the screen.
        /// </summary>
        void FireAdOpened();

        /// <summary>
        /// Callback when the user is about to return to the application after clicking on
        /// the ad.
        /// </summary>
        void FireAdClosing();

        /// <summary>
        /// Callback when the user returned from the ad's destination.
        /// </summary>
        void FireAdClosed();

        /// <summary>
        /// Callback when the user has clicked on an ad that will launch another application
        /// (such as the Play Store), leaving the current app.
        /// </summary>
        void FireAdLeftApplication();
    }

    /// <summary>
    /// Inter-platform interface for a client's request to show and hide a banner.
    /// </summary>
    internal interface IGoogleMobileAdsBannerClient
    {
        // Creates a BannerView with a given sizing and positioning.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Shows the banner view.
        void ShowBannerView();

        // Hides the banner view.
        void HideBannerView();

        // Permanently destroys the banner view.
        void DestroyBannerView();
    }

    /// <summary>
    /// Inter-platform interface for a client's request to show and hide an interstitial.
    /// </summary>
    internal interface IGoogleMobileAdsInterstitialClient
    {
        // Creates an Interstitial Ad.
        void CreateInterstitialAd(string adUnitId);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Returns true if the ad has loaded and is ready to be shown.
        bool IsLoaded();

        // Shows the interstitial ad.
        void ShowInterstitial();

        // Permanently destroys the interstitial ad.
        void DestroyInterstitial();
    }
}
