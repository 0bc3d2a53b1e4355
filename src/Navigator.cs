/*
 * Each physics step, turns its object toward the point captured by SetTarget at up to 7 radians
 * per second. Zeroing x and y keeps only the Z-axis part of the rotation.
 */
using UnityEngine;

public class Navigator : MonoBehaviour {
    public GameObject target;
    
    private Transform myTransform;
    private Vector3 targetCalc;

    void Start () {
        myTransform = transform;
    }

    public void SetTarget(GameObject _target) {
        target = _target;
        // The position is read only once here, so the object does not follow the target if it
        // moves later.
        this.targetCalc = _target.transform.position;
    }

    void FixedUpdate() {
        if (this.target) {
            Vector3 targetDir = targetCalc - myTransform.position;
            float step = 7 * Time.deltaTime;
            Vector3 newDir = Vector3.RotateTowards(myTransform.forward, targetDir, step, 0.0f);
            Quaternion newRot = Quaternion.LookRotation(newDir);
            newRot.x = 0;
            newRot.y = 0;
            myTransform.rotation = newRot;
        }
    }
}
