/*
 * Wraps Google Mobile Ads banner and interstitial handling behind static members, so any script
 * can call them without holding a reference. The first instance to reach Start becomes the single
 * object kept across scene loads, and it starts loading an interstitial. Each time an interstitial
 * is shown, a fresh one is requested right away. Banner calls need RequestBanner to have run
 * first.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMobAds : MonoBehaviour
{

    public static BannerView bannerView;
    public static InterstitialAd interstitial;

    public static AdMobAds _Instance;

    /// <summary>
    /// Other code sets this to ask for an interstitial. Update polls it and clears it only after a
    /// show, so the request waits until an ad has loaded.
    /// </summary>
    public static bool OpenMainMenuAd;
   
    // Use this for initialization
    void Start()
    {
        // Any later instance destroys itself and returns before loading ads, so one object
        // survives scene loads through DontDestroyOnLoad.
        if (_Instance == null)
        {
            _Instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        RequestInterstitial();
      
        

    }

    // Update is called once per frame
    void Update()
    {

        if (OpenMainMenuAd && interstitial.IsLoaded())
        {

            interstitial.Show();
            RequestInterstitial();
            OpenMainMenuAd = false;
        }
           
    }

    public static void RequestBanner()
    {
        string adUnitId = "ca-app-pub-0000000000000000/BANNER_AD_UNIT_ID";
        Debug.Log("Requested banner for id:" + adUnitId);
        
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);
        
        AdRequest request = new AdRequest.Builder().Build();
       
        bannerView.LoadAd(request);
    }

    public static void RequestInterstitial()
    {
        string adUnitId = "ca-app-pub-0000000000000000/INTERSTITIAL_AD_UNIT_ID";

        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
        Debug.Log("Requested interstatial for id:" + adUnitId);
    }
    /// <summary>
    /// Show, hide and destroy all dereference bannerView, so RequestBanner must have been called
    /// before any of them.
    /// </summary>
    public static void ShowBanner()
    {
        bannerView.Show();
        Debug.Log("show banner is called");
    }

    public static void hideBanner()
    {
        bannerView.Hide();
        Debug.Log("hide banner is called");
    }

    public static void DestroyBanner()
    {
        bannerView.Destroy();
       
    }
    public static void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
        }
        Debug.Log("show interstatial is called");
    }
}
