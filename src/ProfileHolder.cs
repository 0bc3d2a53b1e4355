/*
 * Keeps the assigned billboard canvas active exactly while this component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileHolder : MonoBehaviour {
    public Text nicknameText;
    public Image avatarImage;

    [Space]
    public BillboardObject billboardCanvas;

    void OnEnable() {
        if (billboardCanvas) {
            billboardCanvas.gameObject.SetActive(true);
        }
    }

    void OnDisable() {
        if (billboardCanvas) {
            billboardCanvas.gameObject.SetActive(false);
        }
    }
}
