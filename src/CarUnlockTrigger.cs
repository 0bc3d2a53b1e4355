/*
 * Shows this object only while its car is locked or showAnyway is set; MakeCarAvailable unlocks
 * that car.
 */
using UnityEngine;

public class CarUnlockTrigger : MonoBehaviour {
    public string
        carId;
    public bool
        showAnyway;

    void OnEnable() {
        ContentSettings.CarState _car = ContentSettings.Instance.FindCarById(carId);
        // An unknown carId counts as available, which hides the object.
        bool _avilable = (_car == null) || (_car != null && _car.Available);
        gameObject.SetActive(!_avilable || showAnyway);
    }

    public void MakeCarAvailable() {
        ContentSettings.CarState _car = ContentSettings.Instance.FindCarById(carId);
        if (_car != null)
            _car.Available = true;
    }
}
