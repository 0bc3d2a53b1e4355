/*
 * Loads the saved control type and turns on the matching one of three toggles. On OK it saves
 * ControlType and passes it to GameController3.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleControls : MonoBehaviour 
{
    public int ControlType { get; set; }

    public GameObject toggleGSensor;
    public GameObject toggleArrows;
    public GameObject toggleWheel;

    bool isInit;


    void Awake() 
    {
        LoadControlType();
    }

    private void LoadControlType()
    {
        ControlType = PlayerPrefs.GetInt(Constants.CONTROL_TYPE_PREF, 0);
        // Clamping maps stored values outside 0..2 to the nearest end, so 5 becomes 2 and selects
        // the wheel toggle.
        ControlType = Mathf.Clamp(ControlType, 0, 2);

        switch (ControlType) 
        {
        case 0:
            toggleGSensor.GetComponent<Toggle>().isOn = true;
            break;
        case 1:
            toggleArrows.GetComponent<Toggle>().isOn = true;
            break;
        case 2:
            toggleWheel.GetComponent<Toggle>().isOn = true;
            break;
        }

        isInit = true;
    }

    public void OnBtnOkSelectedControls() 
    {
        // ControlType is publicly settable, so it is clamped again before it is saved.
        ControlType = Mathf.Clamp(ControlType, 0, 2);
        PlayerPrefs.SetInt(Constants.CONTROL_TYPE_PREF, ControlType);
        FindObjectOfType<GameController3>().SetControlType(ControlType);
    }
}
