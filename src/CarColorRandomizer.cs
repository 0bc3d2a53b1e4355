/*
 * On enable, each CarColorChanger under this object gets its own random pick from randomColors; an
 * empty array skips this.
 */
using UnityEngine;

public class CarColorRandomizer : MonoBehaviour {
    public Color[] randomColors = new Color[] { };

    void OnEnable() {
        if (randomColors.Length > 0)
            foreach (CarColorChanger c in GetComponentsInChildren<CarColorChanger>())
                c.SetColor(randomColors[Random.Range(0, randomColors.Length)]);
    }
}
