/*
 * Drives the car-appearance components (paint buttons, painters, colour randomizers, blinkers,
 * indicator triggers, lamp timers, siren, horn and number plates) through small hand-built object
 * trees or the Garage scene, then checks which material, light, audio or tuning value each call
 * changed. Paint tests compare a renderer's shared material with its instance material, because
 * reading `Renderer.material` makes a per-renderer copy; that is how they tell whether a component
 * painted a copy or the asset. Components whose setup runs on activation get their fields filled
 * while the object is inactive and are switched on afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LooksTests : GameTest
{
    /// <summary>
    /// Builds a MeshRenderer with a fresh material named after the object, so a test can check the
    /// name to see which material ended up on the renderer.
    /// </summary>
    static MeshRenderer Renderer(string name, string shader, Transform parent = null)
    {
        var r = Go(name, parent).AddComponent<MeshRenderer>();
        r.sharedMaterial = new Material(Shader.Find(shader)) { name = name };
        return r;
    }

    [Fact]
    public void PaintButtonPaintsRenderersAndTheGarageCar()
    {
        Load("Garage");
        var tuning = Find<CarTuningController>();
        // The paint target is a plain Standard renderer, so the `_MaskColor` check below shows
        // PaintButton writes that property whatever the shader.
        var paint = Renderer("Paint", "Standard").gameObject.AddComponent<PaintRenderer>();
        var shared = paint.GetComponent<Renderer>().sharedMaterial;
        var button = Go("PaintBtn").AddComponent<PaintButton>();
        button.color = Color.red;
        button.index = 1;
        button.DoPaint();
        Assert.Equal(Color.red, paint.GetComponent<Renderer>().material.GetColor("_MaskColor"));
        // The shared material stays unset, so DoPaint painted the renderer's own copy and left the
        // asset alone.
        Assert.Equal(default(Color), shared.GetColor("_MaskColor"));
        Assert.Equal(1, tuning.ColorIndex);
        // The garage car ends up black even though the button is red. The car's colour comes from
        // the tuning side for index 1, not from `button.color`.
        Assert.Equal(Color.black, tuning.GetComponent<CarPainter>().renderers[0].material.color);
    }

    [Fact]
    public void CarPainterPicksColourPropertiesByShaderAndClonesOnRequest()
    {
        var masked = Renderer("Masked", "ColorMask/Standard");
        var plain = Renderer("Plain", "Standard");
        var og = Renderer("Og", "OG/MaskedStandart(Specular setup)");
        var painter = Go("Painter").AddComponent<CarPainter>();
        painter.renderers = new Renderer[] { masked, plain, og };
        var maskedShared = masked.sharedMaterial;
        // With `useClone` set, every renderer is painted on its own material copy. The untouched
        // `maskedShared` below shows the source asset keeps its value.
        painter.useClone = true;
        painter.SetColor(Color.red);
        Assert.Equal(Color.red, masked.material.GetColor("_GreenColor"));
        Assert.Equal(default(Color), maskedShared.GetColor("_GreenColor"));
        Assert.Equal(Color.red, plain.material.color);
        Assert.Equal(Color.red, og.material.GetColor("_MaskColor"));

        var fresh = Renderer("Fresh", "ColorMask/Standard");
        var freshShared = fresh.sharedMaterial;
        painter.renderers = new Renderer[] { fresh };
        // Without cloning, the colour goes straight into the shared material, so it is read back
        // from `freshShared`.
        painter.useClone = false;
        painter.SetColor(Color.black);
        Assert.Equal(Color.black, freshShared.GetColor("_RedColor"));

        var preset = new Material(Shader.Find("Standard"));
        painter.renderers = new Renderer[] { plain };
        painter.useClone = true;
        // The ColorState overload starts from the preset material and paints a copy of it. The
        // preset keeps its default colour, and the renderer gets white.
        painter.SetColor(new CarTuningController.ColorState { material = preset, color = Color.white });
        Assert.Equal(Color.white, plain.material.color);
        Assert.Equal(default(Color), preset.color);

        var decal = new Texture2D(2, 2);
        var slot = new Material(Shader.Find("Standard"));
        slot.SetTexture("_MainTex", decal);
        plain.sharedMaterials = new[] { plain.sharedMaterial, slot };
        // `materialIndex` 1 limits painting to the second slot. Slot 0 keeps the white from the
        // preset step, and slot 1's decal texture survives the recolour.
        painter.materialIndex = 1;
        painter.SetColor(Color.black);
        Assert.Equal(Color.white, plain.materials[0].color);
        Assert.Equal(Color.black, plain.materials[1].color);
        Assert.Same(decal, plain.materials[1].GetTexture("_MainTex"));

        var emit = plain.gameObject.AddComponent<EmitRenderer>();
        // EmitRenderer hands back the renderer's instance material by default, or the shared one
        // once `useSharedMaterial` is set.
        Assert.Same(plain.material, emit.material);
        emit.useSharedMaterial = true;
        Assert.Same(plain.sharedMaterial, emit.material);
    }

    [Fact]
    public void RandomizerColoursEveryChangerOwnMaterial()
    {
        var car = Go("Car");
        var shared = new Material(Shader.Find("Standard"));
        var parts = new MeshRenderer[2];
        for (int i = 0; i < 2; i++)
        {
            parts[i] = Go("Part" + i, car.transform).AddComponent<CarColorChanger>().GetComponent<MeshRenderer>();
            parts[i].sharedMaterial = shared;
        }
        // The car is kept inactive while the randomizer gets its one-colour palette, so its
        // activation setup already sees the palette. With a single entry, red is the only possible
        // pick.
        car.SetActive(false);
        car.AddComponent<CarColorRandomizer>().randomColors = new[] { Color.red };
        car.SetActive(true);
        foreach (var p in parts)
            Assert.Equal(Color.red, p.material.GetColor("_AlphaColor"));
        // `_RedColor` on the shared material stays default, so no part wrote into the shared
        // asset.
        Assert.Equal(default(Color), shared.GetColor("_RedColor"));
    }

    [Fact]
    public void BlinkerSwapsLampAndSoundsWhileEnabled()
    {
        var lamp = Renderer("Lamp", "Standard").gameObject;
        // Lamp stays inactive until every field is set, because the light and the looping siren
        // start when the Blinker is enabled.
        lamp.SetActive(false);
        var blinker = lamp.AddComponent<Blinker>();
        blinker.light = Go("Light", lamp.transform).AddComponent<Light>();
        blinker.blinkOn = new Material(Shader.Find("Standard")) { name = "On" };
        blinker.blinkOff = new Material(Shader.Find("Standard")) { name = "Off" };
        blinker.interval = 0.5f;
        blinker.lightIntensity = 2;
        blinker.sirenClip = Resources.Load<AudioClip>("Sounds/Siren");
        lamp.SetActive(true);
        var audio = lamp.GetComponent<AudioSource>();
        Assert.True(blinker.light.enabled);
        Assert.True(audio.isPlaying && audio.loop);
        // Just over one 0.5 s interval of frames switches the lamp to the "On" material at full
        // intensity; one more interval switches it to "Off" with intensity 0.
        Frames(31);
        Assert.Equal("On", lamp.GetComponent<Renderer>().sharedMaterial.name);
        Assert.Equal(2, blinker.light.intensity);
        Frames(30);
        Assert.Equal("Off", lamp.GetComponent<Renderer>().sharedMaterial.name);
        Assert.Equal(0, blinker.light.intensity);

        // Disabling the component switches the light off and stops the siren.
        blinker.enabled = false;
        Assert.False(blinker.light.enabled);
        Assert.False(audio.isPlaying);
        blinker.OnOff();
        Assert.True(audio.isPlaying);
        // SetActive(true) re-enables the component and keeps whatever sound state OnOff left.
        // After a second OnOff stops the sound, SetActive(true) does not restart it.
        blinker.SetActive(true);
        Assert.True(blinker.enabled && audio.isPlaying);
        blinker.OnOff();
        blinker.SetActive(true);
        Assert.False(audio.isPlaying);
    }

    [Fact]
    public void IndicatorTriggerSwitchesTheCarIndicatorsForMaskedLayers()
    {
        var car = new GameObject("Car").AddComponent<RCC_CarControllerV3>();
        var body = Go("Body", car.transform).AddComponent<BoxCollider>();
        body.gameObject.layer = 8;
        var trigger = Go("Trigger").AddComponent<BlinkerEnabler>();
        // Only colliders on layer 8 pass the mask. A hit switches the indicators of the car that
        // owns the collider, and with the default direction that is Left.
        trigger.collisionMask = 1 << 8;
        trigger.SendMessage("OnTriggerEnter", body);
        Assert.Equal(RCC_CarControllerV3.IndicatorsOn.Left, car.indicatorsOn);
        trigger.SendMessage("OnTriggerExit", body);
        Assert.Equal(RCC_CarControllerV3.IndicatorsOn.Off, car.indicatorsOn);
        trigger.direction = BlinkerDirection.RIGHT;
        trigger.SendMessage("OnTriggerEnter", body);
        Assert.Equal(RCC_CarControllerV3.IndicatorsOn.Right, car.indicatorsOn);
        // Once the body leaves the masked layer, its exit is ignored, so the Right indicators stay
        // on.
        body.gameObject.layer = 0;
        trigger.SendMessage("OnTriggerExit", body);
        Assert.Equal(RCC_CarControllerV3.IndicatorsOn.Right, car.indicatorsOn);
    }

    [Fact]
    public void LampsBlinkOnTheirTimers()
    {
        // Seeding the random source fixes the blinker and broken-lamp timings, so the frame counts
        // below always hit the same side of each switch.
        Host.Seed(1);
        var light = Go("Blink", null, false).AddComponent<Light>();
        light.gameObject.AddComponent<LightBlinker>().duration = 0.5f;
        light.gameObject.SetActive(true);
        // A LightBlinker starts with the light off. After about one 0.5 s duration it is on, after
        // the next it is off, and once disabled it stays off.
        Assert.False(light.enabled);
        Frames(32);
        Assert.True(light.enabled);
        Frames(30);
        Assert.False(light.enabled);
        light.GetComponent<LightBlinker>().enabled = false;
        Frames(31);
        Assert.False(light.enabled);

        var broken = Go("Broken");
        var bulb = Go("Bulb", broken.transform);
        // BrokenLamp switches its child bulb off within the first frame and back on before 50
        // frames have passed.
        broken.AddComponent<BrokenLamp>();
        Frames(1);
        Assert.False(bulb.activeSelf);
        Frames(50);
        Assert.True(bulb.activeSelf);

        var spawner = Go("Spawner", null, false);
        var spot = Go("Spot").transform;
        spot.position = new Vector3(3, 1, 2);
        spawner.AddComponent<BlinkerSpawner>().positions = new[] { spot };
        spawner.SetActive(true);
        // With a single spawn position, the spawner moves itself onto that transform when it is
        // enabled.
        Assert.Equal(spot.position, spawner.transform.position);
    }

    [Fact]
    public void CarSirenHornAndNumberFollowTheirCalls()
    {
        Load("Garage");
        var siren = Find<Siren>();
        var mount = siren.spawnPositons[0];
        mount.position = new Vector3(0, 2, 0);
        Assert.False(siren.siren.gameObject.activeSelf);
        siren.Spawn();
        // Spawn moves the siren onto the first mount without turning it on. Detach clears the
        // active state again.
        Assert.False(siren.Active);
        Assert.Equal(mount.position, siren.siren.transform.position);
        siren.SetSirenActive(true);
        Assert.True(siren.Active);
        siren.Detach();
        Assert.False(siren.Active);
        siren.spawnPositons = new Transform[0];
        // With no mounts, Spawn leaves the siren object inactive.
        siren.Spawn();
        Assert.False(siren.siren.gameObject.activeSelf);

        var horn = Find<Horn>();
        var custom = Resources.Load<AudioClip>("Sounds/Custom");
        horn.PlayHorn();
        Assert.True(horn.IsPlaying);
        horn.StopHorn();
        Assert.False(horn.IsPlaying);
        horn.SetCustomHorn(custom);
        Assert.Same(custom, horn.GetComponent<AudioSource>().clip);
        // Reset puts `defaultHorn` back on the AudioSource after a custom clip replaced it.
        horn.Reset();
        Assert.Same(horn.defaultHorn, horn.GetComponent<AudioSource>().clip);

        var plates = new[] { Find<CarNumber>(), Go("Rear").AddComponent<CarNumber>() };
        var numbers = Go("Numbers").AddComponent<CarNumberController>();
        numbers.carNumbers = plates;
        // The controller pushes the number to every plate it holds. Here the first plate is the
        // one from the Garage scene.
        numbers.SetNumber("A123");
        Assert.Equal("A123", plates[0].numberText.text);
    }
}
