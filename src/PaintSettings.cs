/*
 * Lists brush categories in an asset that Instance loads on first use from Resources at
 * Content/Paint. Each category stores its purchase and per-brush unlocks in PlayerPrefs. The keys
 * are made from the hash code of a formatted string, and IsBrushAvailable combines those flags
 * with the lockedFrom index.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PaintSettings : ScriptableObject {
    private const string FOLDER_NAME = "Content";
    private const string FILE_NAME = "Paint";
    private const string FOLDER_PATH = "Assets/Resources/" + FOLDER_NAME;

    private const string SETTINGS_FILE = FOLDER_NAME + "/" + FILE_NAME;
    private const string SETTINGS_PATH = FOLDER_PATH + "/" + FILE_NAME + ".asset";
    
    private static PaintSettings instance;
    public static PaintSettings Instance {
        get {
            if (instance == null) {
                instance = Resources.Load(SETTINGS_FILE) as PaintSettings;
            }
            return instance;
        }
    }

    public List<BrushCategory> categories = new List<BrushCategory>();

    [System.Serializable]
    public class BrushCategory {
        public string name; //displayed in ui
        public string id; //system identifier
        public string productId; //market product if any
        public Sprite icon;

        [Space]
        public int lockedFrom = -1; //if the category is not bought, brushes from this index on are locked
        public Texture2D[] brushes = new Texture2D[0];

        public bool IsAvailable() {
            // The key is the text of the hash code of "brush_" plus id, not the string itself; a
            // missing key reads as 0, meaning not bought.
            return PlayerPrefs.GetInt(string.Format("brush_{0}", this.id).GetHashCode().ToString(), 0) == 1;
        }

        public void MakeAvailable() {
            PlayerPrefs.SetInt(string.Format("brush_{0}", this.id).GetHashCode().ToString(), 1);
        }

        /// <summary>
        /// A brush is usable if the category is bought, the brush was unlocked, nothing is locked
        /// (-1), or its index is below lockedFrom. For example, with lockedFrom 3, brush 2 is free
        /// and brush 3 needs a purchase or an unlock.
        /// </summary>
        public bool IsBrushAvailable(int index) {
            return this.IsAvailable() || 
                (PlayerPrefs.GetInt(string.Format("brush_{0}_{1}", this.id, index).GetHashCode().ToString(), 0) == 1) ||
                (this.lockedFrom == -1) ||
                (index < this.lockedFrom);
        }

        public void UnlockBrush(int index) {
            PlayerPrefs.SetInt(string.Format("brush_{0}_{1}", this.id, index).GetHashCode().ToString(), 1);
        }
    }
}
