/*
 * Resets a player info panel to its empty state. Shows the placeholder instead of the main panel,
 * clears the icon and name, zeroes the counters and hides the ready marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoHolder : MonoBehaviour {
    public GameObject mainPanel;
    public GameObject placeholderObject;

    [Space]
    public Image CarIcon;
    public Text NameText;    
    public Image ratingStar;
    public Text levelText;
    public Text wins;
    public Text looses;
    public Text winLooseRate;

    public GameObject readyObject;

    public void Clear() {
        // Each reference is checked because any of them may be unassigned; the panels are swapped
        // only when both are set.
        if (placeholderObject && mainPanel) {
            placeholderObject.SetActive(true);
            mainPanel.SetActive(false);
        }

        if (CarIcon) {
            CarIcon.sprite = null;
        }

        if (NameText) {
            NameText.text = string.Empty;
        }

        if (levelText) {
            levelText.text = "0";
        }

        if (this.wins) {
            this.wins.text = "0";
        }

        if (this.looses) {
            this.looses.text = "0";
        }

        if (this.winLooseRate) {
            this.winLooseRate.text = "0.0";
        }

        if (readyObject) {
            readyObject.SetActive(false);
        }
    }
}
