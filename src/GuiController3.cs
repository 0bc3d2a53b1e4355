/*
 * Keeps the driving HUD in step with the current car and the network room. Each OnGUI call reads
 * the car controller from the sibling GameController3 and colours the light and indicator buttons
 * by the car's state. It also swaps the gear sprite and writes how many other players are in the
 * room. Pause and ShowPopup are called from outside to switch the pause screen and show a message.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiController3 : MonoBehaviour {

    public GameObject btnPause;
    public GameObject pauseGui;

    public GameObject resetBtn;
    public GameObject sirenBtn;

    public Image emergencyBtn;
    public Image leftLightBtn;
    public Image rightLightBtn;
    public Image frontLightBtn;

    public Color emergencyBtnColor;
    public Color turnLightBtnColor;
    public Color frontLightBtnColor;
    public Color inactiveBtnColor;

    [Space]
    public Image btnGears;
    public Sprite driveGearSprite;
    public Sprite reverseGearSprite;

    [Space]
    public string playersTextFormat = "players around : {0}";

    [Space]
    [SerializeField]
    private GameObject popup;
    public Text playersCountText;

    [Space]
    public GameObject selectControlGui;
    public Transform gasIndicator;
    public Image gasLevel;

    public GameObject refuelWithCansDialog;
    public GameObject noConnectionDialog;
    public GameObject noVideoDialog;

    public GameObject helpWhenFuelEnded;

    private GameController3 gameController;
    private RCC_CarControllerV3 carController;

    /// <summary>
    /// True shows the pause screen and hides the pause button; false does the reverse.
    /// </summary>
    public void Pause(bool pause)
    {
        btnPause.SetActive(!pause);
        pauseGui.SetActive(pause);
    }

    private void Start()
    {
        if (selectControlGui)
            selectControlGui.SetActive(true);

        sirenBtn.SetActive(false);

        // OnGUI uses gameController, so a GameController3 is expected on this same object.
        gameController = GetComponent<GameController3>();
    }

    private void OnGUI()
    {
        // Read again on every call, so a car swapped in the game controller is picked up at once;
        // OnGUI can run several times a frame.
        carController = gameController.carController;
        if (carController)
        {
            frontLightBtn.GetComponent<Image>().color = carController.highBeamHeadLightsOn ? frontLightBtnColor : inactiveBtnColor;

            emergencyBtn.GetComponent<Image>().color = carController.indicatorsOn == RCC_CarControllerV3.IndicatorsOn.All ?
                emergencyBtnColor : inactiveBtnColor;

            leftLightBtn.GetComponent<Image>().color = carController.indicatorsOn == RCC_CarControllerV3.IndicatorsOn.Left ?
                turnLightBtnColor : inactiveBtnColor;

            rightLightBtn.GetComponent<Image>().color = carController.indicatorsOn == RCC_CarControllerV3.IndicatorsOn.Right ?
                turnLightBtnColor : inactiveBtnColor;

            // With autoReverse on, the gear sprite is left as it is; any direction other than 1 or
            // -1 also keeps the last sprite.
            if (!carController.autoReverse)
            {
                switch (carController.direction)
                {
                    case 1:
                        btnGears.sprite = driveGearSprite;
                        break;
                    case -1:
                        btnGears.sprite = reverseGearSprite;
                        break;
                }
            }
        }

        if (PhotonNetwork.connected && PhotonNetwork.inRoom)
        {
            // The local player is left out of the count, so a room of 4 shows players around : 3.
            playersCountText.text = string.Format(playersTextFormat, PhotonNetwork.room.playerCount - 1);
        }
        else
            playersCountText.text = string.Empty;
    }

    public void ShowPopup(string message)
    {
        // The popup is usually hidden here, so its text is searched among inactive children too.
        var text = popup.GetComponentInChildren<Text>(true);
        if (text)
            text.text = message;

        popup.SetActive(true);
    }
}
