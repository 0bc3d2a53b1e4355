/*
 * Spins a wheel around wheelDirection while the parent splineMove is not paused. It disables
 * itself while off screen, so Update stops running there.
 */
using UnityEngine;
using SWS;

public class TrafficWheel : MonoBehaviour 
{
    public Vector3 wheelDirection;
    public float speed;
    public bool Stoped { get; set; }

    private Transform m_transform;
    private splineMove m_splineMove;


    void Start()
    {
        m_transform = transform;
        m_splineMove = GetComponentInParent<splineMove>();
        speed = m_splineMove ? m_splineMove.speed : speed;
    }

    void Update () 
    {
        if (m_splineMove && !m_splineMove.Paused)
        {
            // The rotation is speed times 50 degrees per second, so a speed of 10 gives 500.
            m_transform.Rotate(wheelDirection, Time.deltaTime * speed * 50f);
        }
    }

    void OnBecameVisible()
    {
        enabled = true;
    }

    void OnBecameInvisible()
    {
        enabled = false;
    }
}
