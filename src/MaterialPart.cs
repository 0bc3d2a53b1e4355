/*
 * When selected, puts material on materialModel's renderer, then binds the ColorSetting cubemap to
 * _Cube when both exist.
 */
using UnityEngine;

public class MaterialPart : MonoBehaviour {

	public Material material;
	public Transform materialModel;
    public ColorSetting colorSetting;
	
    void OnBtnPart(bool selected)
    {
        if (selected)
            this.materialModel.GetComponent<Renderer>().material = material;
        // Runs whether or not the part is selected.
        if (colorSetting && colorSetting.cubemap)
        {
            this.materialModel.GetComponent<Renderer>().material.SetTexture("_Cube", colorSetting.cubemap);
        }
    }
}
