/*
 * Controls a Blinker whose object is hidden on enable and can be placed, not yet blinking, at a
 * random spawn point. Active reports whether it is both shown and blinking.
 */
using UnityEngine;

public class Siren : MonoBehaviour 
{
    public Blinker siren;

    [Space]
    public Transform[] spawnPositons = new Transform[0];

    public bool Active
    {
        get
        {
            return ( siren && siren.enabled && siren.gameObject.activeSelf );
        }
    }

    void OnEnable()
    {   
        Detach();
        SetSirenActive(false);
    }

    public void Spawn()
    {
        // With no spawn points Spawn does nothing; the integer Random.Range excludes its upper
        // bound, so every index it picks is valid.
        if (spawnPositons.Length > 0)
        {
            siren.gameObject.SetActive(true);
            siren.enabled = false;
            siren.gameObject.transform.position = spawnPositons[Random.Range(0, spawnPositons.Length)].position;
        }
    }

    public void Detach()
    {
        siren.gameObject.SetActive(false);
    }

    public void SetSirenActive( bool active )
    {
        siren.enabled = active;
    }
}
