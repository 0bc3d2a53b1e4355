/*
 * When the option is selected, moves the wheels and car body vertically in the garage, or shifts
 * listed parts elsewhere; deselecting moves nothing back.
 */
using DG.Tweening;
using UnityEngine;

public class LengthSetting : MonoBehaviour
{
    public float wheelDeltaPosY;
    public Transform[] wheels;
    float carPosY, wheelPosY;
    public Transform car;

    public bool isGarage;
    public Transform[] carParts;

    void Awake()
    {
        // The car is three levels up. Base heights are captured once here, so repeated garage
        // selections don't accumulate.
        car = transform.parent.parent.parent;
        if (wheels.Length > 0)
            wheelPosY = wheels[0].localPosition.y;
        carPosY = car.localPosition.y;
    }

    void OnBtnPart(bool selected)
    {
        if (isGarage)
        {
            if (selected)
            {
                foreach (var wheel in wheels)
                {
                    wheel.localPosition = new Vector3(wheel.localPosition.x, wheelPosY + wheelDeltaPosY, wheel.localPosition.z);
                }
                float deltaTranslation = Mathf.Abs(wheelDeltaPosY * .5f);
                // With carPosY 0.5 and wheelDeltaPosY 0.1, the wheels rise by 0.1 and the car goes
                // to 0.5 - 0.1 - 0.05 = 0.35; with -0.1, the car goes to 0.5 + 0.1 - 0.05 = 0.55.
                car.localPosition = new Vector3(car.localPosition.x, carPosY - wheelDeltaPosY - deltaTranslation, car.localPosition.z);
            }
        }
        else
        {
            if (selected)
            {
                if (carParts.Length > 0)
                {
                    foreach (var part in carParts)
                    {
                        var part_pos = part.localPosition;
                        // Subtracts from the current position, so each selection shifts the parts
                        // again.
                        part_pos.y -= wheelDeltaPosY;
                        part.localPosition = part_pos;
                    }
                }
            }
        }
    }
}
