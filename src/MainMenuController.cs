/*
 * Drives the main menu buttons. Play, free ride and garage load their scenes through SceneLoader,
 * and the rate and more-games buttons act only when an AdsManager exists. The exit button opens a
 * confirm panel before quitting. Awake sets the admin flag, shows the try-our-games button by
 * market and stores the first launch time.
 */
using System;
using UnityEngine;

using RALNEDEX;

public class MainMenuController : MonoBehaviour
{
    public OGScene playLevel;
    public OGScene freeRideLevel;
    public OGScene garageLevel;

    public string vkLink;
    public string fbLink;

    public GameObject menuPanel;
    public GameObject loadingLbl;
    public GameObject exitPanel;

    [Space]
    public bool isAdmin;

    public GameObject btnTryOurGames;

    private ContentSettings carSettings;

    void Awake()
    {
        carSettings = ContentSettings.Instance;
        PlayerInfo.IsAdmin = isAdmin;

        if (AdsManager.Instance)
        {
            // Only the GooglePlay market shows the button; without an AdsManager the button keeps
            // its scene state.
            if (AdsManager.Instance.market == AdsManager.Market.GooglePlay)
            {
                btnTryOurGames.SetActive(true);
            }
            else
            {
                btnTryOurGames.SetActive(false);
            }
        }

        // Zero means no value is stored yet, so the first run's UTC ticks are written once and
        // kept.
        if (PlayerInfo.FirstLaunchDate == 0)
            PlayerInfo.FirstLaunchDate = System.DateTime.UtcNow.Ticks;
    }

    public void OnBtnPlay()
    {
        SceneLoader.LoadScene(playLevel, true, true);
    }

    public void OnBtnMore()
    {
        if (AdsManager.Instance)
            AdsManager.Instance.ShowMoreGames();
    }

    public void OnBtnRate()
    {
        if (AdsManager.Instance)
            AdsManager.Instance.OpenMarketPage();
    }

    public void OnBtnGarage()
    {
        SceneLoader.LoadScene(garageLevel, true, true);
    }

    public void OnBtnExit()
    {
        exitPanel.SetActive(true);
    }

	public void OnBtnExitOk()
	{
        Application.Quit();
	}

    public void OnBtnExitTryOurGames()
    {
        if (AdsManager.Instance)
            AdsManager.Instance.ShowMoreGames();
    }

    public void OnBtnFreeRide()
    {
        SceneLoader.LoadScene(freeRideLevel, true, true);
    }

    public void OnBtnVk()
    {
        // vkLink must not be null, since Equals is called on it; an empty link only logs.
        if (!vkLink.Equals(string.Empty))
        {
            Application.OpenURL(vkLink);
        } 
        else
        {
            Debug.Log("Social Group Link not defined");
        }
    }

    public void OnBtnFb()
    {
        if (!fbLink.Equals(string.Empty))
        {
            Application.OpenURL(fbLink);
        } 
        else
        {
            Debug.Log("Social Group Link not defined");
        }
    }

    void LoadingScreen()
    {
        menuPanel.SetActive(false);
        loadingLbl.SetActive(true);
    }
}
