/*
 * Switches which level object is active and forwards checkpoint hits to that level's Checkpoints
 * child, so SetLevel must run before CheckpointTriggered.
 */
using UnityEngine;

public class CpController : MonoBehaviour {
	public GameObject[] levels;
	
	public int indexCurrentLevel;
	
	private GameObject checkpoints;

	public void SetLevel (int _indexCurrentLevel) 
	{
		indexCurrentLevel = _indexCurrentLevel;
		
		foreach (var level in levels) 
		{
			level.SetActive(false);
		}
		
		levels[indexCurrentLevel].SetActive(true);

		// Also hides every direct child of this controller.
		foreach (Transform child in transform) 
		{
			child.gameObject.SetActive(false);
		}

		checkpoints = levels[indexCurrentLevel].transform.FindChild("Checkpoints").gameObject;
	}

	void CheckpointTriggered() 
	{
		checkpoints.SendMessage("CheckpointTriggered");
	}
}
