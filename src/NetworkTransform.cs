using UnityEngine;


public class NetworkTransform : NetworkObject
{

    /// <summary>
    /// Sends position, then Euler angles, and reads them back in the same order. Remote copies jump
    /// to each received value with no interpolation.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            //We own this player: send the others our data
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation.eulerAngles);
        }
        else
        {
            //Network player, receive data
            transform.position = (Vector3)stream.ReceiveNext();
            transform.rotation = Quaternion.Euler((Vector3)stream.ReceiveNext());
        }
    }
}
