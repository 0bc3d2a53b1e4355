// Stand-in for Realistic Car Controller (RCC_CarControllerV3): keeps the values scripts read and write; no car physics. Not RCC's code.
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class RCC_CarControllerV3 : MonoBehaviour
{
    public enum IndicatorsOn { Off, Right, Left, All }

    public bool canControl = true;
    public bool engineRunning = true;
    public bool useDamage = true;
    public float maxspeed = 220f;
    public float engineRPM;
    public float maxEngineRPM = 7000f;
    public int currentGear;
    public int direction = 1;

    public float gasInput;
    public float brakeInput;
    public float steerInput;
    public float handbrakeInput;

    public IndicatorsOn indicatorsOn = IndicatorsOn.Off;
    public bool lowBeamHeadLightsOn;
    public bool highBeamHeadLightsOn;

    // The meshes DamageParts hands over, and the set applied by the last SetDeformation.
    public MeshFilter[] deformableMeshFilters = new MeshFilter[0];
    MeshFilter[] pendingMeshes = new MeshFilter[0];
    int pendingCount;

    Rigidbody rigid;

    // Gear handling follows the settings' automatic reverse.
    public bool autoReverse
    {
        get { return RCC_Settings.Instance.autoReverse; }
    }

    // km/h from the rigidbody's velocity.
    public float speed
    {
        get
        {
            if (rigid == null)
                rigid = GetComponent<Rigidbody>();
            return rigid != null ? rigid.velocity.magnitude * 3.6f : 0f;
        }
    }

    // -1 selects reverse (gear 0 driving backwards); any other gear drives forwards.
    public IEnumerator ChangingGear(int gear)
    {
        direction = gear == -1 ? -1 : 1;
        currentGear = Mathf.Max(gear, 0);
        yield break;
    }

    public void KillEngine()
    {
        engineRunning = false;
    }

    public void StartEngine()
    {
        engineRunning = true;
    }

    void SetDeformMeshesLength(int length)
    {
        pendingMeshes = new MeshFilter[length];
        pendingCount = 0;
    }

    void SetDeformMeshes(MeshFilter mesh)
    {
        if (pendingCount < pendingMeshes.Length)
            pendingMeshes[pendingCount++] = mesh;
    }

    void ResetDeformMeshes()
    {
        pendingMeshes = new MeshFilter[0];
        pendingCount = 0;
    }

    void SetDeformation()
    {
        deformableMeshFilters = (MeshFilter[])pendingMeshes.Clone();
    }
}
