/*
 * Reveals checkpoints one at a time and reports progress to the object tagged MAIN. Each child
 * reports back with CheckpointTriggered, the next checkpoint is activated, and after the last one
 * a finish message is sent instead.
 */
using UnityEngine;

public class Checkpoints : MonoBehaviour
{
    public Transform[] checkpoints;

    private GameObject main;
    private int countFindedCheckpoints = 0;

    // initialization
    void Start()
    {
        // find main object
        main = GameObject.FindGameObjectWithTag(Constants.MAIN_TAG);

        // show first checkpoint
        checkpoints[0].gameObject.SetActive(true);
    }

    // Checkpoints Messages Recievers
    private void CheckpointTriggered()
    {
        NextCheckpoint();
    }

    // Private functions
    private void NextCheckpoint()
    {
        // The count rises before the comparison. With three checkpoints, the first two triggers
        // activate indices 1 and 2 and send "1" and "2"; the third makes the count 3 and sends
        // FinishLineTriggered with "3".
        if (++countFindedCheckpoints < checkpoints.Length)
        {
            checkpoints[countFindedCheckpoints].gameObject.SetActive(true);
            main.SendMessage("CheckpointTriggered", countFindedCheckpoints.ToString());
        }
        else
        {
            main.SendMessage("FinishLineTriggered", countFindedCheckpoints.ToString());
        }
    }
}
