/*
 * Turns off the listed components in Start on every copy that the local client does not own.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class NetworkObject : Photon.PunBehaviour
{
    public MonoBehaviour[] componentsToDisable = new MonoBehaviour[0];

	void Start()
	{
		if(!photonView.isMine)
		{
			foreach (var c in componentsToDisable)
				c.enabled = false;
		}
	}

}
