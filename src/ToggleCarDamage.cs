/*
 * Loads the car-damage option from PlayerPrefs into CarDamage and its Toggle on wake. On OK it
 * saves the option as 1 or 0 and passes it to GameController3. A missing pref reads as 0, so
 * damage is off by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleCarDamage : MonoBehaviour 
{
    public GameObject toggleCarDamage;

    public bool CarDamage { get; set; }

    int carDamageInt;


    void Awake() 
    {
        LoadSetting();
    }

    public void OnBtnOk()
    {
        SaveSetting();
        FindObjectOfType<GameController3>().SetCarDamage(CarDamage);
    }

    private void LoadSetting()
    {
        carDamageInt = PlayerPrefs.GetInt(Constants.CAR_DAMAGE_PREF, 0);
        CarDamage = carDamageInt == 1;
        toggleCarDamage.GetComponent<Toggle>().isOn = CarDamage;
    }

    private void SaveSetting()
    {
        carDamageInt = CarDamage ? 1 : 0;
        PlayerPrefs.SetInt(Constants.CAR_DAMAGE_PREF, carDamageInt);
    }
}
