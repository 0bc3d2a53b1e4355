using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour
{
    public string levelName;
    public bool isLocked;
    public string openingLevelName;

    /// <summary>
    /// A locked level opens only when PlayerPrefs holds 1 under openingLevelName + "Complete".
    /// </summary>
    void Start()
    {       
        if (isLocked)
        {
            isLocked = PlayerPrefs.GetInt(openingLevelName + "Complete", 0) != 1;
        }

        // Only direct children named exactly "Lock" are toggled.
        foreach(Transform child in transform)
        {
            if(child.gameObject.name == "Lock")
            {
                child.gameObject.SetActive(isLocked);
            }
        }

        GetComponent<Button>().interactable = !isLocked;
    }

    public void OnBtnLevel()
    {
        // Needs an object tagged "MAIN" that handles OnBtnLevelPressed. It receives this button's
        // index among its siblings, which stand in the order of the controller's levels.
        GameObject.FindGameObjectWithTag(Constants.MAIN_TAG).SendMessage("OnBtnLevelPressed", transform.GetSiblingIndex());
    }
}
