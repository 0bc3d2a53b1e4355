/*
 * Maps CurrentRPM, which is set from outside, to a needle angle between minAnglePointer and
 * maxAnglePointer.
 */
using UnityEngine;

public class Tachometr : MonoBehaviour 
{
    public float CurrentRPM { get; set; }
    public float topRPM = 8000f;
    public SpriteRenderer image;

    public int minAnglePointer = -90;
    public int maxAnglePointer = 180;

    Transform car;

    void Start()
    {
        image = GetComponent<SpriteRenderer>();
        car = GameObject.FindGameObjectWithTag(Constants.MAIN_TAG).GetComponent<GameController3>().GetPlayerCar(); 
    }

    void Update()
    {       
        float factor = CurrentRPM / topRPM;
        float angle;

        // Negative RPM is mirrored, so -4000 reads like 4000. With topRPM 8000 both give a factor
        // of 0.5 and an angle of 45 degrees, and values past topRPM clamp at the maximum.
        if (CurrentRPM >= 0)
            angle = Mathf.Lerp(minAnglePointer, maxAnglePointer, factor);
        else
            angle = Mathf.Lerp(minAnglePointer, maxAnglePointer, -factor);

        image.transform.localRotation = Quaternion.Euler(0, 0, -angle);
    }
}
