/*
 * Forwards text, text color, sprite and background color to an optional UI Text and Image; each
 * setter does nothing when its target is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarNumber : MonoBehaviour {
    public Text
        numberText;
    public Image
        numberBackground;

    public void SetText(string text) {
        if (numberText)
            numberText.text = text;
    }

    public void SetTextColor(Color color) {
        if (numberText)
            numberText.color = color;
    }

    public void SetBackground(Sprite sprite) {
        if (numberBackground)
            numberBackground.sprite = sprite;
    }

    public void SetBackgroundColor(Color color) {
        if (numberBackground)
            numberBackground.color = color;
    }
}
