/*
 * Marks one checkpoint as reached when the player enters it, hides it and reports to its parent.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    public bool isTriggered = false;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == Constants.PLAYER_TAG)
        {
            isTriggered = true;
            gameObject.SetActive(false);
            // The parent is expected to handle CheckpointTriggered, as Checkpoints does;
            // deactivating first stops this trigger from firing again.
            transform.parent.SendMessage("CheckpointTriggered");
        }
    }
}
