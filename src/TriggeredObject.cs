/*
 * Shows a set of objects while a collider with the given tag is inside this trigger and hides them
 * otherwise. They start hidden and are hidden again whenever this component is disabled.
 */
using UnityEngine;

public class TriggeredObject : MonoBehaviour
{
    [Space]
    public string tagName = "Player";
    public GameObject[] triggeredObjects = new GameObject[0];

    void Start()
    {
        foreach (var o in triggeredObjects)
            o.SetActive(false);
    }

    void OnDisable()
    {
        foreach (var o in triggeredObjects)
            o.SetActive(false);
    }

    /// <summary>
    /// Only colliders whose GameObject carries tagName count; others are ignored.
    /// </summary>
    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.CompareTag(tagName))
        {
            foreach (var o in triggeredObjects)
                o.SetActive(true);
        }
    }

    /// <summary>
    /// Any tagged collider leaving hides the objects, even if another tagged collider is still
    /// inside.
    /// </summary>
    void OnTriggerExit(Collider c)
    {
        if (c.gameObject.CompareTag(tagName))
        {
            foreach (var o in triggeredObjects)
                o.SetActive(false);
        }
    }
}
