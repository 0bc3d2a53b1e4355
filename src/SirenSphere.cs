/*
 * A pickup that moves to a random SirenSpherePlace point at start. When a masked collider touches
 * it, it hides itself and hands its time to GameController3.
 */
using UnityEngine;

public class SirenSphere : MonoBehaviour {

    public LayerMask collisionMask = 0;
    public float availableMinutes = 1f;

	void Start () {
        transform.position = FindObjectOfType<SirenSpherePlace>().GetRandomPlace();
	}

    void OnTriggerEnter( Collider c ) 
    {
        if (Utilities.IsMaskContainsLayer(collisionMask, c.gameObject.layer))
        {	
            gameObject.SetActive(false);
            // Minutes are converted to seconds here, so the default of 1 gives 60.
            FindObjectOfType<GameController3>().SirenTaked(availableMinutes * 60f);
        }
    }
}
