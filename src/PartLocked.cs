using UnityEngine;

/// <summary>
/// Marker component; it carries no behaviour.
/// </summary>
public class PartLocked : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
