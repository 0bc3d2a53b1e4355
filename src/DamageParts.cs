/*
 * Collects deformable meshes and passes them by SendMessage to other components on the same
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageParts : MonoBehaviour 
{
	public List<MeshFilter> deformMeshesList;
	public GameObject dashboard;
	public GameObject saloon;

	public void AddDamagePart(MeshFilter part) 
	{
		deformMeshesList.Add(part);
	}

	public void SetDamageParts ()
	{
		// The count is sent first, then each mesh, then SetDeformation to apply them.
		SendMessage("SetDeformMeshesLength", deformMeshesList.Count);

		foreach (var deformMesh in deformMeshesList) 
		{
			SendMessage("SetDeformMeshes", deformMesh);
		}

		SendMessage("SetDeformation");
	}

	public void SetNoDamageParts() 
	{
		SendMessage("ResetDeformMeshes");
		SendMessage("SetDeformation");
	}
}
