/*
 * Orbits the camera around a target. Update eases the current yaw and pitch toward target angles
 * and places the camera distance units behind the target along that rotation. Target angles come
 * from auto-rotation, from SetAngle, or from UpdateCameraPosition, which reads drags and pinches
 * when it is called. After a manual touch, auto-rotation pauses for delay seconds.
 */
using UnityEngine;

public class MouseOrbitImproved : MonoBehaviour
{
    public Transform target;
    public float distance = 1.5f;
    public int cameraSpeed = 5;
    public float xSpeed = 175.0f;
    public float ySpeed = 75.0f;
    public int yMinLimit = 10;
    public int yMaxLimit = 80;
    public float minDistance = 0.5f;
    public float maxDistance = 1.5f;
    public float pinchSpeed;
    public bool useTouch = true;
    public bool autoRotate = true;
    public bool UseTouch {
		get { return useTouch; }
		set { useTouch = value; }
	}
    public bool AutoRotate
    {
        get { return autoRotate; }
        set { autoRotate = value; }
    }
    private float lastDist;
    private float curDist;
    private float delay = 5f;
    public int yStart = 0;

    private float x = 0f;
    private float targetX = 0f;
    private float y = 0f;
    private float targetY = 0f;

    Touch touch;
    bool isManualRotate;
    float startTime;
    float endTime;

    void Start()
    {
        Vector3 euler = transform.eulerAngles;
        x = euler.y;
        targetX = x;
        y = euler.x;
        targetY = y;
        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().freezeRotation = true;
        }
    }

    public void SetAngle(Vector2 angle)
    {
        targetX = GetTargetAngle(targetX, angle.x);
        targetY = GetTargetAngle(targetY, angle.y);
    }

    float GetTargetAngle(float current, float target)
    {
        // When the jump would exceed half a turn, the target is moved into 0..360; e.g. current
        // 350 and target -10 differ by 360, so 350 is used.
        if (Mathf.Abs(current - target) > 180f)
        {
            return (target + 360f) % 360f;
        }
        return target;
    }

    void Update()
    {
        if (target && GetComponent<Camera>())
        {
            if (!isManualRotate && autoRotate)
            {
                // Adds a fixed step per frame, not per second: 175 * 0.002 = 0.35 degrees with the
                // default xSpeed.
                targetX += xSpeed * 0.002f;
            }
			else
			{
                // startTime was set to the touch time and endTime to that time plus delay, so
                // summing frame times ends manual mode about 5 seconds after the last touch.
                startTime += Time.deltaTime;
                if(startTime > endTime)
                {
                    isManualRotate = false;
                }
			}
            targetY = ClampAngle(targetY, yMinLimit, yMaxLimit);

            // Each frame closes about deltaTime * 10 of the gap, e.g. a sixth of it at 60 frames
            // per second, which smooths jumps in the target.
            x = Mathf.Lerp(x, targetX, Time.deltaTime * 10f);
            y = Mathf.Lerp(y, targetY, Time.deltaTime * 10f);
            Quaternion rotation = Quaternion.Euler(y, x, 0);
            Vector3 negDistance = new Vector3(0f, 0f, -distance);
            Vector3 position = rotation * negDistance + target.position;

            transform.rotation = rotation;
            transform.position = position;
        }
    }

    public void UpdateCameraPosition()
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (useTouch)
                {
                    touch = Input.GetTouch(0);
                    // A 10 pixel drag turns 10 * 175 * 0.02 = 35 degrees of yaw; pitch uses ySpeed
                    // and is subtracted, so dragging up lowers the pitch angle.
                    targetX += touch.deltaPosition.x * xSpeed * 0.02f;
                    targetY -= touch.deltaPosition.y * ySpeed * 0.02f;
                    ManualRotate();
                }
            }
        }
        if (Input.touchCount > 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                if (useTouch)
                {
                    Touch touchZero = Input.GetTouch(0);
                    Touch touchOne = Input.GetTouch(1);

                    curDist = Vector2.Distance(touchZero.position, touchOne.position);

                    // Fingers moving apart add distance, and moving together subtract it, within
                    // minDistance..maxDistance. lastDist starts at 0, so the first pinch counts as
                    // spreading.
                    if (curDist > lastDist)
                    {
                        // The zoom step is the distance between the two fingers' frame deltas
                        // times pinchSpeed / 10.
                        distance += Vector2.Distance(touchZero.deltaPosition, touchOne.deltaPosition) * pinchSpeed / 10;
                    }
                    else
                    {
                        distance -= Vector2.Distance(touchZero.deltaPosition, touchOne.deltaPosition) * pinchSpeed / 10;
                    }
                    lastDist = curDist;
                    distance = Mathf.Clamp(distance, minDistance, maxDistance);

                    ManualRotate();
                }
            }
        }
    }

    void ManualRotate()
    {
        isManualRotate = true;
        startTime = Time.timeSinceLevelLoad;
        endTime = Time.timeSinceLevelLoad + delay;
    }

    static float ClampAngle(float angle, float min, float max)
    {
        // Brings angles just past a full turn back by 360 before clamping; e.g. -370 becomes -10
        // and is then clamped to yMinLimit 10.
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}
