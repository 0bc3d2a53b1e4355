/*
 * Drives the camera and input scripts through simulated frames and checks what they do to
 * transforms, projection matrices and motor inputs. Each test feeds touches, mouse, axes or
 * buttons through Host, moves time on with Frames, then reads the component state. Touches stay in
 * force until Host.SetTouches is called again with none. The orbit and gauge tests run in loaded
 * scenes, while the rest build bare objects with Go and add the component under test.
 */
using RALNEDEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CameraInputTests : GameTest
{
    /// <summary>
    /// Builds a one-finger drag of dx pixels. The position is spread by 100 times dx, so Moved(1)
    /// and Moved(-1) sit 200 pixels apart and move away from each other, which the orbit reads as a
    /// pinch.
    /// </summary>
    static Touch Moved(float dx) => new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(dx, 0), position = new Vector2(100 * dx, 0) };

    [Fact]
    public void OrbitAutoRotatesPausesOnTouchAndClampsAngles()
    {
        Load("Garage");
        var orbit = Find<MouseOrbitImproved>();
        Frames(60);
        // After 60 frames the camera sits 1.5 units from the target, and auto-rotation has turned
        // its yaw into the 10 to 30 degree band.
        Assert.Equal(1.5f, Vector3.Distance(orbit.transform.position, orbit.target.position), 3);
        Assert.InRange(orbit.transform.eulerAngles.y, 10, 30);

        // A single moving touch pauses auto-rotation. The yaw read 120 frames after release is
        // unchanged 60 frames later, and only by 360 frames has it moved on by more than 5
        // degrees.
        Host.SetTouches(Moved(1));
        Frames(1);
        orbit.UpdateCameraPosition();
        Host.SetTouches();
        Frames(120);
        var held = orbit.transform.eulerAngles.y;
        Frames(60);
        Assert.Equal(held, orbit.transform.eulerAngles.y, 1);
        Frames(180);
        Assert.True(orbit.transform.eulerAngles.y > held + 5);

        orbit.autoRotate = false;
        orbit.transform.rotation = Quaternion.identity;
        // The vector's x is yaw and y is pitch, as the paint camera test also shows. A pitch of
        // 100 is clamped to the 80 checked at the end.
        orbit.SetAngle(new Vector2(-200, 100));
        // Two fingers spreading apart with pinchSpeed 10 push the distance all the way to
        // maxDistance.
        Host.SetTouches(Moved(1), Moved(-1));
        orbit.pinchSpeed = 10;
        Frames(1);
        orbit.UpdateCameraPosition();
        Host.SetTouches();
        Frames(400);
        Assert.Equal(orbit.maxDistance, orbit.distance);
        Assert.Equal(80, orbit.transform.eulerAngles.x, 0);
    }

    [Fact]
    public void GestureDetectorReportsMovesSwipesAndItsInstance()
    {
        var detector = Go("Gestures").AddComponent<GestureDetector>();
        Assert.Same(detector, GestureDetector.Instance);
        Vector2 moved = Vector2.zero, swiped = Vector2.zero;
        // Moves are reported while the button is held, as the change since the last frame: 25
        // minus 10 gives (15, 0).
        detector.onMove += v => moved = v;
        detector.onSwipe += v => swiped = v;
        Host.SetMouse(new Vector3(10, 10, 0), true);
        Frames(1);
        Host.SetMouse(new Vector3(25, 10, 0), true);
        Frames(1);
        Assert.Equal(new Vector2(15, 0), moved);
        // Releasing reports a swipe measured from the press point, not from the last frame: (40,
        // 30) minus (10, 10) is (30, 20).
        Host.SetMouse(new Vector3(40, 30, 0));
        Frames(1);
        Assert.Equal(new Vector2(30, 20), swiped);
        // Disabling clears Instance, so the singleton only points at an enabled detector.
        detector.enabled = false;
        Assert.Null(GestureDetector.Instance);
    }

    [Fact]
    public void InverterMirrorsTheProjectionEachRender()
    {
        var cam = Go("Mirror").AddComponent<Camera>();
        var baseX = cam.projectionMatrix[0, 0];
        cam.gameObject.AddComponent<CameraInverter>();
        Frames(1);
        // After two renders there is still one sign flip, so the mirror is rebuilt from the
        // unflipped matrix on each render rather than toggled. The -1 at [3, 2] shows the matrix
        // is still a perspective one, and culling inversion is not left on after rendering.
        cam.Render();
        cam.Render();
        Assert.Equal(-baseX, cam.projectionMatrix[0, 0], 4);
        Assert.Equal(-1, cam.projectionMatrix[3, 2]);
        Assert.False(GL.invertCulling);
    }

    [Fact]
    public void GaugesFollowThePlayerCar()
    {
        Load("City");
        Frames(2);
        var car = Find<GameController3>().GetPlayerCar();
        car.GetComponent<Rigidbody>().velocity = car.forward * 10;
        var speedo = Go("Speedo").AddComponent<SpriteRenderer>().gameObject.AddComponent<Speedometr>();
        var tacho = Go("Tacho").AddComponent<SpriteRenderer>().gameObject.AddComponent<Tachometr>();
        // Unity reports eulerAngles from 0 to 360, so the expected 315 is a needle turned to -45
        // degrees for -4000 RPM.
        tacho.CurrentRPM = -4000;
        Frames(3);
        // 10 m/s along the car's forward axis reads as 36 km/h, and the expected needle angle
        // follows from that reading.
        Assert.Equal(36, speedo.currentSpeed, 3);
        Assert.Equal(25.2f, speedo.transform.eulerAngles.z, 2);
        Assert.Equal(315, tacho.transform.eulerAngles.z, 2);

        var rcc = car.GetComponent<RCC_CarControllerV3>();
        var dash = car.gameObject.AddComponent<EVP.Dashboard>();
        dash.tahometer = new EVP.Dashboard.DeviceConfig { transform = Go("Tach").transform, uiPresentation = Go("TachText").AddComponent<Text>() };
        dash.speedometer = new EVP.Dashboard.DeviceConfig { transform = Go("Speed").transform, uiPresentation = Go("SpeedText").AddComponent<Text>() };
        // The barometer gets a config with no transform and no text, and the frame below still
        // runs.
        dash.barometer = new EVP.Dashboard.DeviceConfig();
        dash.speedMultiplier = 2;
        rcc.engineRPM = rcc.maxEngineRPM / 2;
        rcc.maxspeed = 72;
        // Going backwards at 10 m/s is 36 km/h, and speedMultiplier doubles it to 72, which equals
        // maxspeed. The speed needle then reaches 270, that is -90 degrees, the same as the rev
        // needle at half of maxEngineRPM. The text shows 72 with no sign.
        car.GetComponent<Rigidbody>().velocity = -car.forward * 10;
        Frames(1);
        Assert.Equal(270, dash.tahometer.transform.eulerAngles.z, 2);
        Assert.Equal(rcc.engineRPM + " rpm", dash.tahometer.uiPresentation.text);
        Assert.Equal(270, dash.speedometer.transform.eulerAngles.z, 2);
        Assert.Equal("72", dash.speedometer.uiPresentation.text);
    }

    [Fact]
    public void FpsInputFeedsTheMotorAndTextureScrolls()
    {
        var player = Go("Player").AddComponent<FPSInputController>();
        var motor = player.GetComponent<CharacterMotor>();
        Host.SetAxis("Horizontal", 1);
        Host.SetAxis("Vertical", 1);
        Host.SetButton("Jump", true);
        Frames(1);
        // Full input on both axes is normalised to length 1 and split equally between x and z.
        Assert.Equal(1, motor.inputMoveDirection.magnitude, 3);
        Assert.Equal(motor.inputMoveDirection.x, motor.inputMoveDirection.z, 4);
        Assert.True(motor.inputJump);
        // Half input on one axis gives 0.25, so the input length is squared before it reaches the
        // motor. Jump is still held, so it stays reported.
        Host.SetAxis("Horizontal", 0);
        Host.SetAxis("Vertical", 0.5f);
        Frames(1);
        Assert.Equal(new Vector3(0, 0, 0.25f), motor.inputMoveDirection);
        Assert.True(motor.inputJump);

        var road = Go("Road").AddComponent<MeshRenderer>();
        road.sharedMaterial = new Material(Shader.Find("Standard"));
        // The texture offset moves along v at minus scrollSpeed per second of game time, so after
        // 30 frames it equals -2 times Time.time.
        road.gameObject.AddComponent<MovingTexture>().scrollSpeed = 2;
        Frames(30);
        Assert.Equal(-2 * Time.time, road.material.GetTextureOffset("_MainTex").y, 3);
    }
}
