/*
 * Sets refueling on the player's Gasoline component while a player-tagged collider is inside this
 * trigger; leaving restarts spending and the engine.
 */
using UnityEngine;

public class GasStationPlace : MonoBehaviour {

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == Constants.PLAYER_TAG)
        {
            other.GetComponentInParent<Gasoline>().Refueling = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == Constants.PLAYER_TAG)
        {
            other.GetComponentInParent<Gasoline>().Refueling = false;
        }
    }
}
