/*
 * Recolours the scene when a UI button fires DoPaint: every active PaintRenderer gets the colour,
 * and every active CarTuningController gets the index.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PaintButton : MonoBehaviour
{
    public Color color;
    public int index;

    public void DoPaint()
    {
        var paints = FindObjectsOfType<PaintRenderer>();
        foreach (var paint in paints)
        {
            paint.SetColor(color);
        }

        // Car tuning receives the numeric index rather than the Color, so both fields must be set
        // to match.
        var carsTunings = FindObjectsOfType<CarTuningController>();
        foreach (var tuning in carsTunings)
        {
            tuning.SetCarColor(index);
        }
    }
}
