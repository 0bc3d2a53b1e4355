/*
 * Reads a saved string of per-part unlock flags for one car and category, marks each child
 * CommonPart as unlocked or locked from it, and saves the string again when a part is unlocked.
 * Awake must run first, because it fills both parts and the flag array that UnlockedPart writes
 * into.
 */
using UnityEngine;

public class CarPartCategory : MonoBehaviour {
	public CarPartCategories carPartCategoryName;
	public Sprite carPartCategoryIcon;
	[HideInInspector]
	public CommonPart[] parts;
	[HideInInspector]
	public int installedPartIndex;

	private string partsUnlockedDefaultValue = "100000000";
	private string[] partsUnlockedArray;
	private int carIndex;
	
	void Awake() 
    {
		parts = this.GetComponentsInChildren<CommonPart>();
		
		try
        {	
			// The car index comes from a CarLocked component two levels up; without one, the saved
			// flags are not read and the parts keep their current unlocked values.
			carIndex = this.transform.parent.parent.GetComponent<CarLocked>().carIndex;
		}
        catch
        {
			return;
		}
		// Key example: carIndex 2 and category value 3 give "LockedParts23"; each character of the
		// stored string is the flag for one part, in child order.
		string partsUnlockedString = 
            PlayerPrefs.GetString(("LockedParts" + carIndex + (int)carPartCategoryName), partsUnlockedDefaultValue);
		partsUnlockedArray = new string[partsUnlockedString.Length];
		
		for (int i = 0; i < partsUnlockedString.Length; i++)
        {
			partsUnlockedArray[i] = partsUnlockedString[i].ToString();
		}
		
		int counter = 0;
		foreach (CommonPart cp in parts)
        {
			cp.unlocked = IsUnlockedPart(partsUnlockedArray[counter++]);
		}
	}

	// 1 - разлочен
	private bool IsUnlockedPart(string partUnlockedFlag)
    {
		if (partUnlockedFlag.Equals("1")) 
        {
			return true;
		}
		return false;
	}
	
	public void UnlockedPart(int partIndex)
    {
		partsUnlockedArray[partIndex] = "1";
		PlayerPrefs.SetString
            ("LockedParts" + carIndex + (int)carPartCategoryName, string.Join(string.Empty, partsUnlockedArray));
		installedPartIndex = partIndex;
		for (int i = 0; i < parts.Length; i++)
		{
			// Each part is told whether it is now the selected one: true for partIndex and false
			// for all the others.
			parts[i].SendMessage("OnBtnPart", i == partIndex);
		}
	}
}
