/*
 * Runs multiplayer free ride against the test Photon host: entering a nickname joins or creates a
 * matching room, spawns the player's car and switches canvases, and losing the connection or
 * leaving by menu ends in another scene. Room choice depends on the host's room properties, open
 * flag and player limit. Player data goes into Photon custom properties through
 * PhotonPlayerHolder, which splits long tuning strings into parts. Remote cars are instantiated as
 * owned by another host player, and `PhotonHost.Stream` copies one view's serialized state into
 * another, so tests can check what a non-owned car takes from its owner.
 */
using System.Linq;
using RALNEDEX;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class MultiplayerTests : GameTest
{
    static GameController3 City()
    {
        Scenes.Register();
        // The game type is stored before the City scene loads so the game controller starts in
        // multiplayer free ride.
        SceneTransaction.Instance.Put("game_type", GameType.MULTIPLAYER_FREE_RIDE);
        Load("City");
        Frames(3);
        return Find<GameController3>();
    }

    static GameController3 Joined(string nickname = "Ann")
    {
        var game = City();
        game.nicknameField.text = nickname;
        Click("NicknameOk");
        Frames(5);
        return game;
    }

    static NetworkCar[] Cars() => Object.FindObjectsOfType<NetworkCar>();

    [Fact]
    public void NicknameJoinsTheFreeRideRoomAndSpawnsOnAFreePoint()
    {
        var game = City();
        Assert.True(PhotonNetwork.connected);
        Assert.True(game.nicknameUI.activeInHierarchy);
        Assert.False(game.preloader.activeSelf);
        PlayerInfo.CurrentCar = "car_timed";
        var sp0 = game.multiplayerSpawnPoints.GetChild(0).gameObject;
        // A foreign collider staying in the first spawn point marks it taken, so the car spawns at
        // the next free point, (10, 0, 20).
        sp0.SendMessage("OnTriggerStay", new GameObject("Other").AddComponent<BoxCollider>());
        game.nicknameField.text = "Ann";
        Click("NicknameOk");
        Frames(5);
        Assert.True(PhotonNetwork.inRoom);
        var room = PhotonMatchmaker.Room;
        Assert.Equal(RoomType.FREE_RIDE, room.Type);
        Assert.Equal("City", room.Map);
        Assert.Equal(5, room.PhotonRoom.maxPlayers);
        Assert.Equal("Ann", PhotonMatchmaker.Player.Nickname);
        Assert.Equal("car_timed", PhotonMatchmaker.Player.Car);
        Assert.False(game.multiplayerCanvas.activeSelf);
        Assert.True(game.commonCanvas.activeSelf);
        var car = Assert.Single(Cars());
        Assert.StartsWith("Pickup", car.name);
        Assert.Equal(new Vector3(10, 0, 20), car.transform.position);
        Assert.Equal("Ann", car.GetComponent<ProfileHolder>().nicknameText.text);
        // The player's own car shows its nickname but keeps ProfileHolder disabled. Only other
        // players' cars enable it.
        Assert.False(car.GetComponent<ProfileHolder>().enabled);
    }

    [Fact]
    public void JoinPicksAnOpenMatchingRoomThatIsNotFull()
    {
        var props = PhotonMatchmaker.GenerateRoomProperties(RoomType.FREE_RIDE, "City");
        // Each of the first three rooms rules itself out: "full" has a one-player limit and one
        // player, "other" has a different map, and "closed" is not open. Only "free" is left.
        PhotonHost.AddPlayer("Full", null, PhotonHost.AddRoom("full", props, 1));
        PhotonHost.AddRoom("other", PhotonMatchmaker.GenerateRoomProperties(RoomType.FREE_RIDE, "Desert"), 5);
        PhotonHost.AddRoom("closed", props, 5).open = false;
        PhotonHost.AddRoom("free", props, 5);
        Joined();
        Assert.Equal("free", PhotonNetwork.room.name);
        Assert.Single(Cars());
        Assert.False(PhotonMatchmaker.Room.Full);
        for (int i = 0; i < 4; i++)
            PhotonHost.AddPlayer("P" + i, null);
        // Ann plus four more players fills the five-player room.
        Assert.True(PhotonMatchmaker.Room.Full);
    }

    [Fact]
    public void SwitchingRoomShowsThePreloaderThenRejoinsWithOneCar()
    {
        var game = Joined();
        var first = PhotonNetwork.room;
        PhotonHost.AddPlayer("Bob", null, first);
        game.OnNicknameEntered();
        Assert.True(game.multiplayerCanvas.activeSelf);
        Assert.True(game.preloader.activeSelf);
        Assert.False(game.commonCanvas.activeSelf);
        Frames(6);
        Assert.True(PhotonNetwork.inRoom);
        Assert.Contains("Left room", Log);
        // Re-entering a nickname leaves the room and rejoins; Bob's stay plus Ann's return gives
        // two players. The old car is removed, so only one remains.
        Assert.Equal(2, first.playerCount);
        Assert.Single(Cars());
        Assert.False(game.multiplayerCanvas.activeSelf);
    }

    [Fact]
    public void FailedCreateBringsBackTheNicknamePrompt()
    {
        var game = City();
        game.nicknameUI.SetActive(false);
        game.preloader.SetActive(true);
        game.gameObject.SendMessage("OnPhotonCreateRoomFailed", new object[] { (short)32766, "exists" });
        Assert.True(game.nicknameUI.activeSelf);
        Assert.False(game.preloader.activeSelf);
    }

    [Fact]
    public void LosingTheConnectionGoesBackToTheGarage()
    {
        Joined();
        PhotonNetwork.Disconnect();
        Frames(3);
        // A disconnect stores the Garage as the scene to load, and once it has loaded no network
        // cars are left.
        Assert.Equal("Garage", PlayerPrefs.GetString(Constants.SCENE_TO_LOAD_PREF));
        Frames(90);
        Assert.Equal("Garage", SceneManager.GetActiveScene().name);
        Assert.Empty(Cars());
    }

    [Fact]
    public void ToMenuFromThePauseMenuDisconnectsAndEndsInTheMenu()
    {
        Joined();
        Click("Pause");
        Click("ToMenu");
        Frames(120);
        Assert.Equal("Menu", Scene);
        Assert.False(PhotonNetwork.connected);
    }

    [Fact]
    public void PlayerPropertiesKeepTheTuningStateInPartsAndUnchangedValues()
    {
        var me = PhotonNetwork.player;
        var holder = PhotonPlayerHolder.With(me);
        holder.Nickname = "Ann";
        holder.Car = "car_free";
        holder.CarColor = 2;
        holder.CarNumber = "AB12";
        holder.TuningState = new string('a', 600);
        holder.Save();
        // A 600-character tuning state is split into 255-character parts: 255, 255 and a remaining
        // 90. Reading it back joins them in order.
        Assert.Equal(new[] { 255, 255, 90 }, Enumerable.Range(0, 3).Select(i => ((string)me.customProperties["tuning_state_part" + i]).Length));
        Assert.Equal(new string('a', 600), PhotonPlayerHolder.With(me).TuningState);
        var again = PhotonPlayerHolder.With(me);
        // Saving only the new tuning state leaves the other stored properties as they were.
        again.TuningState = "short";
        again.Save();
        Assert.Equal("short", PhotonPlayerHolder.With(me).TuningState);
        Assert.Equal("Ann", PhotonPlayerHolder.With(me).Nickname);
        Assert.Equal("car_free", PhotonPlayerHolder.With(me).Car);
        Assert.Equal(2, PhotonPlayerHolder.With(me).CarColor);
        Assert.Equal("AB12", PhotonPlayerHolder.With(me).CarNumber);
    }

    static GameObject RemoteCar(out PhotonPlayer bob)
    {
        // Only part 0 of the tuning state is given, which is enough for this short string.
        var tuningState = "1|BOB42|2|0.5|[False-]";
        var props = new Hashtable { { "nickname", "Bob" }, { "player_car", "car_donate" }, { "tuning_state_part0", tuningState } };
        bob = PhotonHost.AddPlayer("Bob", props);
        return PhotonHost.InstantiateAs(bob, "Cars/Police", new Vector3(100, 0, 0), Quaternion.identity);
    }

    [Fact]
    public void AnotherPlayersCarGetsItsLayerMaterialsTuningAndNickname()
    {
        var game = Joined();
        var prefab = Resources.Load<GameObject>("Cars/Police");
        var opponent = new Material(Shader.Find("Standard")) { name = "Opponent" };
        var spawn = prefab.GetComponent<MultiplayerSpawnController>();
        // The prefab is edited before the remote copy is created, so the spawned copy carries
        // these opponent settings.
        spawn.renderersToChangeMaterial = new[] { new MultiplayerSpawnController.OpponentMaterial { renderer = prefab.transform.Find("Body").GetComponent<Renderer>(), material = opponent } };
        spawn.objectsToDisable = new[] { prefab.transform.Find("Siren").gameObject };
        prefab.GetComponent<NetworkCar>().componentsToDisable = new MonoBehaviour[] { prefab.GetComponent<Gasoline>() };
        var car = RemoteCar(out _);
        Frames(2);
        Assert.Equal(9, car.layer);
        Assert.Equal("Opponent", car.transform.Find("Body").GetComponent<Renderer>().sharedMaterial.name.Replace(" (Instance)", ""));
        Assert.False(car.transform.Find("Siren").gameObject.activeSelf);
        Assert.False(car.GetComponent<Gasoline>().enabled);
        var tuning = car.GetComponent<CarTuningController>();
        Assert.False(tuning.saveInPrefs);
        Assert.Equal(1, tuning.ColorIndex);
        Assert.Equal("BOB42", tuning.Number);
        Assert.False(PlayerPrefs.HasKey(CarTuningController.TuningPrefsTagOf("car_donate")));
        var profile = car.GetComponent<ProfileHolder>();
        Assert.True(profile.enabled);
        Assert.Equal("Bob", profile.nicknameText.text);
        Assert.Same(game.cameraController.transform, profile.billboardCanvas.lookTransform);
        // The local car keeps layer 0 and its Gasoline. Only the remote copy is moved to layer 9
        // and has components disabled.
        Assert.Equal(0, game.carController.gameObject.layer);
        Assert.True(game.carController.GetComponent<Gasoline>().enabled);
    }

    [Fact]
    public void RemoteCarTakesTheOwnersInputsAndSnapsOrEasesToItsPosition()
    {
        var game = Joined();
        var owner = game.carController;
        var car = RemoteCar(out _);
        owner.steerInput = 0.3f; owner.gasInput = 0.8f; owner.brakeInput = 0.1f; owner.handbrakeInput = 1f;
        owner.transform.rotation = Quaternion.Euler(0, 90, 0);
        // Streaming copies the owner's four inputs into the remote copy as they are.
        PhotonHost.Stream(owner.GetComponent<PhotonView>(), car.GetComponent<PhotonView>());
        var copy = car.GetComponent<RCC_CarControllerV3>();
        Assert.Equal(new[] { 0.3f, 0.8f, 0.1f, 1f }, new[] { copy.steerInput, copy.gasInput, copy.brakeInput, copy.handbrakeInput });
        Frames(1);
        // The copy starts far from the owner and snaps onto its position in one frame. After a
        // small 2-unit offset it only eases back, closing part of the gap per frame; its rotation
        // likewise stays short of the owner's 90°.
        Assert.Equal(owner.transform.position, car.transform.position);
        car.transform.position += new Vector3(2, 0, 0);
        Frames(1);
        var x = car.transform.position.x - owner.transform.position.x;
        Assert.InRange(x, 1.5f, 1.99f);
        Assert.InRange(car.transform.eulerAngles.y, 1f, 89f);
    }

    [Fact]
    public void TransformAndSunCopiesFollowTheOwnersStream()
    {
        Host.Prefab("Net/Transform", () => new GameObject("T").AddComponent<NetworkTransform>().gameObject);
        Host.Prefab("Net/Sun", () => new GameObject("S").AddComponent<NetworkSun>().gameObject);
        // The copies belong to Bob in a room made only to hold him.
        var bob = PhotonHost.AddPlayer("Bob", null, PhotonHost.AddRoom("r", null, 0));
        foreach (var name in new[] { "Net/Transform", "Net/Sun" })
        {
            var mine = PhotonHost.InstantiateAs(PhotonNetwork.player, name, new Vector3(1, 2, 3), Quaternion.Euler(30, 45, 0));
            var copy = PhotonHost.InstantiateAs(bob, name, Vector3.zero, Quaternion.identity);
            PhotonHost.Stream(mine.GetComponent<PhotonView>(), copy.GetComponent<PhotonView>());
            Assert.True((mine.transform.forward - copy.transform.forward).magnitude + (mine.transform.up - copy.transform.up).magnitude < 1e-3f);
            // Both components copy the owner's rotation. Only NetworkTransform copies position, so
            // the sun copy stays at the origin.
            Assert.Equal(name == "Net/Sun" ? Vector3.zero : mine.transform.position, copy.transform.position);
        }
    }
}
