/*
 * Shows the place object while a player-tagged collider is inside this trigger and hides it again
 * on exit.
 */
using UnityEngine;

public class GasStationTrigger : MonoBehaviour {
    public GameObject place;

    void Start () {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == Constants.PLAYER_TAG)
        {
            place.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == Constants.PLAYER_TAG)
        {
            place.SetActive(false);
        }
    }
}
