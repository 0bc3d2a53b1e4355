/*
 * Runs one persistent ad controller that chooses between Unity Ads, AdColony and Chartboost for
 * interstitials and rewarded videos. Start copies the id set for the selected market into working
 * fields and initializes the SDKs. Update counts down a cooldown, and ShowAds shows nothing until
 * that cooldown has run out. Menu and garage requests rotate the preferred network through
 * curAdsId with fallbacks, and the other locations use Chartboost interstitials. Rewarded requests
 * rotate curAdsV4VCId separately, and SDK callbacks end in RewardUser or OnRewardFailed, which
 * raise the static events and drop the one-off success handler.
 */
using UnityEngine;
using String = System.String;
using ChartboostSDK;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
	#region Serializable Params

	/// <summary>
	/// Selects which id set Start copies and which links MarketUrl and DeveloperProfileUrl return.
	/// Unity Ads is used only when this is GooglePlay or AppStore.
	/// </summary>
	public Market market;

	[Space]
    public string adcolonyAppId_GP;
    public string adcolonyZone_GP;
    public string adcolonyZoneV4VC_GP;
	
	public string adcolonyAppId_Amazon;
	public string adcolonyZone_Amazon;
	public string adcolonyZoneV4VC_Amazon;

	public string adcolonyAppId_AppStore;
	public string adcolonyZone_AppStore;
	public string adcolonyZoneV4VC_AppStore;

	[Space(5)]
	public string unityadsGameId_GP;
	public string unityadsZoneV4VC_GP;

	public string unityadsGameId_AppStore;
	public string unityadsZoneV4VC_AppStore;

	[Space(5)]
    public bool adsInMainMenu;
    public bool adsInGarage;
    public bool adsInLoading;
    public bool adsAtPause;
    public bool adsAtMissionEnd;
    public bool adsInGame;
	/// <summary>
	/// Seconds of cooldown after an ad is displayed; with 30, every ShowAds call is ignored for
	/// about 30 seconds after a display.
	/// </summary>
	public float delayBetweenAds;
	/// <summary>
	/// When true, Start loads levelName after configuring the SDKs; this object survives the load
	/// because Awake marked it DontDestroyOnLoad.
	/// </summary>
	public bool autoLoadNextScene = false;
    public string levelName;
    #endregion

    #region Public fields

    /// <summary>
    /// Static, so listeners need no instance. RewardUser raises onRewardWatched; OnRewardFailed and
    /// any Chartboost interstitial load failure raise onRewardWatchFailed.
    /// </summary>
    public static event RewardDelegate onRewardWatched;
    public static event RewardDelegate onRewardWatchFailed;
	
	public static AdsManager Instance{ get; private set; }

	/// <summary>
	/// Stored as 1 or 0 under a key built from a hash string. A missing key reads as 1, so ads stay
	/// on until the setter writes false.
	/// </summary>
	public static bool AdsEnabled
    {
        get { return PlayerPrefs.GetInt("ads_enabled".GetHashCode().ToString(), 1) == 1; }
        set { PlayerPrefs.SetInt("ads_enabled".GetHashCode().ToString(), value ? 1 : 0); }
    }
    #endregion

    #region Private fields
    /// <summary>
    /// Preferred network for menu and garage interstitials. It starts at UnityAds (0) and is
    /// advanced by ResetAdsTimer and by every third MainMenu load failure.
    /// </summary>
    private Ads curAdsId;
    /// <summary>
    /// Preferred rewarded network, advanced once per ShowRewardVideo call and independent of
    /// curAdsId.
    /// </summary>
    private Ads curAdsV4VCId;
    private string adcolonyAppId;
    private string adcolonyZone;
    private string adcolonyZoneV4VC;
    private string unityadsGameId;
    private string unityadsZoneV4VC;
    /// <summary>
    /// Becomes true once Update drives timeToShowAdsDelay below zero; ResetAdsTimer and
    /// didDisplayInterstitial clear it and refill the delay together.
    /// </summary>
    private bool itsTimeToShowAds;
    private float timeToShowAdsDelay;
    /// <summary>
    /// Counts Chartboost MainMenu interstitial load failures; it is cleared at three and by
    /// ResetAdsTimer.
    /// </summary>
    private int fail;
	/// <summary>
	/// The success handler from the latest ShowAdsReward, remembered so that it can be unsubscribed
	/// after a single outcome.
	/// </summary>
	private RewardDelegate tempSuccessDelegate;
    #endregion

    #region Links

	[Header("Links")]
	public string googlePlayUrl = "https://play.google.com/store/apps/developer?id=Calbetor%20Games";
	public string amazonUrl = string.Empty;
	public string appstoreUrl = string.Empty;

    [Space]
	public string profileGooglePlayUrl = string.Empty;
	public string profileAmazonUrl = string.Empty;
	public string profileAppStoreUrl = string.Empty;

	/// <summary>
	/// A market outside the three cases yields an empty string, which is then passed to OpenURL.
	/// </summary>
	public string MarketUrl
	{
		get
		{
			switch (market)
			{
				case Market.Amazon:
					return amazonUrl;
				case Market.AppStore:
					return appstoreUrl;
				case Market.GooglePlay:
					return googlePlayUrl;
				default:
					return string.Empty;
			}
		}
	}

	public string DeveloperProfileUrl
	{
		get
		{
			switch (market)
			{
				case Market.Amazon:
					return profileAmazonUrl;
				case Market.AppStore:
					return profileAppStoreUrl;
				case Market.GooglePlay:
					return profileGooglePlayUrl;
				default:
					return string.Empty;
			}
		}
	}

    #endregion

    #region MonoBehaviour Methods

    /// <summary>
    /// Keeps a single instance: a copy created later, for example when a scene holding another
    /// AdsManager loads, is destroyed at once, and the first instance survives scene loads.
    /// </summary>
    void Awake()
    {
        if (Instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
    }

    /// <summary>
    /// Subscriptions here are paired with removals in OnDisable, so disabling and re-enabling does
    /// not register the handlers twice.
    /// </summary>
    private void OnEnable()
    {
        Chartboost.didCloseInterstitial += didCloseInterstitial;
        Chartboost.didDisplayInterstitial += didDisplayInterstitial;
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        Chartboost.didClickInterstitial += didClickInterstitial;
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
    }

    void OnDisable()
    {
        Chartboost.didCloseInterstitial -= didCloseInterstitial;
        Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        Chartboost.didClickInterstitial -= didClickInterstitial;
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
    }

    void Start()
    {
		// Assigned rather than added, so this replaces any other AdColony V4VC result handler.
		AdColony.OnV4VCResult = OnV4VCResult;

        // Amazon sets only AdColony ids. A market outside these cases leaves every id null, so
        // neither SDK is initialized.
        switch (market)
        {
			case Market.GooglePlay:
				adcolonyAppId = adcolonyAppId_GP;
                adcolonyZone = adcolonyZone_GP;
                adcolonyZoneV4VC = adcolonyZoneV4VC_GP;
                unityadsGameId = unityadsGameId_GP;
                unityadsZoneV4VC = unityadsZoneV4VC_GP;
                break;

			case Market.Amazon:
				adcolonyAppId = adcolonyAppId_Amazon;
				adcolonyZone = adcolonyZone_Amazon;
				adcolonyZoneV4VC = adcolonyZoneV4VC_Amazon;
				break;

			case Market.AppStore:
				adcolonyAppId = adcolonyAppId_AppStore;
				adcolonyZone = adcolonyZone_AppStore;
                adcolonyZoneV4VC = adcolonyZoneV4VC_AppStore;
                unityadsGameId = unityadsGameId_AppStore;
                unityadsZoneV4VC = unityadsZoneV4VC_AppStore;
                break;
        }

        if(MarketUsingUnityAds() && unityadsGameId != null && !unityadsGameId.Equals(String.Empty))
        {
            Advertisement.Initialize(unityadsGameId);
        }

        if (adcolonyAppId != null && !adcolonyAppId.Equals(String.Empty))
        {
            // Both zones are registered here, and IsVideoAvailable and IsV4VCAvailable are later
            // queried with these same zone ids.
            AdColony.Configure(Application.bundleIdentifier, adcolonyAppId, new string[] { adcolonyZone, adcolonyZoneV4VC });
        }
        
        // The first interstitial can appear about 12 seconds after start, whatever delayBetweenAds
        // holds.
        timeToShowAdsDelay = 12;

        if (autoLoadNextScene)
            Application.LoadLevel(levelName);

        Chartboost.cacheMoreApps(CBLocation.Default);
    }


    void Update()
    {
        // The countdown runs only while the flag is false. Once set, the flag stays true until a
        // display resets the cooldown.
        if (!itsTimeToShowAds)
        {
            timeToShowAdsDelay -= Time.deltaTime;
            if (timeToShowAdsDelay < 0)
            {
                itsTimeToShowAds = true;
            }
        }
    }

    #endregion

    #region Public Methods
    /// <summary>
    /// Show ads.
    /// </summary>
    /// <param name="loc">Location.</param>
    public void ShowAds(Location loc)
    {
        Debug.Log("AdsManager : Show ad - " + loc.ToString());

        // A request made during the cooldown or with ads disabled is dropped, not queued.
        if (itsTimeToShowAds && AdsEnabled)
        {
            switch (loc)
            {
                case Location.MainMenu:
                    if (adsInMainMenu)
                    {
                        ShowThreeAdsType();
                    }
                    break;

                case Location.Garage:
                    if (adsInGarage)
                    {
                        ShowThreeAdsType();
                    }
                    break;

                case Location.Loading:
                    if (adsInLoading)
                    {
                        // Uses Chartboost's Default location, so didDisplayInterstitial restarts
                        // the cooldown without advancing the curAdsId rotation.
                        Chartboost.showInterstitial(CBLocation.Default);
                    }
                    break;

                case Location.Pause:
                    if (adsAtPause)
                    {
                        Chartboost.showInterstitial(CBLocation.Default);
                    }
                    break;

                case Location.MissionEnd:
                    if (adsAtMissionEnd)
                    {
                        Chartboost.showInterstitial(CBLocation.Default);
                    }
                    break;

                case Location.InGame:
                    if (adsInGame)
                    {
                        Chartboost.showInterstitial(CBLocation.Default);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Tries the curAdsId network first, then the other video network, then a Chartboost MainMenu
    /// interstitial. Direct video shows reset the timer here, while the Chartboost fallback resets
    /// it through didDisplayInterstitial because its location is MainMenu.
    /// </summary>
    private void ShowThreeAdsType()
    {
        if (!AdsEnabled)
            return;

        switch (curAdsId)
        {
            case Ads.AdColony:
                if (AdColony.IsVideoAvailable(adcolonyZone))
                {
                    AdColony.ShowVideoAd(adcolonyZone);
                    ResetAdsTimer();
                }
                else if (MarketUsingUnityAds() && Advertisement.IsReady())
                {
                    // Unity Ads is skipped for Amazon, because MarketUsingUnityAds is false there.
                    Advertisement.Show();
                    ResetAdsTimer();
                }
                else
                {
					Chartboost.showInterstitial(CBLocation.MainMenu);
                }
                break;

            case Ads.UnityAds:
                if (MarketUsingUnityAds() && Advertisement.IsReady())
                {
                    Advertisement.Show();
                    ResetAdsTimer();
                }
                else if (AdColony.IsVideoAvailable(adcolonyZone))
                {
                    AdColony.ShowVideoAd(adcolonyZone);
                    ResetAdsTimer();
                }
                else
                {
					Chartboost.showInterstitial(CBLocation.MainMenu);
                }
                break;

            case Ads.Chartboost:
				// There is no fallback here; if the interstitial fails to load,
				// didFailToLoadInterstitial counts the failure, and the third one moves the
				// rotation on.
				Chartboost.showInterstitial(CBLocation.MainMenu);
                break;
        }
    }

    /// <summary>
    /// Displays more games.
    /// </summary>
    public void ShowMoreGames()
    {
		Application.OpenURL(DeveloperProfileUrl);
    }

    /// <summary>
    /// Displays app market download page.
    /// </summary>
    public void OpenMarketPage()
    {
		Application.OpenURL(MarketUrl);
    }

    /// <summary>
    /// Shows the ads reward.
    /// </summary>
    /// <returns><c>true</c>, if ads reward was shown, <c>false</c> otherwise.</returns>
	public bool ShowAdsReward(RewardDelegate success)
	{
		// An earlier handler still waiting (its video ended with no callback) is removed first; this
		// one is added to the static event and remembered, so it is removed again after one reward,
		// skip or failure, or when the next rewarded video is asked for, and never fires twice.
		ClearTempDelegate();
		onRewardWatched += success;
		tempSuccessDelegate = success;

		return ShowRewardVideo();
	}

	/// <summary>
	/// With a null handler nothing is added to onRewardWatched, so only permanent subscribers hear
	/// the outcome.
	/// </summary>
	public bool ShowAdsReward()
	{
		return ShowAdsReward(null);
	}

	/// <summary>
	/// Returns true when some network accepted the show request, not when the reward is earned; the
	/// reward arrives later through the SDK callbacks. Branches that do not show a Chartboost video
	/// cache one, so it is ready as the last fallback on a later request.
	/// </summary>
	private bool ShowRewardVideo()
	{
		bool result = false;

		// The try order per case is AdColony, Unity Ads, Chartboost; Unity Ads, AdColony,
		// Chartboost; and Chartboost, Unity Ads, AdColony.
		switch (curAdsV4VCId)
		{
			case Ads.AdColony:
				if (AdColony.IsV4VCAvailable(adcolonyZoneV4VC))
				{
					result = true;
					AdColony.OfferV4VC(true, adcolonyZoneV4VC);

					if (!Chartboost.hasRewardedVideo(CBLocation.Default))
						Chartboost.cacheRewardedVideo(CBLocation.Default);
				}
	            else if (MarketUsingUnityAds() && Advertisement.IsReady(unityadsZoneV4VC))
	            {
	                result = true;
	                // HandleShowResult turns the Unity Ads outcome into a reward, a silent skip or
	                // a failure.
	                var options = new ShowOptions() { resultCallback = HandleShowResult };
	                Advertisement.Show(unityadsZoneV4VC, options);
	
	                if (!Chartboost.hasRewardedVideo(CBLocation.Default))
	                    Chartboost.cacheRewardedVideo(CBLocation.Default);
	            }
				else if (Chartboost.hasRewardedVideo(CBLocation.Default))
				{
					result = true;
					Chartboost.showRewardedVideo(CBLocation.Default);
				}
	            else
	            {
	                if (!Chartboost.hasRewardedVideo(CBLocation.Default))
	                    Chartboost.cacheRewardedVideo(CBLocation.Default);
	                result = false;
	            }
				
				break;
	
			case Ads.UnityAds:
				if (MarketUsingUnityAds() && Advertisement.IsReady(unityadsZoneV4VC))
				{
					result = true;
					var options = new ShowOptions() { resultCallback = HandleShowResult };
					Advertisement.Show(unityadsZoneV4VC, options);
	
				    // Cache third ad type rewarded video (analog chartbost rewarded video)
	                if (!Chartboost.hasRewardedVideo(CBLocation.Default))
	                    Chartboost.cacheRewardedVideo(CBLocation.Default);

				}
				else if (AdColony.IsV4VCAvailable(adcolonyZoneV4VC))
				{
					result = true;
					AdColony.OfferV4VC(true, adcolonyZoneV4VC);

				    // Cache third ad type rewarded video (analog chartbost rewarded video)
	                if (!Chartboost.hasRewardedVideo(CBLocation.Default))
	                    Chartboost.cacheRewardedVideo(CBLocation.Default);

				}
				else if (Chartboost.hasRewardedVideo(CBLocation.Default))
				{
					result = true;
					Chartboost.showRewardedVideo(CBLocation.Default);
				}
				else
				{
				    // Cache third ad type rewarded video (analog chartbost rewarded video)
	                if (!Chartboost.hasRewardedVideo(CBLocation.Default))
	                    Chartboost.cacheRewardedVideo(CBLocation.Default);

	                result = false;
	            }
				break;

			case Ads.Chartboost:
	            if (Chartboost.hasRewardedVideo(CBLocation.Default))
	            {
	                result = true;
	                Chartboost.showRewardedVideo(CBLocation.Default);
	            }
	            else if (MarketUsingUnityAds() && Advertisement.IsReady(unityadsZoneV4VC))
	            {
	                result = true;
	                var options = new ShowOptions() { resultCallback = HandleShowResult };
	                Advertisement.Show(unityadsZoneV4VC, options);
	
	                if (!Chartboost.hasRewardedVideo(CBLocation.Default))
	                    Chartboost.cacheRewardedVideo(CBLocation.Default);
	            }
				else if (AdColony.IsV4VCAvailable(adcolonyZoneV4VC))
				{
					result = true;
					AdColony.OfferV4VC(true, adcolonyZoneV4VC);

					if (!Chartboost.hasRewardedVideo(CBLocation.Default))
						Chartboost.cacheRewardedVideo(CBLocation.Default);
				}
	            else
	            {
	                // Cache first ad type rewarded video (chartbost rewarded video)
	                if (!Chartboost.hasRewardedVideo(CBLocation.Default))
	                    Chartboost.cacheRewardedVideo(CBLocation.Default);
	                result = false;
	            }
				break;
		}
	
		// Advances whether or not anything was shown: AdColony (1) goes to Chartboost (2), which
		// goes to 3 and wraps to UnityAds (0).
		curAdsV4VCId++;
		if ((int) curAdsV4VCId > 2)
		{
			curAdsV4VCId = Ads.UnityAds;
		}

		// When nothing could be shown, failure is reported synchronously before returning, and the
		// one-off handler is dropped.
		if (!result)
			OnRewardFailed();

		return result;
	}

	/// <summary>
	/// Invokes permanent and one-off subscribers alike, then removes the one-off handler so that a
	/// later reward does not call it again.
	/// </summary>
	private void RewardUser()
	{
		if (AdsManager.onRewardWatched != null) {
			AdsManager.onRewardWatched();
		}

		ClearTempDelegate();
	}

	private void OnRewardFailed()
	{
		if (AdsManager.onRewardWatchFailed != null) {
			AdsManager.onRewardWatchFailed();
		}

		ClearTempDelegate();
	}

	/// <summary>
	/// Removes only the remembered delegate, so handlers subscribed elsewhere stay. The null check
	/// makes repeated calls harmless.
	/// </summary>
	private void ClearTempDelegate()
	{
		if (tempSuccessDelegate != null)
		{
			onRewardWatched -= tempSuccessDelegate;
			tempSuccessDelegate = null;
		}
	}

	/// <summary>
	/// Handles AdColony rewarded ads V4VC result.
	/// </summary>
	/// <param name="success">V4VC result.</param>
	/// <param name="name">Currency name shown if true.</param>
	/// <param name="amount">Currency amount award.</param>
	private void OnV4VCResult(bool success, string name, int amount)
	{
		// The currency name and amount are ignored; only the success flag chooses the path.
		if (success)
		{
			RewardUser();
		}
		else
		{
			OnRewardFailed();
		} 
	}
	#endregion
	
    #region Interstitial Delegate Methods

    //This is called when an interstitial is dismissed.  When this is called, you should
    //return control back to your game.
    private void didCloseInterstitial(CBLocation location)
    {
        // Tells any LevelLoader in the scene that it no longer has to wait for an ad.
        WaitAds(false);
    }

    //This is called after an interstitial has been displayed on the screen.
    private void didDisplayInterstitial(CBLocation location)
    {
        WaitAds(true);

        // MainMenu interstitials come from ShowThreeAdsType, so they also advance the rotation.
        // Other locations only restart the cooldown.
        if (location == CBLocation.MainMenu)
        {
            ResetAdsTimer();
        }
        else
        {
            itsTimeToShowAds = false;
            timeToShowAdsDelay = delayBetweenAds;
        }
    }

    //This is called when an interstitial is clicked.
    private void didClickInterstitial(CBLocation location)
    {
        WaitAds(false);
    }

    private void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        // The reward amount from Chartboost is ignored.
        RewardUser();
    }

    //This is called when the SDK fails to get an interstitial from Chartboost's servers for any reason.
    //Use this callback to choose your backup ad plan (if any).
    private void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {

        // Raised for every interstitial load failure at any location, even when no rewarded video
        // was requested.
        if (AdsManager.onRewardWatchFailed != null)
        {
            AdsManager.onRewardWatchFailed();
        }

        // Each MainMenu failure increments fail; at the third, fail returns to 0 and curAdsId
        // advances, for example from Chartboost (2) past the bound back to UnityAds (0).
        if (location == CBLocation.MainMenu)
        {
            fail++;
            if (fail == 3)
            {
                fail = 0;
                curAdsId++;
                if ((int) curAdsId > 2)
                {
                    curAdsId = Ads.UnityAds;
                }
            }
        }
    }
    #endregion
    
    #region Private Methods

    // wait
    private void WaitAds(bool wait)
    {
        // When no LevelLoader exists in the scene, nothing happens, and any exception from the
        // lookup is swallowed.
        LevelLoader loader = null;
        try
        {
            loader = FindObjectOfType<LevelLoader>();
        }
        catch
        {
        }
        if (loader != null)
        {
            loader.WaitAds(wait);
        }
    }

    // reset ads timer
    private void ResetAdsTimer()
    {
        // Moves the next menu ad to the next network, restarts the cooldown at delayBetweenAds and
        // clears the failure count.
        curAdsId++;
        if ((int) curAdsId > 2)
        {
            curAdsId = Ads.UnityAds;
        }
        itsTimeToShowAds = false;
        timeToShowAdsDelay = delayBetweenAds;
        fail = 0;
    }

    private bool MarketUsingUnityAds()
    {
        if (market == Market.GooglePlay || market == Market.AppStore)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Finished rewards the user and Failed raises the failure event. Skipped drops the one-off
    /// handler without raising either event.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                RewardUser();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                ClearTempDelegate();
                break;
            case ShowResult.Failed:
                OnRewardFailed();
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    #endregion

	#region Types

	/// <summary>
	/// Ads services.
	/// </summary>
	public enum Ads
	{
		/// <summary>
		/// The rotations wrap when the value exceeds 2, so these numbers must stay 0 to 2 in this
		/// order.
		/// </summary>
		UnityAds = 0,
	    AdColony = 1,
	    Chartboost = 2        
	}

	/// <summary>
	/// Ads locations used by ShowAds(Location loc) method.
	/// </summary>
	public enum Location
	{
		/// <summary>
		/// These are the locations that ShowAds switches on; a value not listed here shows nothing.
		/// </summary>
		MainMenu = 0,
		Garage = 1,
	    Loading = 2,
		Pause = 3,
		MissionEnd = 4,
		InGame = 5
	}

    /// <summary>
    /// App markets.
    /// </summary>
    public enum Market
    {
		/// <summary>
		/// GooglePlay and AppStore use Unity Ads and AdColony; Amazon uses AdColony only.
		/// </summary>
		GooglePlay = 0,
		Amazon = 1,
		AppStore = 2
	}

	#endregion
}
