// Stand-in for Realistic Car Controller (RCC_Camera): the followed car and the camera mode. Not RCC's code.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public enum CameraMode { TPS, FPS, WHEEL, FIXED, CINEMATIC, TOP }

    public Transform playerCar;
    public CameraMode cameraMode = CameraMode.TPS;

    // Steps to the next mode, after the last back to the first.
    public void ChangeCamera()
    {
        cameraMode = (CameraMode)(((int)cameraMode + 1) % System.Enum.GetValues(typeof(CameraMode)).Length);
    }
}
