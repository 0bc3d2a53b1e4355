/*
 * Holds the multiplayer settings (version string and room player cap) in an asset that Instance
 * loads from Resources at Content/Multiplayer on first use and then caches in a static field.
 */
using UnityEngine;

[System.Serializable]
public class MultiplayerSettings : ScriptableObject {
    private const string FOLDER_NAME = "Content";
    private const string FILE_NAME = "Multiplayer";
    private const string FOLDER_PATH = "Assets/Resources/" + FOLDER_NAME;

    private const string SETTINGS_FILE = FOLDER_NAME + "/" + FILE_NAME;
    private const string SETTINGS_PATH = FOLDER_PATH + "/" + FILE_NAME + ".asset";
    
    private static MultiplayerSettings instance;
    public static MultiplayerSettings Instance {
        get {
            // The load runs again on each access while the cache is null, and the `as` cast yields
            // null when the asset is absent or of another type.
            if (instance == null) {
                instance = Resources.Load(SETTINGS_FILE) as MultiplayerSettings;
            }
            return instance;
        }
    }

    public string version = "1.0";
    public byte maxPlayersInRoom = 5;
}
