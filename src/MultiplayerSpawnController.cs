/*
 * Sets up a networked car when it is instantiated over the network. Copies owned by another player
 * get objects disabled, layers and materials changed, and the sender's tuning applied without
 * saving it. Their name billboard is turned to face the scene's RCC_Camera. The profile component
 * is enabled only on those remote copies, and every copy shows the sender's nickname.
 */
using UnityEngine;

public class MultiplayerSpawnController : Photon.PunBehaviour {

    [Space]
    public int targetLayer;

    [Space]
    public ProfileHolder profile;
    public GameObject[] objectsToDisable = new GameObject[0];
    public GameObject[] objectsToChangeLayer = new GameObject[0];

    [Space]
    public OpponentMaterial[] renderersToChangeMaterial = new OpponentMaterial[0];

    public override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        Debug.Log("Instantiate " + gameObject.name);

        // Tuning and nickname belong to the player who created this object, not to the local
        // player.
        PhotonPlayerHolder holder = PhotonPlayerHolder.With(info.sender);
        RCC_Camera rccCamera = FindObjectOfType<RCC_Camera>();

        if (!info.sender.isLocal)
        {
            // disable objects
            foreach (var o in objectsToDisable)
                o.SetActive(false);

            // change layer
            foreach (var o in objectsToChangeLayer)
                o.layer = targetLayer;

            // change materials
            foreach (var o in renderersToChangeMaterial)
                o.renderer.material = o.material;

            // apply tuning
            CarTuningController tuning = GetComponent<CarTuningController>();
            // Keeps the opponent's tuning out of the local saved prefs; a CarTuningController is
            // expected on this object.
            tuning.saveInPrefs = false;

            Debug.Log("Apply from MultiplayerSpawnController");
            tuning.ApplyTuningState(holder.TuningState);

            if (rccCamera)
            {
                profile.billboardCanvas.lookTransform = rccCamera.transform;
            }
            else
            {
                Debug.Log(gameObject.name + " : Cannot find VehicleCameraController!");
            }
                
        }

        profile.enabled = !info.sender.isLocal;

        profile.nicknameText.text = holder.Nickname;
	}

    [System.Serializable]
    public class OpponentMaterial
    {
        public Renderer renderer;
        public Material material;
    }
}
