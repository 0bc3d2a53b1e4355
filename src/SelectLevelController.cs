/*
 * Menu controller for choosing the game type, driving behavior, start point and level. The setters
 * store each choice in SceneTransaction or RCC_Settings for the loaded scene to read, and
 * OnBtnLevelPressed loads the chosen OGScene.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNEDEX;

public class SelectLevelController : MonoBehaviour 
{
    public OGScene[] levels;
    public GameObject[] singplePlayerLevels;
    public GameObject selectPanel;
    public Text label;
    [Space]
    public string freeRideLabel = "Free ride";
    public string raceLabel = "Select level";

    public GameType CurrentGameType { get; set; }


    void Start()
    {
        // The label is set only here in Start, so a later SetGameType call does not change it; a
        // type that is not listed leaves the text as it is.
        switch (CurrentGameType)
        {
            case( GameType.FREE_RIDE ):
                label.text = freeRideLabel;
                break;
            case( GameType.RACE ):
                label.text = raceLabel;
                break;

            case( GameType.MULTIPLAYER_FREE_RIDE ):
                label.text = freeRideLabel;
                break;
            case( GameType.MULTIPLAYER_RACE ):
                label.text = raceLabel;
                break;
        }

        if (singplePlayerLevels != null)
        {
            // Single-player level objects are shown only for the two non-multiplayer types.
            foreach (GameObject go in singplePlayerLevels)
            {
                go.SetActive(CurrentGameType == GameType.FREE_RIDE || 
                             CurrentGameType == GameType.RACE);
            }
        }
    }

    public void SetGameType(string gameType)
    {
        // The string must match a GameType member name exactly, for example "RACE"; otherwise
        // Enum.Parse throws.
        CurrentGameType = (GameType)System.Enum.Parse(typeof(GameType), gameType);
        SceneTransaction.Instance.Put("game_type", CurrentGameType);
    }

    public void SetGameMode(string gameMode)
    {
        RCC_Settings.Instance.behaviorType = 
            (RCC_Settings.BehaviorType)System.Enum.Parse(typeof(RCC_Settings.BehaviorType), gameMode);
    }

    public void SetStartPoint(int index)
    {
        SceneTransaction.Instance.Put(GameController3.SPAWN_POSITION_TAG, index);
    }

    public void OnBtnLevelPressed(int level)
    {
        selectPanel.SetActive(false);

        // An index past the end falls back to the first level, so 5 with three levels loads
        // levels[0].
        if (level >= levels.Length)
        {
            level = 0;
        }

        SceneLoader.LoadScene(levels[level], true, true);
    }
}
