using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Small helpers shared by the scripts: layer masks, the MD5 that guards the coins, sprites from
/// textures.
/// </summary>
public static class Utilities
{
    /// <summary>
    /// The PlayerPrefs key under which PlayerMoney keeps the MD5 of the coin count.
    /// </summary>
    public const string moneyVerifyField = "money_hash";

    /// <summary>
    /// Same test as BlinkerEnabler: OR-ing the layer's bit into the mask leaves it unchanged only
    /// when the bit is already set.
    /// </summary>
    public static bool IsMaskContainsLayer(LayerMask mask, int layer)
    {
        return (int)mask == ((int)mask | (1 << layer));
    }

    /// <summary>
    /// MD5 of the UTF-8 bytes as lowercase hex, e.g. "0" gives "cfcd208495d565ef66e7dff9f98764da".
    /// </summary>
    public static string Md5Sum(string text)
    {
        using (MD5 md5 = MD5.Create())
        {
            StringBuilder result = new StringBuilder();
            foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                result.Append(b.ToString("x2"));
            return result.ToString();
        }
    }

    /// <summary>
    /// A sprite covering the whole texture, pivot in the centre.
    /// </summary>
    public static Sprite textureToSprite(Texture2D texture)
    {
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }
}
