/*
 * Each physics step, rotates this object so its forward axis points from a chosen origin toward
 * lookTransform; nothing happens while lookTransform is unset.
 */
using UnityEngine;

public class BillboardObject : MonoBehaviour {
    public bool
        useCustomTransform = false;

    public Transform
        customTransform;

    [Space]
    public Transform
        lookTransform;

    [Space]
    public bool
        freezeX;
    public bool
        freezeY,
        freezeZ;

    Transform
        selfTransform,
        mainTransform;

	void Awake() {
        selfTransform = transform;
        // The origin is fixed once here, so changing useCustomTransform or customTransform after
        // Awake has no effect.
        mainTransform = useCustomTransform ? customTransform : selfTransform;
    }

	void FixedUpdate() {
        if (lookTransform) {
            Vector3 _direction = lookTransform.position - mainTransform.position;
            Quaternion _lookRotation = Quaternion.LookRotation(_direction);
            selfTransform.rotation = _lookRotation;
        }
    }
}
