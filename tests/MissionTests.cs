/*
 * Exercises three missions in the City scene: stopping an intruder, escorting a convoy, and a
 * siren pickup, plus the checkpoint race. Each mission is assembled from bare GameObjects and UI
 * Texts while inactive and then activated, so its start-up code sees every field. Time passes
 * through `Frames`: with one argument each frame is a short tick, and with a second argument that
 * argument is the seconds per frame. Mission state moves through the SendMessage hooks or public
 * methods (start, crash, out of convoy, return, success, inactive), and each test checks which UI
 * objects, car inputs and prefs those calls switch.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests : GameTest
{
    static GameController3 Game => Find<GameController3>();
    /// <summary>
    /// Hides the shared helper, adding a z coordinate so cars and triggers can be placed at known
    /// distances along the z axis.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(0, 0, z);
        return go;
    }
    static Text Txt(string name) => Go(name).AddComponent<Text>();
    static RCC_AICarController AiCar(string name, float z) => Go(name, null, z).AddComponent<RCC_AICarController>();

    // The City scene with the mission placed in it, so the game controller hands it the player.
    static StopIntruderMission Intruder()
    {
        StopIntruderMission m = null;
        Scenes.Register();
        // The mission is created inside a registered scene builder, so the game controller finds
        // it while loading and hands it the player. `m` is captured from inside the builder.
        Host.RegisterScene("IntruderCity", () =>
        {
            Scenes.City();
            var go = Go("IntruderMission");
            go.SetActive(false);
            m = go.AddComponent<StopIntruderMission>();
            m.intruder = AiCar("Intruder", 30);
            m.objctivesGUI = Go("Objectives"); m.finishGUI = Go("Finish");
            m.successGUI = Go("Success"); m.failureGUI = Go("Failure");
            m.finalTimeText = Txt("FinalTime"); m.timerText = Txt("Timer"); m.progressText = Txt("ProgressText");
            m.progressBar = Go("ProgressBar");
            m.progress = Txt("Progress").rectTransform;
            m.progress.offsetMax = new Vector2(100, 10);
            m.objectsToActivate = new[] { Go("Marker") };
            // 0.05 minutes gives a 3 s mission. The intruder waits 30 units down the z axis, and
            // one second of capture fills the bar.
            m.availableMinutes = 0.05f;
            m.captureTime = 1;
            go.SetActive(true);
        });
        Load("IntruderCity");
        Frames(2);
        return m;
    }

    [Fact]
    public void StoppingTheIntruderNearThePlayerCapturesItWithTheTimerHeld()
    {
        var m = Intruder();
        var marker = m.objectsToActivate[0];
        Assert.False(marker.activeSelf);
        m.SendMessage("StartMission");
        Assert.True(marker.activeSelf);
        Assert.True(Find<GuiController3>().sirenBtn.activeSelf);
        Frames(31);
        Assert.True(m.progressBar.activeSelf);
        // After about half a second of capture, the progress bar's right edge has gone from 100 to
        // 50, and the timer already shows the warning colour.
        Assert.Equal(50f, m.progress.offsetMax.x, 0);
        Assert.Equal(m.warningTimerColor, m.timerText.color);
        Frames(40);
        Assert.True(m.successGUI.activeSelf);
        Assert.False(m.failureGUI.activeSelf || m.objctivesGUI.activeSelf);
        // The final time reads the full 3 s, and the captured intruder has its AI disabled and its
        // brakes fully applied.
        Assert.Equal("3.0 seconds", m.finalTimeText.text);
        Assert.False(m.intruder.enabled);
        Assert.Equal(1f, m.intruder.GetComponent<RCC_CarControllerV3>().brakeInput);
    }

    [Fact]
    public void AMovingOrFarIntruderFailsOnTimeAndResetPutsItBack()
    {
        var m = Intruder();
        m.StartMission();
        Frames(30);
        // Giving the intruder speed and moving it 200 units away each break the capture, so the
        // bar hides and the timer runs out into failure.
        m.intruder.GetComponent<Rigidbody>().velocity = Vector3.forward;
        m.intruder.transform.position = new Vector3(0, 0, 200);
        Frames(1);
        Assert.False(m.capturing || m.progressBar.activeSelf);
        Frames(200);
        Assert.True(m.failureGUI.activeSelf);
        Assert.False(m.successGUI.activeSelf);

        m.SetMissionPaused(true);
        Assert.False(m.timerText.enabled);
        // Deactivating the mission hides its objects and returns the intruder to its starting
        // point at z 30 with its AI re-enabled.
        m.SetMissionActive(false);
        Assert.False(m.objectsToActivate[0].activeSelf);
        Assert.Equal(new Vector3(0, 0, 30), m.intruder.transform.position);
        Assert.True(m.intruder.enabled);
    }

    static TupleMissionController Escort()
    {
        Load(Scenes.CITY);
        var go = Go("Escort", new GameObject("Missions").AddComponent<CoroutineHost>().transform);
        go.SetActive(false);
        var t = go.AddComponent<TupleMissionController>();
        t.gameController = Game;
        t.distanceGUI = Go("DistanceGUI"); t.targetIndicator = Go("Target"); t.targetIndicatorGUI = Go("TargetGUI");
        t.distanceText = Txt("Distance"); t.outOfCortageText = Txt("OutOfConvoy"); t.failReasonText = Txt("FailReason");
        t.playerPosition = Go("PlayerPosition").transform;
        t.startTrigger = Go("StartTrigger");
        // The end trigger sits 1840 units from the player marker at the origin, so the first
        // distance text reads "1.8 km".
        t.endTrigger = Go("EndTrigger", null, 1840);
        t.missionUI = Go("MissionUI"); t.successUI = Go("SuccessUI"); t.failUI = Go("FailUI");
        t.cars = new[] { AiCar("Truck", 40).GetComponent<RCC_CarControllerV3>() };
        go.SetActive(true);
        Frames(2);
        return t;
    }

    [Fact]
    public void EscortStartsTheParkedConvoyAndFailsWhenThePlayerStaysAwayTooLong()
    {
        var t = Escort();
        var truck = t.cars[0];
        // A parked convoy car shows all indicators until the mission starts.
        Assert.Equal(RCC_CarControllerV3.IndicatorsOn.All, truck.indicatorsOn);
        truck.transform.position = Vector3.one;
        t.SendMessage("OnMissionStart");
        Assert.True(t.missionUI.activeSelf);
        Assert.False(t.startTrigger.activeSelf || truck.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(RCC_CarControllerV3.IndicatorsOn.Off, truck.indicatorsOn);
        // Starting the mission turns the indicators off, drops the kinematic hold and returns the
        // truck to its start at z 40, undoing the move to (1,1,1).
        Assert.Equal(new Vector3(0, 0, 40), truck.transform.position);
        Frames(1);
        Assert.Equal("1.8 km", t.distanceText.text);
        t.endTrigger.transform.position = new Vector3(0, 0, 432.7f);
        Frames(1);
        // Below a kilometre the distance is whole metres, rounded down: 432.7 shows as "432 m".
        Assert.Equal("432 m", t.distanceText.text);

        t.SendMessage("OnPlayerOutOfCortage");
        Assert.True(t.targetIndicator.activeSelf);
        Assert.False(t.distanceGUI.activeSelf);
        Frames(1, 0.5f);
        // The out-of-convoy countdown shows whole seconds left. It reads 14 after 0.5 s, and
        // failure arrives between 14.5 s and 16.5 s of total time away.
        Assert.Equal("00 : 14", t.outOfCortageText.text);
        Frames(14, 1f);
        Assert.False(t.failUI.activeSelf);
        Frames(2, 1f);
        // A timeout failure brings the start trigger back so the mission can be retried.
        Assert.True(t.failUI.activeSelf && t.startTrigger.activeSelf);
        Assert.Equal(t.failedByTimeText, t.failReasonText.text);
        Assert.False(t.missionUI.activeSelf);
    }

    [Fact]
    public void AConvoyCrashFailsOnlyARunningEscortAndBrakesThePlayer()
    {
        var t = Escort();
        // A crash report before the mission starts is ignored. Once running, it fails with the
        // crash text and brakes the player's car fully.
        t.SendMessage("OnCortageCarCrashed");
        Assert.False(t.failUI.activeSelf);
        t.OnMissionStart();
        t.SendMessage("OnCortageCarCrashed");
        Assert.True(t.failUI.activeSelf);
        Assert.Equal(t.failedByCrashText, t.failReasonText.text);
        Assert.Equal(1f, Game.carController.brakeInput);
    }

    [Fact]
    public void StoppingInTheEndTriggerWithTheConvoySucceedsAndFillsTheTank()
    {
        PlayerPrefs.SetFloat("gasoline", 30);
        var t = Escort();
        t.OnMissionStart();
        t.OnPlayerOutOfCortage();
        // Being inside the end trigger does nothing while the player is away from the convoy.
        // Success comes in the frame after the player returns.
        t.PlayerInEndTrigger = true;
        Frames(1);
        Assert.False(t.successUI.activeSelf);
        t.OnPlayerReturnToCortage();
        Frames(1);
        Assert.True(t.successUI.activeSelf);
        // Success refills the tank from 30 to 100 and stops the convoy car with full brakes.
        Assert.Equal(100f, PlayerPrefs.GetFloat("gasoline"));
        Assert.False(t.cars[0].canControl);
        Assert.Equal(1f, t.cars[0].brakeInput);
    }

    [Fact]
    public void AnInactiveEscortComesBackParkedAfterTheResetTime()
    {
        var t = Escort();
        var truck = t.cars[0];
        t.OnMissionStart();
        truck.transform.position = new Vector3(5, 0, 500);
        truck.GetComponent<RCC_AICarController>().currentWaypoint = 4;
        t.OnMissionSuccess();
        t.OnMakeMissionInactive();
        Assert.False(t.gameObject.activeSelf || t.successUI.activeSelf);
        // After becoming inactive, the mission stays hidden for at least 119 s and is back by 121
        // s, with the truck parked kinematic at z 40 and its waypoint index reset to 0.
        Frames(119, 1f);
        Assert.False(t.gameObject.activeSelf);
        Frames(2, 1f);
        Assert.True(t.gameObject.activeSelf && truck.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(new Vector3(0, 0, 40), truck.transform.position);
        Assert.Equal(0, truck.GetComponent<RCC_AICarController>().currentWaypoint);
    }

    [Fact]
    public void ASirenSphereTouchedByACarOnItsLayersGivesTheSirenForItsTime()
    {
        Load(Scenes.CITY);
        var places = Go("SirenPlaces");
        Go("Place", places.transform, 70);
        // SirenSpherePlace moves the sphere onto one of its child places, and the only one here is
        // at z 70.
        places.AddComponent<SirenSpherePlace>();
        var sphere = Go("SirenSphere").AddComponent<SirenSphere>();
        sphere.collisionMask = 1 << 8;
        sphere.availableMinutes = 0.05f;
        Frames(2);
        Assert.Equal(new Vector3(0, 0, 70), sphere.transform.position);
        var car = Game.carController.gameObject;
        // The player's car is outside the mask at first, so the sphere stays. Once the car is on
        // layer 8, touching it hides the sphere and gives the siren button for 0.05 minutes, which
        // is 3 s.
        sphere.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
        Assert.True(sphere.gameObject.activeSelf);
        car.layer = 8;
        sphere.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
        Assert.False(sphere.gameObject.activeSelf);
        var gui = Find<GuiController3>();
        Assert.True(gui.sirenBtn.activeSelf);
        Frames(4, 1f);
        Assert.False(gui.sirenBtn.activeSelf);
    }

    [Fact]
    public void CheckpointsOfTheChosenLevelReportProgressAndTheFinishToTheMainObject()
    {
        Load(Scenes.CITY);
        var race = Go("Race").AddComponent<CpController>();
        var levels = race.levels = new[] { Go("Level0"), Go("Level1") };
        var cps = new Transform[3];
        for (int i = 0; i < 3; i++)
            cps[i] = Go("Cp" + i, race.transform).AddComponent<Checkpoint>().transform;
        Go("Checkpoints", levels[1].transform).AddComponent<Checkpoints>().checkpoints = cps;
        // Choosing level 1 activates only that level and hides every checkpoint. The level's
        // Checkpoints component later shows just the first one.
        race.SendMessage("SetLevel", 1);
        Assert.False(levels[0].activeSelf || cps[0].gameObject.activeSelf);
        Assert.True(levels[1].activeSelf);
        Frames(2);
        Assert.True(cps[0].gameObject.activeSelf);
        Assert.False(cps[1].gameObject.activeSelf);

        var car = Game.carController.GetComponent<Collider>();
        // Colliders that are not the player's car do not count.
        cps[0].SendMessage("OnTriggerEnter", new GameObject("Other").AddComponent<BoxCollider>());
        Assert.True(cps[0].gameObject.activeSelf);
        cps[0].SendMessage("OnTriggerEnter", car);
        Assert.False(cps[0].gameObject.activeSelf);
        Assert.True(cps[1].gameObject.activeSelf);
        // Each pass hides the current checkpoint, shows the next and pops up its 1-based number.
        // The last one stores the scene's "Complete" flag as 1.
        Assert.Equal("Checkpoint 1", Named("Popup").GetComponentInChildren<Text>().text);
        cps[1].SendMessage("OnTriggerEnter", car);
        Assert.Equal("Checkpoint 2", Named("Popup").GetComponentInChildren<Text>().text);
        Assert.Equal(0, PlayerPrefs.GetInt(Scenes.CITY + "Complete"));
        cps[2].SendMessage("OnTriggerEnter", car);
        Assert.Equal(1, PlayerPrefs.GetInt(Scenes.CITY + "Complete"));
    }
}
