// Stand-in for Realistic Car Controller (RCC_Settings): the shared settings asset. Not RCC's code.
using UnityEngine;

public class RCC_Settings : ScriptableObject
{
    public enum BehaviorType { Simulator, Racing, SemiArcade, Drift, Fun, Custom }
    public enum ControllerType { Keyboard, Mobile, XBox360, LogitechSteeringWheel, Custom }

    internal static RCC_Settings instance;

    // Created on first use and kept for the whole run.
    public static RCC_Settings Instance
    {
        get
        {
            if (instance == null)
                instance = CreateInstance<RCC_Settings>();
            return instance;
        }
    }

    public BehaviorType behaviorType = BehaviorType.Simulator;
    public ControllerType controllerType = ControllerType.Keyboard;
    public bool autoReverse = true;
    public bool useAccelerometerForSteering;
    public bool useSteeringWheelForSteering;
}
