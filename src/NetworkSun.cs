/*
 * Syncs rotation as Euler angles from the owner; other copies set it directly, with no smoothing.
 */
using UnityEngine;

public class NetworkSun : NetworkObject
{
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(transform.rotation.eulerAngles);
		}
		else
		{
			transform.rotation = Quaternion.Euler((Vector3)stream.ReceiveNext());
		}
	}
}
