/*
 * Base for missions. StartMission clears the finished flag, activates the mission and calls
 * OnMissionStart. After that, Update calls OnMissionUpdate each frame until a subclass calls
 * OnMissionEnd. Deactivating a mission resets it, and each change of the active flag toggles the
 * two object lists in opposite ways.
 */
using UnityEngine;

public abstract class Mission : MonoBehaviour
{
    public string missionName = "Mission";

    [Space]
    public GameObject[] objectsToActivate = new GameObject[0];
    public GameObject[] objectToDisable = new GameObject[0];

    public bool IsActive { get { return m_active; } }

    private bool m_active;

    protected bool isFinished;
    protected Transform playerTransform;

    public void StartMission()
    {
        // set mission to active.
        // call onstart function
        isFinished = false;

        SetMissionActive(true);
        OnMissionStart();
    }

	public void ResetMission()
    {
        // call on reset function
        OnMissionReset();
    }

	public void RestartMission()
	{
        ResetMission();
        StartMission();
    }

    public virtual void SetMissionActive(bool value)
	{
        m_active = value;

		UpdateObjects();

		// Every deactivation runs ResetMission, so the reset hook always follows a switch-off.
		if (!value)
			ResetMission();
    }

    public virtual void SetPlayer(Transform t)
    {
        playerTransform = t;
    }

    protected virtual void Awake()
    {
		// Applies the inactive state at load: objectsToActivate off and objectToDisable on; a null
		// entry in either array throws.
		UpdateObjects();
    }

    protected virtual void Update()
    {
        if(IsActive && !isFinished)
        {
            OnMissionUpdate();
        }
    }
    #region Events

    protected virtual void OnMissionUpdate() { }
    protected virtual void OnMissionReset() {}
    protected virtual void OnMissionStart() {}
    
    protected virtual void OnMissionEnd(MissionResult result)
    {
        // Stops further OnMissionUpdate calls but leaves IsActive true.
        isFinished = true;
    }

    protected virtual void OnMissionPauseStateChanged(bool isPaused) { }

    #endregion

    public enum MissionResult
    {
        SUCCES = 0,
        FAILURE = 1,
    }

    #region UtilFunctions

    public void SetMissionPaused(bool isPaused)
    {
        OnMissionPauseStateChanged(isPaused);
    }

	protected virtual void UpdateObjects()
	{
        foreach (var o in objectsToActivate)
            o.SetActive(m_active);

        foreach (var o in objectToDisable)
            o.SetActive(!m_active);
	}


    #endregion
}
