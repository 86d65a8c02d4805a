// Stand-in for the Google Mobile Ads plug-in, an ad service that is not rebuilt: no network. LoadAd
// loads at once, and Show, Hide and Destroy leave what a caller can read back.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top }

    /// <summary>A loaded banner shows until it is hidden or destroyed.</summary>
    public class BannerView
    {
        public bool visible, destroyed;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
        public void LoadAd(AdRequest request) => visible = true;
        public void Show() => visible = true;
        public void Hide() => visible = false;
        public void Destroy()
        {
            visible = false;
            destroyed = true;
        }
    }

    public class InterstitialAd
    {
        bool loaded;
        // All shown so far; a shown ad is spent.
        public static int shown;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Show()
        {
            shown++;
            loaded = false;
        }
    }
}
