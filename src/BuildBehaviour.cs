/*
 * Copies the build name, version string and numeric code set in the inspector into the static
 * Build properties at Awake, so other code can read them without a reference.
 */
using UnityEngine;

public class BuildBehaviour : MonoBehaviour
{
	public string bundleName = "com.example.game";
	public string buildVersion = "1.0";
    public int code = 1;

    void Awake()
    {
        Build.BundleName = bundleName;
		Build.Version = buildVersion;
        Build.Code = code;

		print(Build.Version);
	}
}


public abstract class Build
{
	/// <summary>
	/// The setters are internal, so only code in the same assembly can change these values.
	/// </summary>
	public static string BundleName { get; internal set; }

	public static string Version { get; internal set; }

	public static int Code { get; internal set; }
}
