/*
 * Holds a part's category, index, icon, price and unlock flag; OnBtnPart records whether it is
 * selected.
 */
using UnityEngine;
public class CommonPart : MonoBehaviour
{

    public CarPartCategories carPartCategoryName;
    public int carPartIndex;
    public Sprite carPartIcon;

    public bool unlocked;
    public int price;
    public bool selected;

    private void OnBtnPart(bool _selected)
    {
        selected = _selected;
    }
}
