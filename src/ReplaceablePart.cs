/*
 * Shows an add-on part while its button is selected and hides it when deselected. The first
 * selection instantiates tuningPart at mountPoint, copies the chassis scale, parents it to
 * chassis, sets layer 9 and registers its meshes with the car's DamageParts. Later selections
 * reactivate that same instance.
 */
using UnityEngine;

public class ReplaceablePart : MonoBehaviour
{
    public Transform tuningPart;
    public Transform mountPoint;
	public Transform chassis;
	public ColorSetting colorSetting;
	public Material material;
	public bool useCarMaterial;

    Transform installedPart;
	Transform car;

    void OnEnable()
    {
		// The car is three levels up; SetDeformation looks up DamageParts on it.
		car = transform.parent.parent.parent;
    }

    void OnBtnPart(bool selected)
    { 
		if(selected) {
            ShowTuningPart();
        }
        else {
            HideTuningPart();
        }
    }

    void HideTuningPart()
    {
        if (installedPart != null)
        {
			installedPart.gameObject.SetActive(false);
		}
	}

    void ShowTuningPart()
    {
        if (tuningPart)
        {
            if (installedPart != null)
            {
                installedPart.gameObject.SetActive(true);
            }
            else
            {
                installedPart = Instantiate(tuningPart, mountPoint.position, mountPoint.rotation);
                installedPart.localScale = chassis.localScale;
				installedPart.SetParent(chassis);
				// Only the part and its direct children get layer 9.
				installedPart.gameObject.layer = 9;
				if(installedPart.transform.childCount > 0) {
					foreach(Transform t in installedPart) {
						t.gameObject.layer = 9;
					}
				}
				SetDeformation(installedPart);

			}
            PaintPart();
        }
    }

    void PaintPart()
    {
    }

	void SetDeformation(Transform part)
	{
		DamageParts dp = null;
		try
		{
			dp = car.GetComponent<DamageParts>();
		}
		catch
		{ }

		// Without a DamageParts on the car, the part is not registered for damage.
		if(dp != null)
		{
			// Registers the part's own mesh and its direct children's meshes; deeper descendants
			// aren't added.
			if(part.GetComponent<MeshFilter>()) dp.AddDamagePart(part.GetComponent<MeshFilter>());
				
			if(part.transform.childCount > 0) {
				foreach(Transform child in part) {
					if(child.GetComponent<MeshFilter>()) dp.AddDamagePart(child.GetComponent<MeshFilter>());
				}
			}
		}
	}
}
