/*
 * Turns a sprite needle to show the player car's ground speed, which is sampled from its Rigidbody
 * every third frame.
 */
using UnityEngine;

public class Speedometr : MonoBehaviour 
{
    public float currentSpeed;
    public float topSpeed = 150f;
    public SpriteRenderer image;

    public int minAnglePointer = -90;
    public int maxAnglePointer = 180;
      
    int showSpeedCounter;
    Transform car;

    void Start()
    {
        image = GetComponent<SpriteRenderer>();
        car = GameObject.FindGameObjectWithTag(Constants.MAIN_TAG).GetComponent<GameController3>().GetPlayerCar();	
    }

    void Update()
    {
        if (++showSpeedCounter > 2)
        {
            showSpeedCounter = 0;
            // Projecting velocity onto forward and right drops the vertical part, and multiplying
            // by 3.6 converts m/s to km/h.
            currentSpeed = new Vector2(
                Vector3.Dot(car.GetComponent<Rigidbody>().velocity, car.forward),
                Vector3.Dot(car.GetComponent<Rigidbody>().velocity, car.right)
                ).magnitude * 3.6f;
        }

        float factor = currentSpeed / topSpeed;
        float angle;

        // Lerp clamps its factor to 0..1, so any speed above topSpeed pins the needle at
        // maxAnglePointer. Example: 75 with topSpeed 150 gives a factor of 0.5, and -90 + 0.5 *
        // 270 = 45 degrees.
        if (currentSpeed >= 0)
            angle = Mathf.Lerp(minAnglePointer, maxAnglePointer, factor);
        else
            angle = Mathf.Lerp(minAnglePointer, maxAnglePointer, -factor);

        // The angle is negated so that rising speed turns the needle clockwise.
        image.transform.localRotation = Quaternion.Euler(0, 0, -angle);
    }
}
