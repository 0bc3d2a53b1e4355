/*
 * Extends DialogHolder with a hidden colour state and a text for remaining time.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeDialogHolder : DialogHolder
{
    [HideInInspector]
    public CarTuningController.ColorState colorState;
    public Text timeRemainingText;
}
