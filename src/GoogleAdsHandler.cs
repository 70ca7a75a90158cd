/*
 * Loads Google Mobile Ads banner and interstitial ads and shows them on timers for as long as the
 * app runs. Start creates both ads, shows the banner after 15 s and begins a self-repeating
 * interstitial timer at 35 s. An interstitial is shown only once it has loaded and is replaced 15
 * s after showing, while failed loads of either ad schedule a reload at 30 s and another show at
 * 60 s. Each ad field holds only the newest instance, because every request destroys the previous
 * one first. All timing goes through Invoke with method-name strings, so renaming those methods
 * stops scheduling without a compile error.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleAdsHandler : MonoBehaviour
{

    private BannerView bannerView;
    private InterstitialAd interstitial;

    // Use this for initialization
    void Start()
    {
        // Keeps this game object across scene loads, so the pending Invoke timers and the ad
        // instances it owns survive scene changes.
        DontDestroyOnLoad(this);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        RequestBanner();
        RequestInterstitial();

        // The banner is loaded now but only shown later, giving the load time to finish.
        Invoke("ShowBannerNow", 15f);
        Invoke("ShowInterstitialNow", 35f);
    }

    void ShowBannerNow()
    {
        // Acts on whatever banner the field holds at call time, which after a failure is the one
        // NewBanner recreated.
        bannerView.Show();
    }

    public void ShowInterstitialNow()
    {
        print("attempting to show interstitial");
        ShowInterstitial();

        // The integer overload excludes the maximum, so the next attempt comes 120 to 359 s later.
        // Each call schedules exactly one more, so every outside call to this public method starts
        // an extra chain.
        int newInterval = Random.Range(120, 360);
        Invoke("ShowInterstitialNow", newInterval);
    }

    private void ShowInterstitial()
    {

        // When the ad has not loaded, nothing is shown and no replacement is requested, so the
        // next try is the next tick of the chain.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            // RequestInterstitial destroys the current interstitial, so the replacement is
            // requested 15 s after Show rather than at once.
            Invoke("NewInterstitial", 15f);
        }
        else
        {
            print("Interstitial is not ready yet.");
        }

    }

    void NewInterstitial()
    {
        RequestInterstitial();
    }

    void NewBanner()
    {
        RequestBanner();
    }
    private void RequestBanner()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

        // Release the banner that failed before creating a new one.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }

        // Create a smart banner at the bottom of the screen.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

        // Register for ad events.
        bannerView.OnAdLoaded += HandleAdLoaded;
        // The failure handler starts the banner retry: a reload after 30 s and a show after 60 s,
        // measured from each failure.
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        bannerView.OnAdOpening += HandleAdOpened;
        bannerView.OnAdClosed += HandleAdClosed;
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

        // Load a banner ad.
        bannerView.LoadAd(createAdRequest());
    }

    private void RequestInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        // Release the interstitial that was shown or failed before creating a new one.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }

        // Create an interstitial.
        interstitial = new InterstitialAd(adUnitId);

        // Register for ad events.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        // On failure a reload and a single extra show are queued, as
        // HandleInterstitialFailedToLoad describes.
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        // Load an interstitial ad.
        interstitial.LoadAd(createAdRequest());
    }
    /// <summary>
    /// Both ad types are loaded with this same request, so the keyword and extra here apply to
    /// banner and interstitial alike.
    /// </summary>
    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
                .AddKeyword("game")
                .AddExtra("color_bg", "9B30FF")
                .Build();
    }


    /// <summary>
    /// This handler and the others that follow only print the event, except the failure handlers,
    /// which schedule retries.
    /// </summary>
    public void HandleAdLoaded(object sender, System.EventArgs args)
    {
		print ("HandleAdLoaded event received.");
    }
    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {

        print("HandleFailedToReceiveAd event received with message: " + args.Message);
        // A banner that fails again after this reload queues another 30 s and 60 s pair, so
        // retries repeat with no limit.
        Invoke("NewBanner", 30f);
        Invoke("ShowBannerNow", 60f);

    }
    public void HandleAdOpened(object sender, System.EventArgs args)
    {
		print ("HandleAdOpened event received");
    }
    void HandleAdClosing(object sender, System.EventArgs args)
    {
		print ("HandleAdClosing event received");
    }
    public void HandleAdClosed(object sender, System.EventArgs args)
    {
		print ("HandleAdClosed event received");
    }
    public void HandleAdLeftApplication(object sender, System.EventArgs args)
    {
		print ("HandleAdLeftApplication event received");
    }
    public void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {
		print ("HandleInterstitialLoaded event received.");
    }
    /// <summary>
    /// Interstitial failure: request again after 30 s and try once to show it after 60 s; the one
    /// 120 to 359 s chain that Start began keeps running.
    /// </summary>
    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {

        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
        Invoke("NewInterstitial", 30f);
        Invoke("ShowInterstitial", 60f);

    }
    public void HandleInterstitialOpened(object sender, System.EventArgs args)
    {
		print ("HandleInterstitialOpened event received");
    }


    void HandleInterstitialClosing(object sender, System.EventArgs args)
    {
		print ("HandleInterstitialClosing event received");
    }


    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
		print ("HandleInterstitialClosed event received");
    }


    public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
    {
		print ("HandleInterstitialLeftApplication event received");
    }


    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
		print ("HandleRewardBasedVideoLoaded event received.");
    }


    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
		print ("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }


    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
		print ("HandleRewardBasedVideoOpened event received");
    }


    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
		print ("HandleRewardBasedVideoStarted event received");
    }


    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
		print ("HandleRewardBasedVideoClosed event received");
    }


    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        print(
            "HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString() + " " + type);
    }


    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
		print ("HandleRewardBasedVideoLeftApplication event received");
    }
}
