/*
 * Loads the transmission option from an int pref, where 1 means true and a missing value means
 * false, and sets the Toggle from it on wake. On OK it saves the option and sends it to
 * GameController3 as the manual-transmission setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleTransmission : MonoBehaviour 
{
    public GameObject toggleTransmission;

    public bool Transmission { get; set; }

    int transmissionInt;


    void Awake()
    {
        LoadSetting();
    }

    public void OnBtnOk()
    {
        SaveSetting();
        FindObjectOfType<GameController3>().SetManualTransmission(Transmission);
    }

    private void LoadSetting()
    {
        transmissionInt = PlayerPrefs.GetInt(Constants.TRANSMISSION_PREF, 0);
        Transmission = transmissionInt == 1;
        toggleTransmission.GetComponent<Toggle>().isOn = Transmission;
    }

    private void SaveSetting()
    {
        transmissionInt = Transmission ? 1 : 0;
        PlayerPrefs.SetInt(Constants.TRANSMISSION_PREF, transmissionInt);
    }
}
