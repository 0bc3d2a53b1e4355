/*
 * On every enable, moves and turns this object to match one randomly picked transform from
 * positions.
 */
using UnityEngine;

public class BlinkerSpawner : MonoBehaviour {
    public Transform[]
        positions = new Transform[] { };

    void OnEnable() {
        Transform _t = positions[Random.Range(0, positions.Length)];
        transform.position = _t.position;
        transform.rotation = _t.rotation;
    }
}
