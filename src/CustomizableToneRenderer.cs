/*
 * Marks a renderer slot whose material CarTuningController.SetTone tints.
 */
using UnityEngine;

public class CustomizableToneRenderer : RendererHolder
{
}
