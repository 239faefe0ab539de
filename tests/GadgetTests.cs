/*
 * Runs each gadget script end to end inside the engine host. Each test builds a small scene of UI
 * rects through the Scenes helpers, drives it with simulated pointer input and timed frames, and
 * asserts the resulting poses, active flags, animator states and physics values. Each test starts
 * with Scenes.setUp, either directly or through scene(), and two of them call it again partway
 * through to build a second scene. Each test ends by asserting that the host's errors collection
 * is empty, so any error logged along the way fails the test.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineHost;

public class GadgetTests {

    static RectTransform ui(string name, Transform parent, params System.Type[] types) { return Scenes.ui(name, parent, types); }

    /// <summary>
    /// Returns the rect of an 800 by 600 canvas; the screen offset in mouse() assumes exactly this
    /// size.
    /// </summary>
    static RectTransform scene() { Scenes.setUp(); Scenes.mainCamera(); return Scenes.canvas(800, 600); }

    /// <summary>
    /// Sets the pose relative to the parent and the size. The sizeDelta setter fires
    /// OnRectTransformDimensionsChange only on a real change, so the size tests below vary the
    /// width on each call.
    /// </summary>
    static RectTransform place(RectTransform t, float x, float y, float w = 100, float h = 100) { t.localPosition = new Vector3(x, y, 0); t.sizeDelta = new Vector2(w, h); return t; }

    // 0 press, 1 move, 2 release, at a world point; one frame each.
    static void mouse(int kind, float x, float y) {
        // Half the canvas size moves the world origin to the screen centre; for example, world
        // (100, -100) becomes screen (500, 200).
        Vector2 p = new Vector2(x + 400, y + 300);
        if (kind == 0) press(p); else if (kind == 1) moveMouse(p); else release(p);
        frame();
    }

    /// <summary>
    /// A whole gesture over three frames: press, a single move, then release at the end point. When
    /// start and end match, as in drag(370, 0, 370, 0), it acts as a tap.
    /// </summary>
    static void drag(float x0, float y0, float x1, float y1) { mouse(0, x0, y0); mouse(1, x1, y1); mouse(2, x1, y1); }

    /// <summary>
    /// Gives the component an Animator with one clip per name, so that playing() can tell which
    /// state a controller switched to.
    /// </summary>
    static Animator states(Component c, params string[] names) {
        var a = c.gameObject.AddComponent<Animator>();
        foreach (string n in names) a.addState(n, AnimationClip.create(n, 1));
        return a;
    }

    static bool playing(Animator a, string state) { return a.GetCurrentAnimatorStateInfo(0).IsName(state); }

    static bool active(Component c) { return c.gameObject.activeSelf; }

    /// <summary>
    /// The tolerance is on the distance between the vectors, not on each axis, and both values
    /// appear in the failure message.
    /// </summary>
    static void near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.05f, expected + " != " + actual); }

    static T add<T>(Component c) where T : Component { return c.gameObject.AddComponent<T>(); }

    static RectTransform item(string name, Transform parent) { return (RectTransform)Object.Instantiate(Resources.Load<GameObject>(name), parent).transform; }

    /// <summary>
    /// True only when simulation, the collider and ActionTransform.running all equal on, so an item
    /// that is only partly enabled fails both live(x, true) and live(x, false).
    /// </summary>
    static bool live(Transform item, bool on) { return item.GetComponent<Rigidbody2D>().simulated == on && item.GetComponent<Collider2D>().enabled == on && item.GetComponent<ActionTransform>().running == on; }

    [Fact]
    public void spawnerPaneSlidesAndDroppedItemsGoLiveOrBack() {
        RectTransform canvas = scene(), pane = place(ui("Spawner", canvas), 500, 0, 200, 600);
        RectTransform item = place(prefab("Item", () => ui("Item", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(ActionTransform)).gameObject).GetComponent<RectTransform>(), 0, 0, 50, 50);
        var buttonAnim = states(place(ui("Button", pane, typeof(SP_ButtonController)), -130, 0, 60, 60), "normal", "hide");
        RectTransform reuse = place(ui("Reuse", pane, typeof(ReuseButtonController)), -400, -200);
        var reuseAnim = states(reuse, "reuse", "reuseable");
        reuse.gameObject.SetActive(false);
        var area = place(ui("Area", pane), 0, 0, 200, 600);
        var spawner = add<SpawnerPane>(pane);
        // The same item prefab is listed twice, giving two slots in the area.
        spawner.topOffset = spawner.itemDistance = 10; spawner.prefabs = new[] { item, item };
        frame();
        Transform first = area.GetChild(0), second = area.GetChild(1);
        // Items stack down from the area's top edge. Taking 300 minus topOffset 10 minus half of
        // 50 gives 265 for the first; 50 more plus itemDistance 10 gives 205 for the second, at
        // the pane's x of 500.
        near(new Vector3(500, 205, 0), second.position);
        // Items waiting in the pane are inert.
        Assert.True(live(second, false));

        // The button sits at world x 370 (pane 500 minus 130). Tapping it slides the pane in to
        // 300 and plays hide; a tap away at -300 sends the pane back.
        drag(370, 0, 370, 0); runFor(0.5f);
        Assert.True(Mathf.Abs(pane.position.x - 300) < 0.01f && playing(buttonAnim, "hide"));
        drag(-300, 0, -300, 0); runFor(0.5f);
        Assert.True(Mathf.Abs(pane.position.x - 500) < 0.01f && playing(buttonAnim, "normal"));
        // Opened again so that the item slots are at world x 300 for the drags below.
        drag(370, 0, 370, 0); runFor(0.5f);

        // Drags the first item from its slot (300, 265) to the centre of the canvas. It must land
        // on the canvas and go live, and the reuse control stays hidden.
        drag(300, 265, 0, 0);
        Assert.True(first.parent == canvas && live(first, true) && !active(reuse));
        runFor(0.5f);

        // A press and release without moving must leave the item in its slot.
        var slot = second.localPosition;
        mouse(0, 300, 205); mouse(2, 300, 205);
        Assert.Equal(area, second.parent);
        near(slot, second.localPosition);
        // After the wait, a press alone lifts the item onto the canvas. Moving it to (100, -200)
        // puts the reuse control into reuseable, and releasing there returns the item to the area,
        // inert again.
        runFor(0.5f); mouse(0, 300, 205);
        Assert.Equal(canvas, second.parent);
        runFor(0.5f); mouse(1, 100, -200);
        Assert.True(playing(reuseAnim, "reuseable"));
        mouse(2, 100, -200);
        Assert.True(second.parent == area && live(second, false));
        Assert.Empty(errors);
    }

    [Fact]
    public void spawnPointListsItemsAndRebuildsTheTarget() {
        RectTransform canvas = scene(), point = ui("SpawnPoint", canvas), target = place(ui("Target", canvas), 0, 0, 80, 60);
        // The area child keeps its own 300 by 200 rect, so its collider must keep that size after
        // the point is resized to 400 by 300.
        place(ui("Area", point, typeof(BoxCollider2D)), 0, 0, 300, 200);
        var content = ui("Content", ui("Viewport", ui("Scroll", point)));
        var face = ui("Face", ui("Row", content, typeof(Image), typeof(Button)));
        ui("Image", face, typeof(RawImage)); Scenes.text("Name", face, ""); Scenes.text("Cost", face, "");
        var spawner = add<SpawnerPointController>(point);
        // Clicks on the row template are routed to the spawner through a persistent listener.
        add<SPoint_ItemController>(face.parent).OnClickUp.addPersistentListener(spawner.clickedID);
        point.sizeDelta = new Vector2(400, 300);
        Assert.Equal(new Vector2(300, 200), point.GetChild(0).GetComponent<BoxCollider2D>().size);
        frames(2);
        // Two frames are allowed for the list to fill with three rows.
        Assert.Equal(3, content.childCount);

        content.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.False(active(point));
        // An "Old" child is placed under the target so the rebuild can be seen to replace it;
        // setGenTransform reopens the point for that target.
        ui("Old", target);
        spawner.setGenTransform(target);
        Assert.True(active(point));
        content.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.False(active(point));
        frame();
        // The Canon clone is the only child left, sized to the target's 80 by 60.
        Assert.True(target.childCount == 1 && target.GetChild(0).name == "Canon(Clone)");
        Assert.Equal(new Vector2(80, 60), ((RectTransform)target.GetChild(0)).sizeDelta);
        // A drag from the target's centre fires a bullet, which shows the rebuilt cannon is live.
        drag(0, 0, 100, 100);
        Assert.NotNull(GameObject.Find("Bullet(Clone)"));
        Assert.Empty(errors);
    }

    [Fact]
    public void cannonAimsFiresAtTheDragSpeedAndReloads() {
        RectTransform canvas = scene(), canon = place(item("Canon", canvas), 0, -200);
        Transform turn = canon.Find("Frame"), bullet = turn.Find("Bullet"), suggest = turn.Find("Suggest");
        var c = canon.GetComponent<CanonController>();
        // Presses on the cannon at (0, -200) and moves the pointer by (100, 100).
        frame(); mouse(0, 0, -200); mouse(1, 100, -100);
        Assert.True(active(suggest) && suggest.GetComponent<LineRenderer>().positionCount == 11);
        // 315 is -45 degrees, which turns the frame's up axis to (0.707, 0.707), the direction of
        // the pull.
        Assert.Equal(315, turn.eulerAngles.z, 0.01);
        mouse(2, 100, -100);
        var shot = GameObject.Find("Bullet(Clone)").GetComponent<Rigidbody2D>();
        // The expected speed is 100 plus 141.4, the length of the (100, 100) pointer move, along
        // (1, 1).
        near(new Vector2(1, 1).normalized * (100 + Mathf.Sqrt(2) * 100), shot.velocity);
        Assert.True(shot.simulated && shot.CompareTag("Bullet") && shot.transform.parent == canvas);
        Assert.False(active(bullet) || active(suggest));
        // A second drag before reloading must not fire, so the count stays 1; after a second of
        // reload, the next drag makes it 2.
        drag(0, -200, 0, 0);
        Assert.Equal(1, c.shooted);
        runFor(1);
        Assert.True(active(bullet));
        drag(0, -200, 0, 0);
        Assert.Equal(2, c.shooted);
        // With ActionTransform stopped, a drag must neither fire nor turn the frame.
        canon.GetComponent<ActionTransform>().running = false;
        runFor(1); drag(0, -200, 100, -100);
        Assert.True(c.shooted == 2 && turn.eulerAngles.z == 0);
        Assert.Empty(errors);
    }

    [Fact]
    public void slingshotBandFollowsAndLaunchesOppositeThePullCapped() {
        RectTransform canvas = scene(), rubber = place(item("Rubber", canvas), 0, -100);
        var band = rubber.Find("Band").GetComponent<LineRenderer>();
        Transform ball = rubber.Find("Ball"), bullet = ball.Find("Bullet"), suggest = ball.Find("Suggest");
        // The pointer is pulled 200 below the rest point at y -100, but the ball stops 100 below
        // at y -200, so the pull is capped.
        frame(); mouse(0, 0, -100); mouse(1, 0, -300);
        Assert.Equal(-200, ball.position.y, 0.01);
        near(new Vector3(0, -100, 0), band.GetPosition(1));
        Assert.True(active(suggest));
        mouse(2, 0, -300);
        var shot = GameObject.Find("Bullet(Clone)").GetComponent<Rigidbody2D>();
        // The shot launches straight up, opposite the pull, from where the ball was held.
        near(new Vector2(0, 300), shot.velocity);
        near(new Vector2(0, -200), shot.transform.position);
        Assert.True(shot.simulated && active(shot) && shot.transform.parent == canvas);
        Assert.False(active(bullet) || active(suggest));
        // A pull and release right away must not fire again: exactly one Bullet clone exists until
        // the 1.1 s reload brings the bullet back.
        mouse(0, 0, -100); mouse(2, 0, -300);
        Assert.Single(Object.FindObjectsOfType<Rigidbody2D>(), r => r.name == "Bullet(Clone)");
        runFor(1.1f);
        Assert.True(active(bullet));
        Assert.Empty(errors);
    }

    [Fact]
    public void arrowTurnsTowardItsFlightAndHoldsAfterAHit() {
        Scenes.setUp();
        var arrow = ui("Arrow", null, typeof(Rigidbody2D), typeof(ArrowControl));
        System.Action<string> hit = message => arrow.SendMessage(message, new Collision2D());
        // With nothing holding it, flight along +x must give z 315, which is -45 degrees.
        arrow.GetComponent<Rigidbody2D>().velocity = new Vector2(10, 0);
        runFor(0.5f);
        Assert.Equal(315, arrow.eulerAngles.z, 0.01);
        // While in contact, the angle must hold.
        hit("OnCollisionEnter2D"); runFor(0.5f);
        Assert.Equal(315, arrow.eulerAngles.z, 0.01);
        // After the last exit, the angle still holds at 0.15 s and has changed by 0.25 s, so
        // turning resumes after a short wait.
        hit("OnCollisionExit2D"); hit("OnCollisionEnter2D"); hit("OnCollisionExit2D"); runFor(0.15f);
        Assert.Equal(315, arrow.eulerAngles.z, 0.01);
        runFor(0.1f);
        Assert.True(arrow.eulerAngles.z < 314.9f);
        // A spin of 30 must not change the rotation over 0.2 s.
        arrow.GetComponent<Rigidbody2D>().angularVelocity = 30;
        var turned = arrow.rotation;
        runFor(0.2f);
        Assert.Equal(turned, arrow.rotation);
        Assert.Empty(errors);
    }

    [Fact]
    public void vehiclesFollowButtonsOrTiltAndAFlippedBicycleFails() {
        RectTransform canvas = scene(), bike = ui("Bicycle", canvas, typeof(AudioSource)), drive = ui("Drive", canvas);
        var body = ui("Body", bike, typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
        var back = ui("Back", bike, typeof(HingeJoint2D)).GetComponent<HingeJoint2D>();
        var front = ui("Front", bike, typeof(WheelJoint2D)).GetComponent<WheelJoint2D>();
        bike.GetComponent<AudioSource>().clip = AudioClip.create("Ride", 1);
        add<BicycleController>(bike);
        // The Buttons child starts inactive; one frame of ButtonDriveController must show it.
        ui("Buttons", drive).gameObject.SetActive(false);
        var buttons = add<ButtonDriveController>(drive);
        buttons.force = 100; frame();
        Assert.True(active(drive.GetChild(0)));
        UnityAction<BaseEventData>[] presses = { buttons.OnRightDown, buttons.OnLeftDown, buttons.OnRightDown, buttons.OnRightUp, buttons.OnLeftUp };
        // Right gives 100 and a later left overrides it with -100. Releasing right while left is
        // still held gives -100 again, and releasing both gives 0. The ride sound plays only while
        // the speed is not 0.
        float[] speeds = { 100, -100, 100, -100, 0 };
        for (int i = 0; i < 5; i++) {
            presses[i](null); frames(2);
            Assert.True(back.motor.motorSpeed == speeds[i] && front.motor.motorSpeed == speeds[i]);
            Assert.Equal(speeds[i] != 0, bike.GetComponent<AudioSource>().isPlaying);
        }
        // Horizontal speed is capped at 55 either way, while vertical speed is left as it is.
        body.velocity = new Vector2(-70, 3);
        frame();
        Assert.Equal(new Vector2(-55, 3), body.velocity);
        body.velocity = Vector2.zero;
        // With both wheels off contact, the bicycle must still be Normal after 1.9 s and Failed by
        // 2.1 s.
        back.SendMessage("OnCollisionExit2D", new Collision2D());
        front.SendMessage("OnCollisionExit2D", new Collision2D());
        var character = bike.GetComponent<CharacterInterface>();
        runFor(1.9f);
        Assert.Equal("Normal", character.collisionStatus + "");
        runFor(0.2f);
        Assert.Equal("Failed", character.collisionStatus + "");
        Assert.Empty(errors);

        Scenes.setUp();
        var man = add<StickmanController>(ui("Stickman", null, typeof(Rigidbody2D)));
        man.maxVelocity = 5; add<AccelerometerDrive>(ui("Tilt", null)).force = 60;
        // A tilt of (-3, -4) must push along x only, and within a second the speed levels off at
        // maxVelocity 5.
        Input.acceleration = new Vector3(-3, -4, 0);
        runFor(1);
        near(new Vector2(-5, 0), man.GetComponent<Rigidbody2D>().velocity);
        // While physics is paused (as when a line is drawn) no force builds up.
        Time.timeScale = 0;
        man.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        runFor(0.5f);
        Assert.Equal(Vector2.zero, man.GetComponent<Rigidbody2D>().velocity);
        Assert.Empty(errors);
    }

    [Fact]
    public void edgeHelpersSizeShareDrawAndCast() {
        RectTransform canvas = scene(), edges = ui("Edges", canvas, typeof(BoxCollider2D), typeof(BoxCollider2D), typeof(EdgeColliderController));
        ui("Child", edges, typeof(CircleCollider2D));
        edges.sizeDelta = new Vector2(50, 400);
        // Both boxes follow the rect's height of 400 but stay 1 thick.
        foreach (BoxCollider2D box in edges.GetComponents<BoxCollider2D>()) Assert.Equal(new Vector2(1, 400), box.size);
        var update = add<EdgeColliderMaterialUpdate>(ui("Material", null));
        update.physicsMaterial = new PhysicsMaterial2D();
        var line = new GameObject("Line", typeof(EdgeCollider2D), typeof(LineRenderer));
        line.transform.position = new Vector3(200, -200, 0);
        // The line sits at (200, -200); the collider's points are local to it.
        line.GetComponent<EdgeCollider2D>().points = new[] { new Vector2(0, 0), new Vector2(30, 40), new Vector2(60, 0) };
        var dot = ui("dot2d", canvas);
        line.AddComponent<EdgeCollider2DtoLineRenderer>();
        frame();
        foreach (Collider2D c in edges.GetComponentsInChildren<Collider2D>()) Assert.Same(update.physicsMaterial, c.sharedMaterial);
        // The line renderer copies the collider's points unchanged.
        Assert.Equal(new Vector3(30, 40, 0), line.GetComponent<LineRenderer>().GetPosition(1));
        runFor(5.1f);
        // After about five seconds, the dot rests at the last point: (200, -200) plus (60, 0).
        near(new Vector3(260, -200, 0), dot.position);
        Assert.Empty(errors);

        // Starts a second scene: a circle of radius 10 at (-200, 0), a 50 by 50 wall centred at
        // (0, 100), and a 20 by 20 Goal box at (-100, 50).
        RectTransform circle = place(ui("Circle", scene(), typeof(CircleCollider2D)), -200, 0), wall = place(ui("Wall", null, typeof(BoxCollider2D)), 0, 100);
        RectTransform goal = place(ui("Goal", null, typeof(BoxCollider2D)), -100, 50);
        circle.GetComponent<CircleCollider2D>().radius = 10;
        wall.GetComponent<BoxCollider2D>().size = new Vector2(50, 50);
        goal.GetComponent<BoxCollider2D>().size = new Vector2(20, 20);
        goal.tag = "Goal";
        dot = ui("dot2d", null);
        add<CastingColliderController>(circle);
        mouse(1, 0, 100);
        // The cast heads for the pointer at (0, 100), climbing 0.5 per unit of x. The circle
        // touches the wall's left face (x -25) when its centre is at x -35, and 165 × 0.5 = 82.5
        // gives y. The path crosses the Goal box, yet the cast ends at the wall, and the goal's
        // collider must still be enabled afterwards.
        near(new Vector3(-35, 82.5f, 0), dot.position);
        Assert.True(goal.GetComponent<Collider2D>().enabled);
        Assert.Empty(errors);
    }

    [Fact]
    public void smallPartsDoTheirOneThing() {
        RectTransform canvas = scene();
        var ask = Scenes.askPanel(canvas);
        int ok = 0, clicks = 0, sized = 0, moved = 0;
        var okEvent = new UnityEvent(); okEvent.AddListener(() => ok++);
        AskPanelController.ButtonProperties[] okButton = { new AskPanelController.ButtonProperties("OK", okEvent) };
        // Showing the panel twice must leave one button, not two.
        ask.showPanel(okButton); frame(); ask.showPanel(okButton); frame();
        var buttons = ask.transform.Find("Buttons");
        Assert.True(active(ask) && buttons.childCount == 1);
        buttons.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.True(ok == 1 && !active(ask));
        // Once set to destroy on close, the panel is gone a frame after Close and compares equal
        // to null.
        ask.destroyOnClose();
        ask.transform.Find("Close").GetComponent<Button>().onClick.Invoke();
        frame();
        Assert.True(ask == null);

        var lurch = add<ButtonLurchController>(ui("Lurch", canvas));
        lurch.onClicked.AddListener(() => clicks++);
        var events = lurch.GetComponent<EventTrigger>();
        // Pointer down plays the lurch animation, and a click fires onClicked once.
        events.fire(EventTriggerType.PointerDown, null);
        Assert.True(lurch.GetComponent<Animation>().IsPlaying("Lurch"));
        events.fire(EventTriggerType.PointerClick, null);
        Assert.Equal(1, clicks);

        var trigger = add<Trigger2DEnterExitCallback>(canvas);
        Collider2D inside = null, other = add<BoxCollider2D>(ui("Other", canvas));
        trigger.onTriggerEnter2D.AddListener(c => inside = c);
        trigger.onTriggerExit2D.AddListener(c => inside = null);
        // Enter stores the collider and exit clears it again.
        canvas.SendMessage("OnTriggerEnter2D", other);
        Assert.Same(other, inside);
        canvas.SendMessage("OnTriggerExit2D", other);
        Assert.Null(inside);

        var content = ui("Content", canvas);
        var dimension = add<ContentDimensionChangeCallBack>(content);
        var position = add<ContentPositionChangeCallBack>(content);
        dimension.callTimes = position.callTimes = 2;
        dimension.onChange.AddListener(() => sized++);
        position.onChange.AddListener(() => moved++);
        frame();
        // Each pass changes both x and width. Both counters follow pass by pass (1, 2, 2), since
        // each callback stops after callTimes 2 and its component is destroyed.
        for (int i = 1; i <= 3; i++) {
            place(content, i, 0, i, 10);
            frames(3);
            Assert.True(sized == Mathf.Min(i, 2) && moved == sized);
        }
        Assert.True(dimension == null && position == null);

        var part = prefab("Part", () => ui("Part", null).gameObject).transform;
        part.localScale = new Vector3(2, 2, 1);
        var container = add<PrefabsContainer>(ui("Container", canvas));
        container.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        container.prefab = part;
        frame();
        // The spawned part must keep the prefab's local scale of 2, even inside a container scaled
        // by 0.5.
        Assert.Equal(new Vector3(2, 2, 1), container.transform.GetChild(0).localScale);

        var fps = Scenes.text("FPS", canvas, "");
        add<FPS>(fps);
        var timed = ui("Timed", canvas);
        var fill = ui("Top", ui("Counter", timed), typeof(Image)).GetComponent<Image>();
        var timer = add<TimelyDestroyObjectController>(timed);
        timer.duration = 1; timer.maximumTime = 2;
        frame(0.25f);
        // A 0.25 s frame shows FPS: 4 (1 / 0.25). The fill starts at 0.5, which is duration /
        // maximumTime.
        Assert.True(fps.text == "FPS: 4" && fill.fillAmount == 0.5f);
        Time.timeScale = 0;
        frame(0.25f);
        // The paused quarter second still lowers the fill by 0.25 / 2 = 0.125, so the countdown
        // ignores timeScale.
        Assert.Equal(0.375f, fill.fillAmount);
        Time.timeScale = 1;
        // After another half second, the object survives with 0.25 s of its duration left; the
        // next quarter-second frame ends it.
        frames(2, 0.25f);
        Assert.False(timer == null);
        frame(0.25f);
        Assert.True(timer == null);
        Assert.Empty(errors);
    }
}
