/*
 * Loads a scene after a delay, taking its name from PlayerPrefs when readLevelFromPrefs is set;
 * WaitAds can hold the load or force it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using RALNEDEX;

public class LevelLoader : MonoBehaviour
{
    public bool readLevelFromPrefs;
    public string levelName;
    public float delay;
    private float time;
    private float emergencyTime = 30f;

    void Start ()
    {
        Invoke("LoadLevel", delay);
    }

    void LoadLevel()
    {
        if (readLevelFromPrefs)
        {
            levelName = PlayerPrefs.GetString(Constants.SCENE_TO_LOAD_PREF);
        }
        SceneManager.LoadScene(levelName);
    }

    public void WaitAds(bool wait)
    {
        if (wait)
            CancelInvoke("LoadLevel");
        else
            LoadLevel();
    }

    void Update()
    {
        time += Time.deltaTime;
        // Counts from when Update begins, so after 30 seconds the load happens even while WaitAds
        // holds it.
        if (time > emergencyTime)
            LoadLevel();
    }
}
