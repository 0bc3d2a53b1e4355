/*
 * Drives AdsManager, AdsPeriodically, AdsRunAtStart, MarketObject and NativeShare under xUnit.
 * Each test advances the host with Frames and makes networks ready through the SDK host hooks
 * (HostMakeReady, HostCacheInterstitial, HostCacheRewardedVideo). Results are read back in three
 * ways: from event counters, from whether a network's ad is still ready after a request (a shown
 * ad is used up), and from Log, where the Android stub prints started intents. As the tests show,
 * menu interstitials rotate Unity Ads, AdColony, Chartboost and wait delayBetweenAds between
 * shows, while rewarded requests take whichever network is ready.
 */
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>
    /// Counters fed by the static events hooked in the constructor; asks counts every Chartboost
    /// interstitial attempt, whether displayed or failed to load.
    /// </summary>
    int watched, failed, asks;

    public AdsTests()
    {
        AdsManager.onRewardWatched += () => watched++;
        AdsManager.onRewardWatchFailed += () => failed++;
        Chartboost.didDisplayInterstitial += l => asks++;
        Chartboost.didFailToLoadInterstitial += (l, e) => asks++;
    }

    /// <summary>
    /// Each market gets its own ids (gp, am, as prefixes), so a test can tell which ids reached a
    /// network; Amazon has no Unity Ads ids. With waitTimer, Frames(13, 1f) runs past the start-up
    /// hold, which MenuInterstitialsWaitForTheTimerAndRotateNetworks shows holding menu ads for the
    /// first frames.
    /// </summary>
    AdsManager Ads(AdsManager.Market market = AdsManager.Market.GooglePlay, bool waitTimer = true)
    {
        var ads = new GameObject("Ads").AddComponent<AdsManager>();
        ads.market = market;
        ads.adcolonyAppId_GP = "gpApp"; ads.adcolonyZone_GP = "gpZone"; ads.adcolonyZoneV4VC_GP = "gpV4";
        ads.adcolonyAppId_Amazon = "amApp"; ads.adcolonyZone_Amazon = "amZone"; ads.adcolonyZoneV4VC_Amazon = "amV4";
        ads.adcolonyAppId_AppStore = "asApp"; ads.adcolonyZone_AppStore = "asZone"; ads.adcolonyZoneV4VC_AppStore = "asV4";
        ads.unityadsGameId_GP = "gpGame"; ads.unityadsZoneV4VC_GP = "gpReward";
        ads.unityadsGameId_AppStore = "asGame"; ads.unityadsZoneV4VC_AppStore = "asReward";
        ads.adsInMainMenu = ads.adsInLoading = ads.adsAtPause = true;
        ads.delayBetweenAds = 60;
        Frames(1);
        if (waitTimer)
            Frames(13, 1f);
        return ads;
    }

    [Fact]
    public void OneManagerSurvivesScenesAndAShownLoadingAdLetsTheLoaderGoOnAtClose()
    {
        Scenes.Register();
        Host.LoadFirstScene();
        Frames(1);
        var ads = AdsManager.Instance;
        Host.LoadScene("Init");
        Frames(2);
        // Loading Init again must not leave a second manager: the only one found is the first
        // instance.
        Assert.Same(ads, Assert.Single(Object.FindObjectsOfType<AdsManager>()));
        Frames(13, 1f);
        Chartboost.HostCacheInterstitial(CBLocation.Default);
        Click("Garage");
        Frames(4);
        Assert.Equal("Garage", SceneManager.GetActiveScene().name);
        Chartboost.HostCacheInterstitial(CBLocation.Default);
        ads.ShowAds(AdsManager.Location.Loading);
        Frames(2);
        // Across the Garage load and the direct Loading request, only one Chartboost attempt is
        // counted in all.
        Assert.Equal(1, asks);
    }

    [Theory]
    [InlineData(AdsManager.Market.GooglePlay, "gpZone", true)]
    [InlineData(AdsManager.Market.Amazon, "amZone", false)]
    [InlineData(AdsManager.Market.AppStore, "asZone", true)]
    public void NetworksAreSetUpWithTheMarketsIds(AdsManager.Market market, string zone, bool unityAds)
    {
        // gpZone is made ready on every run, but it stays available only for a Google Play
        // manager, so the other markets do not set up Google Play's zone.
        AdColony.HostMakeReady(zone, true);
        AdColony.HostMakeReady("gpZone", true);
        Ads(market, false);
        // Amazon has no Unity Ads ids, so Unity Ads stays uninitialized there.
        Assert.Equal(unityAds, Advertisement.isInitialized);
        Assert.True(AdColony.IsVideoAvailable(zone));
        Assert.Equal(market == AdsManager.Market.GooglePlay, AdColony.IsVideoAvailable("gpZone"));
    }

    [Fact]
    public void MenuInterstitialsWaitForTheTimerAndRotateNetworks()
    {
        var ads = Ads(waitTimer: false);
        Advertisement.HostMakeReady(null, ShowResult.Finished);
        AdColony.HostMakeReady("gpZone", true);
        Chartboost.HostCacheInterstitial(CBLocation.MainMenu);
        ads.ShowAds(AdsManager.Location.MainMenu);
        // Before the start timer runs out the request shows nothing, so the Unity Ads video stays
        // ready.
        Assert.True(Advertisement.IsReady());
        Frames(12, 1f);
        ads.ShowAds(AdsManager.Location.MainMenu);
        // After Frames(12, 1f) the menu ad goes to Unity Ads, the first network.
        Assert.False(Advertisement.IsReady());
        Advertisement.HostMakeReady(null, ShowResult.Finished);
        Frames(59, 1f);
        ads.ShowAds(AdsManager.Location.MainMenu);
        // 59 frames after the Unity Ads video is less than delayBetweenAds (60), so nothing shows;
        // two more frames pass it and AdColony, the next network, shows.
        Assert.True(AdColony.IsVideoAvailable("gpZone"));
        Frames(2, 1f);
        ads.ShowAds(AdsManager.Location.MainMenu);
        Assert.False(AdColony.IsVideoAvailable("gpZone"));
        Assert.True(Advertisement.IsReady());
        Frames(61, 1f);
        // The third network is Chartboost (asks becomes 1), and the rotation then returns to Unity
        // Ads.
        ads.ShowAds(AdsManager.Location.MainMenu);
        Frames(2);
        Assert.Equal(1, asks);
        Assert.True(Advertisement.IsReady());
        Frames(61, 1f);
        AdsManager.AdsEnabled = false;
        // AdsEnabled is static; while it is false nothing is shown, and it is set back to true
        // before the test ends.
        ads.ShowAds(AdsManager.Location.MainMenu);
        Assert.True(Advertisement.IsReady());
        AdsManager.AdsEnabled = true;
        ads.ShowAds(AdsManager.Location.MainMenu);
        Assert.False(Advertisement.IsReady());
    }

    [Fact]
    public void ThreeFailedMenuInterstitialsSkipToTheNextNetwork()
    {
        var ads = Ads();
        for (int i = 0; i < 3; i++)
        {
            ads.ShowAds(AdsManager.Location.MainMenu);
            Frames(2);
        }
        // Nothing is ready, yet each request counts a Chartboost attempt; since no ad is shown,
        // the delay never holds back the next one.
        Assert.Equal(3, asks);
        Advertisement.HostMakeReady(null, ShowResult.Finished);
        AdColony.HostMakeReady("gpZone", true);
        ads.ShowAds(AdsManager.Location.MainMenu);
        // After three failures the request goes to AdColony, though Unity Ads is ready too.
        Assert.False(AdColony.IsVideoAvailable("gpZone"));
        Assert.True(Advertisement.IsReady());
    }

    [Fact]
    public void OtherLocationsAskChartboostOnlyWhenEnabledAndKeepTheNetwork()
    {
        var ads = Ads();
        ads.ShowAds(AdsManager.Location.Garage);
        Frames(2);
        // Ads() enables only the main menu, loading and pause locations, so Garage asks nothing.
        Assert.Equal(0, asks);
        Chartboost.HostCacheInterstitial(CBLocation.Default);
        ads.ShowAds(AdsManager.Location.Pause);
        Frames(3);
        Assert.Equal(1, asks);
        Advertisement.HostMakeReady(null, ShowResult.Finished);
        ads.ShowAds(AdsManager.Location.MainMenu);
        // The menu request right after the pause ad shows nothing; 61 frames later it goes to
        // Unity Ads, so the Chartboost pause ad did not move the rotation.
        Assert.True(Advertisement.IsReady());
        Frames(61, 1f);
        ads.ShowAds(AdsManager.Location.MainMenu);
        Assert.False(Advertisement.IsReady());
    }

    [Fact]
    public void RewardedVideosRotateAndFallBackAndPayTheOneShotDelegateOnce()
    {
        var ads = Ads();
        int once = 0;
        AdColony.HostMakeReady("gpV4", true);
        // Each call has exactly one network ready, so the three rewards come from three different
        // networks.
        Assert.True(ads.ShowAdsReward(() => once++));
        Frames(2);
        Chartboost.HostCacheRewardedVideo(CBLocation.Default, true);
        Assert.True(ads.ShowAdsReward());
        Frames(2);
        Advertisement.HostMakeReady("gpReward", ShowResult.Finished);
        Assert.True(ads.ShowAdsReward());
        Frames(2);
        Assert.Equal(3, watched);
        Assert.Equal(1, once);
        Assert.Equal(0, failed);
        // With nothing ready, the call returns false and counts a failure at once, before any
        // frame runs.
        Assert.False(ads.ShowAdsReward(() => once++));
        Assert.Equal(1, failed);
        AdColony.HostMakeReady("gpV4", true);
        ads.ShowAdsReward();
        Frames(2);
        Assert.Equal(4, watched);
        // The delegate from the first call is paid only once, and the one given to the failed call
        // is not kept for the next reward.
        Assert.Equal(1, once);
    }

    [Fact]
    public void SkippedOrFailedVideosPayNothing()
    {
        var ads = Ads();
        int once = 0;
        Advertisement.HostMakeReady("gpReward", ShowResult.Skipped);
        // A skipped video counts as neither watched nor failed.
        ads.ShowAdsReward(() => once++);
        Frames(2);
        Assert.Equal(0, failed);
        AdColony.HostMakeReady("gpV4", false);
        ads.ShowAdsReward();
        Frames(2);
        Assert.Equal(1, failed);
        Chartboost.HostCacheRewardedVideo(CBLocation.Default, false);
        ads.ShowAdsReward();
        Frames(2);
        Advertisement.HostMakeReady("gpReward", ShowResult.Failed);
        ads.ShowAdsReward();
        Frames(2);
        // The unrewarded Chartboost video and the failed Unity Ads video add only one failure
        // between them.
        Assert.Equal(2, failed);
        Chartboost.HostCacheRewardedVideo(CBLocation.Default, true);
        ads.ShowAdsReward();
        Frames(2);
        Assert.Equal(1, watched);
        // The one-shot delegate went with the skipped video and is not paid by the later
        // Chartboost reward.
        Assert.Equal(0, once);
    }

    [Fact]
    public void PeriodicAdsStartAtHalfTheIntervalAndRunAtStartAsksOnce()
    {
        Ads();
        var periodic = new GameObject("Periodic").AddComponent<AdsPeriodically>();
        periodic.timeToShowAds = 60;
        periodic.loc = AdsManager.Location.Pause;
        Frames(30, 1f);
        // Chartboost has nothing cached, so asks count through didFailToLoadInterstitial. With
        // timeToShowAds 60, the first ask comes between frames 30 and 33, about half the interval,
        // and the next comes about one interval later.
        Assert.Equal(0, asks);
        Frames(3, 1f);
        Assert.Equal(1, asks);
        Frames(58, 1f);
        Assert.Equal(1, asks);
        Frames(3, 1f);
        Assert.Equal(2, asks);
        new GameObject("AtStart").AddComponent<AdsRunAtStart>().loc = AdsManager.Location.Loading;
        Frames(2);
        // AdsRunAtStart asks for its location within two frames of being added.
        Assert.Equal(3, asks);
    }

    [Fact]
    public void MarketObjectsShowOnlyOnTheirMarkets()
    {
        GameObject Listing(AdsManager.Market m)
        {
            var go = new GameObject(m.ToString());
            // The object is inactive while targetMarkets is filled, so the component's start-up
            // code runs only on SetActive(true), with the list already set.
            go.SetActive(false);
            go.AddComponent<MarketObject>().targetMarkets.Add(m);
            go.SetActive(true);
            return go;
        }
        // No manager exists yet, and the listing stays active.
        Assert.True(Listing(AdsManager.Market.AppStore).activeSelf);
        Ads(AdsManager.Market.Amazon, false);
        Assert.True(Listing(AdsManager.Market.Amazon).activeSelf);
        Assert.False(Listing(AdsManager.Market.GooglePlay).activeSelf);
    }

    [Theory]
    [InlineData(AdsManager.Market.GooglePlay)]
    [InlineData(AdsManager.Market.Amazon)]
    public void ShareSendsTheScreenshotAndTextWithTheStoreLinkOnGooglePlay(AdsManager.Market market)
    {
        Ads(market, false).googlePlayUrl = "market://game";
        var share = new GameObject("Share").AddComponent<NativeShare>();
        share.messageFormat = "Play {0}!";
        var path = Application.persistentDataPath + "/screenshot.png";
        // The screenshot is removed first, so its presence after the frame shows this share wrote
        // it.
        System.IO.File.Delete(path);
        share.Share();
        // Nothing is sent during Share itself; the intent goes out after a frame, once the
        // screenshot file exists.
        Assert.DoesNotContain("action.SEND", Log);
        Frames(1);
        Assert.True(System.IO.File.Exists(path));
        Assert.Contains("act=android.intent.action.SEND typ=image/png extras={android.intent.extra.STREAM=file://" + path, Log);
        // {0} is filled with "Game"; Google Play appends a newline and googlePlayUrl, Amazon
        // appends nothing. The closing brace proves TEXT is the last extra.
        Assert.Contains(market == AdsManager.Market.GooglePlay ? "TEXT=Play Game!\nmarket://game}" : "TEXT=Play Game!}", Log);
        Assert.Contains("android.intent.extra.TITLE=Share with...", Log);
    }
}
