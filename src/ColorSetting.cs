/*
 * Lets the player pick one car's paint from a list of materials and colors, saving the choice and
 * each entry's lock state in PlayerPrefs keyed by carNum. OnEnable restores and paints the saved
 * color, tints the picker buttons and shows or hides each lock. SetColor either opens a garage
 * dialog for a locked entry, or paints and saves. The two Opened methods persist an unlock and
 * hide its lock.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorSetting : MonoBehaviour
{
    [System.Serializable]
    public class CarColorClass
    {

        [SerializeField]
        public Color carColors;
        [SerializeField]
        public Material carMaterials;
        [SerializeField]
        public Transform colorBtns;
        /// <summary>
        /// Cast from 0; OnEnable overwrites it with any stored value.
        /// </summary>
        [SerializeField]
        public ColorState colorState = 0;
        [SerializeField]
        public GameObject color_lock;
    }

    /// <summary>
    /// Part of every PlayerPrefs key, so each car keeps its own color and lock states.
    /// </summary>
    public int carNum = 0;

    public CarColorClass[] carColorEntity;
    int colorNum = 0;

    Color carColor;
    Material carMaterial;

    public Transform[] colorableParts;
    public Cubemap cubemap;
    [Range(0, 1)]
    public float btnOpacity;
    void OnEnable()
    {
        // The stored index must fall inside carColorEntity; the default of 0 needs at least one
        // entry.
        colorNum = PlayerPrefs.GetInt(Constants.CAR_COLOR_PREF + carNum, 0);

        carMaterial = carColorEntity[colorNum].carMaterials;
        carColor = carColorEntity[colorNum].carColors;
        // These run before the lock loop, so SetColorButtons sees the inspector states, and the
        // loop then settles every lock from stored data.
        PaintCar();
        SetColorButtons();
        for (int i = 0; i < carColorEntity.Length; i++)
        {
            // -1 means nothing is stored and keeps the inspector state; 0 means unlocked; any
            // other value shows the lock, as does a locked inspector state with nothing stored.
            int storedState = PlayerPrefs.GetInt(Constants.COLOR_STATE_PREF + carNum + "_" + i, -1);
            if (carColorEntity[i].color_lock)
            {
                if (storedState == 0 || storedState == -1 && carColorEntity[i].colorState == ColorState.Opened)
                {
                    carColorEntity[i].color_lock.SetActive(false);
                }
                else
                {
                    carColorEntity[i].color_lock.SetActive(true);
                }
            }
            // The stored state replaces the inspector one, so SetColor later decides with saved
            // data.
            if (storedState > -1)
                carColorEntity[i].colorState = (ColorState)storedState;
        }
    }

    /// <summary>
    /// Gives each colorable part's renderer the entry's material and puts its color into all four
    /// channel properties; parts without a Renderer are skipped.
    /// </summary>
    private void PaintCar()
    {
        foreach (var t in colorableParts)
        {
            if (t.GetComponent<Renderer>())
            {
                var renderer = t.GetComponent<Renderer>();
                renderer.material = carColorEntity[colorNum].carMaterials;
                renderer.material.SetColor("_RedColor", carColorEntity[colorNum].carColors);
                renderer.material.SetColor("_BlueColor", carColorEntity[colorNum].carColors);
                renderer.material.SetColor("_GreenColor", carColorEntity[colorNum].carColors);
                renderer.material.SetColor("_AlphaColor", carColorEntity[colorNum].carColors);
                if (cubemap)
                {
                    renderer.material.SetTexture("_Cubemap", cubemap);
                }
            }
        }
    }

    private void SetColorButtons()
    {
        for (int i = 0; i < carColorEntity.Length; i++)
        {
            if (carColorEntity[i].colorBtns)
            {
                var color = carColorEntity[i].carColors;
                // Each button shows its paint color at btnOpacity alpha.
                color.a = btnOpacity;
                carColorEntity[i].colorBtns.GetComponent<Image>().color = color;

                // The lock updated here belongs to the selected entry at colorNum, and it is shown
                // unless that entry's state is 0.
                if (carColorEntity[colorNum].color_lock)
                {
                    if (carColorEntity[colorNum].colorState == 0)
                    {
                        carColorEntity[colorNum].color_lock.SetActive(false);
                    }
                    else
                    {
                        carColorEntity[colorNum].color_lock.SetActive(true);
                    }
                }
            }
        }
    }

    public void SetColor(int colorIndex)
    {
        // colorNum is updated even for locked entries, so OpenedRewardColor later unlocks the
        // entry the player picked.
        colorNum = colorIndex;
        if (carColorEntity[colorNum].colorState == ColorState.ClosedByAds)
        {
            // A locked entry opens a dialog on the GarageController2 found by tag, and nothing is
            // painted or saved.
            GameObject.FindGameObjectWithTag(Constants.MAIN_TAG).GetComponent<GarageController2>().dialogShowVideo.SetActive(true);
        }
        else if (carColorEntity[colorNum].colorState == ColorState.ClosedByTime)
        {
            GameObject.FindGameObjectWithTag(Constants.MAIN_TAG).GetComponent<GarageController2>().dialogTimeRemain.SetActive(true);
        }
        else
        {
            carMaterial = carColorEntity[colorNum].carMaterials;
            carColor = carColorEntity[colorNum].carColors;
            PaintCar();

            PlayerPrefs.SetInt(Constants.CAR_COLOR_PREF + carNum, colorNum);
        }
    }

    public void OpenedRewardColor()
    {
        // A stored 0 is read as unlocked on the next OnEnable; color_lock must be assigned.
        PlayerPrefs.SetInt(Constants.COLOR_STATE_PREF + carNum + "_" + colorNum, 0);
        carColorEntity[colorNum].color_lock.SetActive(false);
        carColorEntity[colorNum].colorState = ColorState.Opened;
    }

    public void OpenedTimeColor()
    {
        // The index comes from DailyBonus on this object, not from the last SetColor.
        colorNum = GetComponent<DailyBonus>().colorNum;
        PlayerPrefs.SetInt(Constants.COLOR_STATE_PREF + carNum + "_" + colorNum, 0);
        carColorEntity[colorNum].color_lock.SetActive(false);
        carColorEntity[colorNum].colorState = ColorState.Opened;
    }
}
