/*
 * Gives a renderer slot its own marker type; it adds nothing to RendererHolder.
 */
using UnityEngine;

public class CustomizableWheelRenderer : RendererHolder
{
}
