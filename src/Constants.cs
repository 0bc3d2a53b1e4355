/*
 * Collects the scene names, preference key names and object tags shared across the game.
 * Checkpoint compares PLAYER_TAG, and Checkpoints looks up its main object by MAIN_TAG.
 */
using UnityEngine;

public static class Constants {
	public static string INIT_SCENE = "Init";
    public static string MENU_SCENE = "Menu";
    public static string LOAD_SCENE = "Preview";

    public static string SCENE_TO_LOAD_PREF= "Level";
    public static string VERSION_CODE_PREF = "VersionCode";
    public static string CAR_COLOR_PREF = "CarColor";
    /// <summary>
    /// This value ends in an underscore, which suggests it is joined to a further part when used.
    /// </summary>
    public static string COLOR_STATE_PREF = "ColorState_";
    public static string CAR_DAMAGE_PREF = "CarDamage";
    public static string TRANSMISSION_PREF = "Transmission";
    public static string CONTROL_TYPE_PREF = "ControlType";
    /// <summary>
    /// SHADOWS_PREF and HANDS_PREF are compile-time constants. The static fields around them can be
    /// reassigned at runtime, which would change every later lookup that uses them.
    /// </summary>
    public const string SHADOWS_PREF = "Shadows";
    public const string HANDS_PREF = "HandsVisible";
    public static string PLAYER_TAG = "Player";  
    public static string PLAYER_CAR_TAG = "Car";
    public static string MAIN_TAG = "MAIN";
    public static float FREEZE_TIME = 0.000000001f;
}
