/*
 * Syncs a car over the network. The owner sends its inputs, pose and velocity. Other copies feed
 * the inputs to the car controller and move toward where the received pose predicts the car to be.
 */
using UnityEngine;

public class NetworkCar : NetworkObject
{
    private RCC_CarControllerV3 m_CarInput;

    private Rigidbody rb;
    private Vector3 correctPlayerPos;
    private Quaternion correctPlayerRot;
    private Vector3 currentVelocity;
    private float updateTime;
    private Transform selfTransform;

    private const float DISTANCE_TRESHOLD = 5f;

    private void Awake()
    {
        m_CarInput = GetComponent<RCC_CarControllerV3>();
        rb = GetComponent<Rigidbody>();
        selfTransform = transform;
    }

    public void FixedUpdate()
    {
        if (!photonView.isMine)
        {
            // The target is the received position pushed forward by velocity times the time since
            // that packet; e.g. 10 units per second and 0.1 s later gives 1 unit ahead. The body
            // moves 4 * deltaTime of the way each step.
            Vector3 resultPos = Vector3.Lerp(selfTransform.position, 
                                            correctPlayerPos + currentVelocity * (Time.time - updateTime),
                                            Time.deltaTime * 4f);

            // Snaps to the received position when the blended result lands more than 5 units from
            // it.
            if ((resultPos - correctPlayerPos).magnitude > DISTANCE_TRESHOLD)
            {
                selfTransform.position = correctPlayerPos;
            } else
                selfTransform.position = resultPos;
            selfTransform.rotation = Quaternion.Lerp(selfTransform.rotation, correctPlayerRot, Time.deltaTime * 4f);
        }
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Reads must mirror this write order and these types: steer, brake, handbrake, position,
        // rotation, velocity, gas.
        if (stream.isWriting)
        {
            stream.SendNext(m_CarInput.steerInput);
            stream.SendNext(m_CarInput.brakeInput);
            stream.SendNext(m_CarInput.handbrakeInput);

            stream.SendNext(selfTransform.position);
            stream.SendNext(selfTransform.rotation);
            stream.SendNext(rb.velocity);

            stream.SendNext(m_CarInput.gasInput);
        }
        else
        {
            m_CarInput.steerInput = (float)stream.ReceiveNext();
            m_CarInput.brakeInput = (float)stream.ReceiveNext();
            m_CarInput.handbrakeInput = (float)stream.ReceiveNext();
            correctPlayerPos = (Vector3)stream.ReceiveNext();
            correctPlayerRot = (Quaternion)stream.ReceiveNext();
            currentVelocity = (Vector3)stream.ReceiveNext();
            m_CarInput.gasInput = (float)stream.ReceiveNext();
            // Marks when this packet arrived, for the extrapolation in FixedUpdate.
            updateTime = Time.time;
        }
    }
}
