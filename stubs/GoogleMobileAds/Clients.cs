// Stand-in for the Google ad plug-in's Android side: the clients keep the ad's state and call
// the listener, as the native plug-in does.
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public int Width, Height;
        public AdSize(int width, int height) { Width = width; Height = height; }
    }

    public class AdRequest { }
}

namespace GoogleMobileAds.Android
{
    internal class AndroidBannerClient : IGoogleMobileAdsBannerClient
    {
        readonly IAdListener listener;
        public bool created, loaded, shown;
        public AndroidBannerClient(IAdListener listener) { this.listener = listener; }
        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) { created = true; }
        /// <summary>
        /// Loading succeeds within the call and fires the loaded callback at once, unlike the real
        /// plug-in, which loads over the network and calls back later.
        /// </summary>
        public void LoadAd(AdRequest request) { loaded = true; listener.FireAdLoaded(); }
        public void ShowBannerView() { shown = true; }
        public void HideBannerView() { shown = false; }
        public void DestroyBannerView() { created = loaded = shown = false; }
    }

    internal class AndroidInterstitialClient : IGoogleMobileAdsInterstitialClient
    {
        readonly IAdListener listener;
        bool loaded;
        public AndroidInterstitialClient(IAdListener listener) { this.listener = listener; }
        public void CreateInterstitialAd(string adUnitId) { loaded = false; }
        public void LoadAd(AdRequest request) { loaded = true; listener.FireAdLoaded(); }
        public bool IsLoaded() { return loaded; }
        public void ShowInterstitial()
        {
            if (!loaded) return;
            loaded = false;
            listener.FireAdOpened();
            listener.FireAdClosed();
        }
        public void DestroyInterstitial() { loaded = false; }
    }
}
