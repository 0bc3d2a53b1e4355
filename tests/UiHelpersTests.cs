/*
 * Tests small UI and scene helpers: canvas group fades, the timed popup, expanding messages, scale
 * pulsing, sibling ordering, event relays, layer-masked contact events, trigger zones, billboards,
 * a player slot reset, logging and per-layer cull distances. Counter makes events whose call
 * counts the assertions read.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class UiHelpersTests : GameTest
{
    /// <summary>
    /// Returns an event that adds one to count[index] each time it is invoked.
    /// </summary>
    static UnityEvent Counter(int[] count, int index)
    {
        var e = new UnityEvent();
        e.AddListener(() => count[index]++);
        return e;
    }

    [Fact]
    public void FadersAndShowerDriveTheCanvasGroup()
    {
        var go = Go("In", null, false);
        var fader = go.AddComponent<CanvasGroupFader>();
        // With a 0.5 s delay and a 0.5 s fade, alpha is still 0 after 25 frames and 1 after 65.
        // The fader adds the CanvasGroup read below.
        fader.fadeDuration = 0.5f;
        fader.delayTime = 0.5f;
        go.SetActive(true);
        var group = go.GetComponent<CanvasGroup>();
        Frames(25);
        Assert.Equal(0, group.alpha);
        Frames(40);
        Assert.Equal(1, group.alpha);
        // Switching to fade out and re-enabling restarts the fader from alpha 1 and reaches 0
        // within 40 frames.
        fader.type = CanvasGroupFader.FadeType.FADE_OUT;
        fader.delayTime = 0;
        go.SetActive(false);
        go.SetActive(true);
        Assert.Equal(1, group.alpha);
        Frames(40);
        Assert.Equal(0, group.alpha);

        var shower = Go("Shower", null, false).AddComponent<CanvasGroupShower>();
        shower.durationTime = 0.1f;
        shower.gameObject.SetActive(true);
        // The shower starts at 0 on enable and nears 1 within 60 frames; disabling it drops alpha
        // to 0 at once.
        Assert.Equal(0, shower.GetComponent<CanvasGroup>().alpha);
        Frames(60);
        Assert.InRange(shower.GetComponent<CanvasGroup>().alpha, 0.95f, 1f);
        shower.enabled = false;
        Assert.Equal(0, shower.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void TimedPopupFadesInHoldsFadesOutAndHides()
    {
        var popup = Go("Popup", null, false).AddComponent<TimedPopup>();
        // With a 0.2 s fade and a 0.5 s hold, alpha is full at 20 frames and the popup is still
        // shown at 40. By 80 it has faded to about 0 and deactivated itself.
        popup.durationSeconds = 0.5f;
        popup.fadeTime = 0.2f;
        popup.gameObject.SetActive(true);
        var group = popup.GetComponent<CanvasGroup>();
        Frames(20);
        Assert.Equal(1, group.alpha, 2);
        Frames(20);
        Assert.True(popup.gameObject.activeSelf);
        Frames(40);
        Assert.False(popup.gameObject.activeSelf);
        Assert.InRange(group.alpha, -0.1f, 0.1f);
    }

    [Fact]
    public void ExpandingMessageGrowsFadesAndDies()
    {
        var text = Go("Message").AddComponent<Text>();
        text.transform.localPosition = new Vector3(5, 5, 0);
        var message = text.gameObject.AddComponent<ExpandingMessages>();
        message.speed = 1;
        message.color = Color.red;
        Frames(60);
        // After 60 frames the message has moved to the origin, grown to about scale 2 and faded to
        // about half alpha, with red from its colour. By 130 frames it has been destroyed, so
        // Unity's null check is true.
        Assert.Equal(Vector3.zero, text.transform.localPosition);
        Assert.Equal(2, text.transform.localScale.x, 1);
        Assert.Equal(0.5f, text.color.a, 1);
        Assert.Equal(1, text.color.r);
        Frames(70);
        Assert.True(text == null);
    }

    [Fact]
    public void ScalePulsesUntilPausedAndTopElementMovesLast()
    {
        var image = Go("Pulse").AddComponent<Image>();
        // Scale (1, 1, 0) takes the x scale from 1 up to 2 and back to 1 over 121 frames; Pause
        // freezes it wherever it is.
        image.gameObject.AddComponent<GuiDoScale>().scale = new Vector3(1, 1, 0);
        Frames(61);
        Assert.Equal(2, image.transform.localScale.x, 1);
        Frames(60);
        Assert.Equal(1, image.transform.localScale.x, 1);
        image.GetComponent<GuiDoScale>().Pause();
        var paused = image.transform.localScale;
        Frames(30);
        Assert.Equal(paused, image.transform.localScale);

        var parent = Go("Panel").transform;
        // Top is created first, at sibling index 0. When it is activated, BringToTop moves it
        // after Other, to index 1.
        var top = Go("Top", parent, false);
        top.AddComponent<BringToTop>();
        Go("Other", parent);
        top.SetActive(true);
        Assert.Equal(1, top.transform.GetSiblingIndex());
    }

    [Fact]
    public void ButtonAndObjectEventsFireOncePerAction()
    {
        var count = new int[3];
        var button = Go("Btn", null, false).AddComponent<Button>();
        button.gameObject.AddComponent<ButtonEvent>().onClick = Counter(count, 0);
        var events = button.gameObject.AddComponent<ObjectEvents>();
        events.onEnabled = Counter(count, 1);
        events.onDisabled = Counter(count, 2);
        button.gameObject.SetActive(true);
        button.gameObject.SetActive(false);
        button.gameObject.SetActive(true);
        button.onClick.Invoke();
        // Two activations fire onEnabled twice, the single deactivation fires onDisabled once, and
        // one button click fires the relay once.
        Assert.Equal(new[] { 1, 2, 1 }, count);
    }

    [Fact]
    public void ContactEventsFireOnlyForMaskedLayers()
    {
        var count = new int[6];
        var go = Go("Zone");
        var collisions = go.AddComponent<CollisionEvents>();
        collisions.enter = Counter(count, 0); collisions.stay = Counter(count, 1); collisions.exit = Counter(count, 2);
        collisions.mask = 1 << 8;
        var triggers = go.AddComponent<TriggerEvents>();
        triggers.enter = Counter(count, 3); triggers.stay = Counter(count, 4); triggers.exit = Counter(count, 5);
        triggers.mask = 1 << 8;
        var other = Go("Car").AddComponent<BoxCollider>();
        other.gameObject.layer = 8;
        // Each of the six events fires once for the layer 8 pass and never for layer 0, which is
        // outside both masks.
        foreach (var layer in new[] { 8, 0 })
        {
            other.gameObject.layer = layer;
            foreach (var phase in new[] { "Enter", "Stay", "Exit" })
            {
                go.SendMessage("OnCollision" + phase, new Collision(other, Vector3.zero));
                go.SendMessage("OnTrigger" + phase, other);
            }
        }
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, count);
    }

    [Fact]
    public void TriggeredObjectsShowWhileThePlayerIsInside()
    {
        var shown = Go("Shown");
        var zone = Go("Zone").AddComponent<TriggeredObject>();
        zone.triggeredObjects = new[] { shown };
        // The zone hides its objects on start. Only a Player-tagged collider entering shows them,
        // another collider's exit does not hide them, and disabling the zone does.
        Frames(1);
        Assert.False(shown.activeSelf);
        var player = Go("Player").AddComponent<BoxCollider>();
        var npc = Go("Npc").AddComponent<BoxCollider>();
        player.gameObject.tag = "Player";
        zone.SendMessage("OnTriggerEnter", npc);
        Assert.False(shown.activeSelf);
        zone.SendMessage("OnTriggerEnter", player);
        Assert.True(shown.activeSelf);
        zone.SendMessage("OnTriggerExit", npc);
        Assert.True(shown.activeSelf);
        zone.enabled = false;
        Assert.False(shown.activeSelf);
    }

    [Fact]
    public void ProfileBillboardFollowsThePanelAndFacesItsTarget()
    {
        var profile = Go("Profile", null, false).AddComponent<ProfileHolder>();
        var board = Go("Board", null, false).AddComponent<BillboardObject>();
        profile.billboardCanvas = board;
        board.lookTransform = Go("Camera").transform;
        board.lookTransform.position = new Vector3(10, 0, 0);
        // Enabling the profile activates its billboard, and disabling it deactivates the
        // billboard. After three frames both billboards face the camera at x 10, so their forward
        // x is 1.
        profile.gameObject.SetActive(true);
        Assert.True(board.gameObject.activeSelf);
        var canvas = Go("Canvas").AddComponent<RectTransform>().gameObject.AddComponent<CanvasBillboard>();
        canvas.lookTransform = board.lookTransform;
        Frames(3);
        Assert.Equal(1, board.transform.forward.x, 3);
        Assert.Equal(1, canvas.transform.forward.x, 3);
        profile.gameObject.SetActive(false);
        Assert.False(board.gameObject.activeSelf);
    }

    [Fact]
    public void PlayerSlotClearsToPlaceholder()
    {
        var slot = Go("Slot").AddComponent<PlayerInfoHolder>();
        slot.mainPanel = Go("Main");
        slot.placeholderObject = Go("Placeholder", null, false);
        slot.readyObject = Go("Ready");
        slot.NameText = Go("Name").AddComponent<Text>();
        slot.wins = Go("Wins").AddComponent<Text>();
        slot.winLooseRate = Go("Rate").AddComponent<Text>();
        slot.NameText.text = slot.wins.text = slot.winLooseRate.text = "7";
        // Clear shows the placeholder, hides the main panel and ready marker, and resets the texts
        // to "", "0" and "0.0".
        slot.Clear();
        Assert.True(slot.placeholderObject.activeSelf);
        Assert.False(slot.mainPanel.activeSelf || slot.readyObject.activeSelf);
        Assert.Equal(new[] { "", "0", "0.0" }, new[] { slot.NameText.text, slot.wins.text, slot.winLooseRate.text });
    }

    [Fact]
    public void LoggerLinkerAndCullDistancesDoTheirWork()
    {
        var go = Go("Helpers");
        // The logged message and the opened address both appear in the captured log; the address
        // is recorded with an Application.OpenURL prefix.
        go.AddComponent<Logger>().Log("hello from the event");
        go.AddComponent<URLLinker>().OpenLink("https://example.com/page");
        Assert.Contains("hello from the event", Log);
        Assert.Contains("Application.OpenURL: https://example.com/page", Log);

        var cam = Go("Cam", null, false).AddComponent<Camera>();
        var cull = cam.gameObject.AddComponent<LayerCullDistances>();
        // Masks are layer bitfields: 5 covers layers 0 and 2, and 4 covers layer 2 only. Layer 0
        // gets 100 and layer 2 ends at 50, so the later entry wins where entries share a layer.
        cull.layerDistances.Add(new LayerCullDistances.LayerDistance { mask = 5, distance = 100 });
        cull.layerDistances.Add(new LayerCullDistances.LayerDistance { mask = 4, distance = 50 });
        cam.gameObject.SetActive(true);
        var d = cam.layerCullDistances;
        Assert.Equal(new float[] { 100, 0, 50, 0 }, new[] { d[0], d[1], d[2], d[3] });
    }
}
