/*
 * Moves its object to the last sibling whenever it is enabled; in a UI hierarchy this draws it
 * above its siblings.
 */
using UnityEngine;

public class BringToTop : MonoBehaviour
{
    void OnEnable()
    {
        transform.SetAsLastSibling();
    }

    void Update()
    {
    }
}
