/*
 * Collects its direct children as candidate positions, hiding each one, and returns one of them at
 * random. At least one child is needed, since an empty list makes the index access throw.
 */
using System.Collections.Generic;
using UnityEngine;

public class SirenSpherePlace : MonoBehaviour {

    public List<Transform> places = new List<Transform>();

    void Awake()
    {
        foreach (Transform t in transform)
        {
            places.Add(t);
            t.gameObject.SetActive(false);
        }
    }

    public Vector3 GetRandomPlace()
    {
        int index = Random.Range(0, places.Count);
        return places[index].position;
    }
}
