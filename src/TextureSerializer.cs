using System;
using UnityEngine;

/// <summary>
/// Textures as text: PNG bytes in base64. The base64 alphabet has neither '-' nor '_', the
/// separators of CarTuningController.DecalState.
/// </summary>
public static class TextureSerializer
{
    public static string Texture2DToBase64(Texture2D texture)
    {
        return Convert.ToBase64String(texture.EncodeToPNG());
    }

    /// <summary>
    /// LoadImage resizes the texture to the stored picture.
    /// </summary>
    public static Texture2D Base64ToTexture2D(string base64)
    {
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(Convert.FromBase64String(base64));
        return texture;
    }
}
