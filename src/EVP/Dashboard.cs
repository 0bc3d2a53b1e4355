/*
 * Each LateUpdate turns the tachometer and speedometer needles in proportion to engine RPM and
 * speed, read from the required RCC_CarControllerV3, and writes the optional text readouts. A
 * device with no transform assigned is skipped.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EVP
{
[RequireComponent(typeof(RCC_CarControllerV3))]
public class Dashboard : MonoBehaviour {

    [System.Serializable]
    public class DeviceConfig
    {
        public Transform transform;
        public Text uiPresentation;
        [Space]
        public float minAngle;
        public float maxAngle = 180;
    }
    public DeviceConfig tahometer;
    public DeviceConfig speedometer;
    public DeviceConfig barometer;

    RCC_CarControllerV3 carController;

    [Range(0, 20)]
    public float speedMultiplier = 1f;

void Start () {

        carController = GetComponent<RCC_CarControllerV3>();

    }

    void LateUpdate () {
        if (tahometer.transform)
        {
            float rpmRatio = Mathf.Abs(carController.engineRPM / carController.maxEngineRPM);
            // Mathf.Lerp clamps the ratio to 0..1; for example 3500 of 7000 rpm with angles 0..180
            // gives 90, applied as -90 around z.
            float angle = Mathf.Lerp(tahometer.minAngle, tahometer.maxAngle, rpmRatio);
            tahometer.transform.localRotation = Quaternion.Euler(0, 0, -angle);
            if (tahometer.uiPresentation)
            {
                tahometer.uiPresentation.text = string.Format("{0} rpm", carController.engineRPM);
            }
        }
        if (speedometer.transform)
        {
            float speedRatio = Mathf.Abs(carController.speed / carController.maxspeed);
            float angle = Mathf.Lerp(speedometer.minAngle, speedometer.maxAngle, speedRatio);
            speedometer.transform.localRotation = Quaternion.Euler(0, 0, -angle);
            if (speedometer.uiPresentation)
            {
                // The shown speed is speed times speedMultiplier, truncated to int with the sign
                // dropped; for example -12.7 with multiplier 1 shows 12.
                speedometer.uiPresentation.text = Mathf.Abs((int)(carController.speed * speedMultiplier)).ToString();
            }
        }
    }
}
}
