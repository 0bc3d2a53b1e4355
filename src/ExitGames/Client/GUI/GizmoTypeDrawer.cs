/*
 * Draws one Unity gizmo shape at a point in a given color, with size used as the cube edge or the
 * sphere diameter: size 2 gives a 2×2×2 cube or a radius-1 sphere.
 */
using UnityEngine;

namespace ExitGames.Client.GUI
{
    public class GizmoTypeDrawer
    {
        public static void Draw(Vector3 center, GizmoType type, Color color, float size)
        {
        Gizmos.color = color;

        // Any value without a case draws nothing, though the color is still set.
        switch (type)
        {
            case GizmoType.Cube:
                Gizmos.DrawCube(center, Vector3.one * size);
                break;
            case GizmoType.Sphere:
                Gizmos.DrawSphere(center, size*0.5f);
                break;
            case GizmoType.WireCube:
                Gizmos.DrawWireCube(center, Vector3.one * size);
                break;
            case GizmoType.WireSphere:
                Gizmos.DrawWireSphere(center, size*0.5f);
                break;
        }
        }
    }
}
