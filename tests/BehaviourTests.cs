/*
 * Runs the game's MonoBehaviours, StateMachineBehaviours and ScriptableObjects in the stub host
 * and checks their effects frame by frame. Each test builds GameObjects and sets public fields. It
 * then drives time with Host.Run, Host.Frame or Press, and feeds input and trigger messages
 * through Host.SetKey, Host.SetAxis, Host.SetMouse and Host.Send. Results are read back from
 * components, from statics such as Time.timeScale and CheckPoint.lastCheckpointReached, and from
 * the host's records of played sources, opened links and quit requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

// The author's components, each run in a GameObject as the engine runs it.
public class BehaviourTests : EngineTest
{
    /// <summary>
    /// xUnit makes a new test-class instance for each test, so this log starts empty every time;
    /// events built by Logs and added listeners write to it, which lets tests assert callback
    /// order.
    /// </summary>
    readonly List<string> log = new List<string>();

    /// <summary>
    /// The recorder starts with one empty event. Two Space presses about 1.5 s apart should set
    /// nextEventTime near 2 from the first press, then store the 1.5 s gap as that event's duration
    /// while appending a second event. The player starts at 1 s: "first" fires at 1 and "second"
    /// one duration later at 2. The extra listener logs that time as "2", and the queue disables
    /// itself after its last event.
    /// </summary>
    [Fact]
    public void ActionQueueRecordsJumpPressesAndPlaysItsActionsBackAtTheirTimes()
    {
        var recorder = new GameObject("recorder").AddComponent<ActionQueue>();
        recorder.recordMode = true;
        recorder.events = new List<ActionEvent> { new ActionEvent() };
        var player = new GameObject("player").AddComponent<ActionQueue>();
        player.events = new List<ActionEvent> {
            new ActionEvent { action = Logs(log, "first"), duration = 1f },
            new ActionEvent { action = Logs(log, "second") },
        };
        player.nextEventTime = 1f;
        // Added after Logs built the event, so it runs after "second" is logged.
        player.events[1].action.AddListener(() => log.Add(Math.Round(Time.time, 1).ToString()));
        Host.Run(2f, 0.02f);
        Press(KeyCode.Space, 0.01f);
        Host.Run(1.48f, 0.02f);
        Press(KeyCode.Space, 0.02f);

        Assert.Equal(2, recorder.events.Count);
        Assert.Equal(1.5f, recorder.events[0].duration, 3);
        Assert.Equal(2f, recorder.nextEventTime, 1);
        Assert.Equal(new[] { "first", "second", "2" }, log);
        Assert.False(player.enabled);
    }

    /// <summary>
    /// Same flow keyed to the music's clock. The music starts at 10 s, so the press after 1 s of
    /// frames is recorded at 11. The player fires at music times 11 and 11.5 (11 plus the first
    /// event's 0.5 duration), not at a Time.time near 1.
    /// </summary>
    [Fact]
    public void ActionQueueWithAPlayingMusicSourceRecordsAndPlaysBackAtTheMusicsTime()
    {
        var music = new GameObject("music").AddComponent<AudioSource>();
        music.clip = Clip("track", 60f);
        music.time = 10f;
        music.Play();
        var recorder = new GameObject("recorder").AddComponent<ActionQueue>();
        recorder.recordMode = true;
        recorder.events = new List<ActionEvent>();
        var player = new GameObject("player").AddComponent<ActionQueue>();
        player.events = new List<ActionEvent> {
            new ActionEvent { action = new UnityEvent(), duration = 0.5f }, new ActionEvent { action = new UnityEvent() } };
        player.nextEventTime = 11f;
        recorder.musicTime = player.musicTime = music;
        foreach (var e in player.events) e.action.AddListener(() => log.Add(Math.Round(music.time, 1).ToString()));
        Host.Run(1f, 0.02f);
        Press(KeyCode.Space, 0.02f);
        Host.Run(1.48f, 0.02f);
        Press(KeyCode.Space, 0.02f);

        Assert.Equal(11f, recorder.nextEventTime, 1);
        Assert.Equal(1.5f, recorder.events[0].duration, 3);
        Assert.Equal(new[] { "11", "11.5" }, log);
    }

    /// <summary>
    /// On enter, "both" is in both lists yet ends inactive, so deactivations must come after
    /// activations; the null entries are expected to be passed over without error. Exit then
    /// reverses a and b, and each event fires once.
    /// </summary>
    [Fact]
    public void ActivatorTriggerSwitchesItsListsOnEnterAndExitThenFiresItsEvents()
    {
        GameObject a = new GameObject("a"), b = new GameObject("b"), both = new GameObject("both");
        a.SetActive(false);
        var trigger = new GameObject("trigger").AddComponent<ActivatorTrigger>();
        trigger.activationsOnEnter = new[] { a, null, both };
        trigger.deactivationsOnEnter = new[] { b, both };
        trigger.eventsOnEnter = Logs(log, "enter");
        trigger.activationsOnExit = new[] { b };
        trigger.deactivationsOnExit = new GameObject[] { null, a };
        trigger.eventsOnExit = Logs(log, "exit");

        Host.Send(trigger.gameObject, "OnTriggerEnter");
        Assert.Equal(new[] { true, false, false }, new[] { a.activeSelf, b.activeSelf, both.activeSelf });
        Host.Send(trigger.gameObject, "OnTriggerExit");
        Assert.Equal(new[] { false, true }, new[] { a.activeSelf, b.activeSelf });
        Assert.Equal(new[] { "enter", "exit" }, log);
    }

    /// <summary>
    /// The behaviours are driven by hand, with default state info and layer 0; the face is a child
    /// of the animator's object.
    /// </summary>
    [Fact]
    public void StateBehavioursDriveTheAnimatorsParametersAndBlendShapes()
    {
        var animator = new GameObject("rabbit").AddComponent<Animator>();
        var skin = new GameObject("face").AddComponent<SkinnedMeshRenderer>();
        skin.transform.SetParent(animator.transform);

        var talking = ScriptableObject.CreateInstance<AnimationTrigger>();
        talking.param = "Talking";
        talking.OnStateEnter(animator, default, 0);
        Assert.True(animator.GetBool(Animator.StringToHash("Talking")));
        talking.OnStateExit(animator, default, 0);
        Assert.False(animator.GetBool(Animator.StringToHash("Talking")));

        var blink = ScriptableObject.CreateInstance<BlinkBlendshape>();
        blink.minBlinkDuration = blink.maxBlinkDuration = 0.2f;
        blink.OnStateEnter(animator, default, 0);
        var weights = new List<float>();
        for (int i = 0; i < 24; i++)
        {
            Host.Frame();
            blink.OnStateUpdate(animator, default, 0);
            weights.Add(skin.GetBlendShapeWeight(0));
        }
        // A first-frame weight of 1000/60 matches a 1/60 s frame at 1000 per second, that is 0 to
        // 100 in 0.1 s, half the 0.2 s blink; it is shut by frame 10 and open again by frame 23.
        Assert.Equal(1000f / 60f, weights[0], 2);
        Assert.Equal(100f, weights[10]);
        Assert.Equal(0f, weights[23]);

        animator.SetFloat(Animator.StringToHash("Speed"), 1f);
        var sine = ScriptableObject.CreateInstance<SinusoidalSpeedBehaviour>();
        sine.speedParameter = "Speed"; sine.moveParameter = "Move"; sine.timeParameter = "Phase";
        sine.speedOffset = 0.5f; sine.magnitudeMultiplier = 2f; sine.dampTime = 0.2f;
        sine.OnStateEnter(animator, default, 0);
        Host.Frame(0.1f);
        sine.OnStateUpdate(animator, default, 0);
        // The phase after one 0.1 s frame, 0.15, matches (Speed 1 + speedOffset 0.5) × 0.1; Move
        // is the sine of that phase taken in turns, sin(0.15 × 2π).
        Assert.Equal(0.15f, animator.GetFloat(Animator.StringToHash("Phase")), 4);
        Assert.Equal(Mathf.Sin(0.15f * 2f * Mathf.PI), animator.GetFloat(Animator.StringToHash("Move")), 4);

        var copy = skin.gameObject.AddComponent<CopyParamToBlendshape>();
        copy.anim = animator; copy.skinnedMeshRenderer = skin; copy.parameterName = "Phase"; copy.blendShapeIndex = 3;
        // One frame copies the Phase parameter, 0.15, straight into blend shape 3.
        Host.Frame();
        Assert.Equal(0.15f, skin.GetBlendShapeWeight(3), 4);
    }

    /// <summary>
    /// Presses K, Space, K. AnyKeyAction fires only for the first press, the fireOnce KeyEvent only
    /// for the first K, and the other KeyEvent for both Ks; within a frame the labels follow the
    /// order in which the components were added.
    /// </summary>
    [Fact]
    public void KeyComponentsFireOnTheirKeys()
    {
        var any = new GameObject("any").AddComponent<AnyKeyAction>();
        any.anyKeyPressedEvent = Logs(log, "any");
        var once = new GameObject("once").AddComponent<KeyEvent>();
        once.keyCode = KeyCode.K; once.action = Logs(log, "once");
        var every = new GameObject("every").AddComponent<KeyEvent>();
        every.keyCode = KeyCode.K; every.fireOnce = false; every.action = Logs(log, "every");
        Host.Frame();
        Press(KeyCode.K);
        Press(KeyCode.Space);
        Press(KeyCode.K);
        Assert.Equal(new[] { "any", "once", "every", "every" }, log);

        new GameObject("esc").AddComponent<EscToQuit>();
        // Holding Escape for one frame is enough for EscToQuit to set the host's quit flag.
        Host.SetKey(KeyCode.Escape, true);
        Host.Frame();
        Assert.True(Host.quitRequested);
    }

    /// <summary>
    /// Compares by distance, so float drift from rotations and stepping stays within the tolerance;
    /// the failure message shows both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True((expected - actual).magnitude <= tolerance, expected + " != " + actual);

    /// <summary>
    /// A yaw of 90° maps local (x, y, z) to world (z, y, −x), so velocity (1, 2, 3) becomes (3, 2,
    /// −1) and (0, 0, 10) for 1 s moves the mover to (10, 0, 0). The spinner turns 90° about up in
    /// 1 s, so its forward becomes right, and its rotation copy follows. A Rotator with no
    /// localAxis set keeps its rotation exactly.
    /// </summary>
    [Fact]
    public void MoversMoveAndTurnInTheirOwnAxesEachFixedStep()
    {
        var turned = Quaternion.Euler(0f, 90f, 0f);
        var body = new GameObject("body").AddComponent<ConstantRigidbodyVelocity>();
        body.transform.rotation = turned;
        body.velocity = new Vector3(1f, 2f, 3f);
        var mover = new GameObject("mover").AddComponent<ConstantVelocity>();
        mover.transform.rotation = turned;
        mover.velocity = new Vector3(0f, 0f, 10f);
        var spinner = new GameObject("spinner").AddComponent<Rotator>();
        spinner.localAxis = Vector3.up;
        spinner.angularSpeed = 90f;
        var unset = new GameObject("unset axis").AddComponent<Rotator>();
        unset.transform.rotation = turned;
        unset.angularSpeed = 90f;
        var rotationCopy = new GameObject("rotation copy").AddComponent<CopyRotation>();
        rotationCopy.source = spinner.transform;
        Host.Run(1f, 0.02f);
        Near(new Vector3(3f, 2f, -1f), body.GetComponent<Rigidbody>().velocity);
        Near(new Vector3(10f, 0f, 0f), mover.transform.position);
        Near(Vector3.right, spinner.transform.forward);
        Near(Vector3.right, rotationCopy.transform.forward);
        Assert.Equal(turned, unset.transform.rotation);
        // ignoreUpDown drops the vertical part, leaving (3, 0, −1).
        body.ignoreUpDown = true;
        Host.Run(0.02f, 0.02f);
        Near(new Vector3(3f, 0f, -1f), body.GetComponent<Rigidbody>().velocity);

        var copier = new GameObject("copier");
        copier.SetActive(false);
        var copy = copier.AddComponent<CopyTransform>();
        copy.target = mover.transform;
        copy.copyRotation = false;
        // CopyTransform is added while inactive. On activation it snaps to the target at once,
        // before any frame, and with copyRotation false its rotation stays at identity.
        copier.SetActive(true);
        Near(mover.transform.position, copier.transform.position);
        Assert.Equal(Quaternion.identity, copier.transform.rotation);
        Host.Run(0.02f, 0.02f);
        Near(mover.transform.position, copier.transform.position);
    }

    [Fact]
    public void BodiesSpinWithTheWheelAndFaceTheirHorizontalMotion()
    {
        var wheel = new GameObject("wheel", typeof(Rigidbody)).AddComponent<ExampleWheelController>();
        wheel.acceleration = 100f;
        wheel.motionVectorRenderer = wheel.gameObject.AddComponent<MeshRenderer>();
        // The wheel's output is read from its renderer's material by property ID.
        int motion = Shader.PropertyToID("_MotionAmount");
        Host.SetKey(KeyCode.UpArrow, true);
        Host.Frame();
        Assert.Equal(0.02f, wheel.motionVectorRenderer.material.GetFloat(motion), 4);
        Host.Run(0.5f);
        Assert.Equal(0.25f, wheel.motionVectorRenderer.material.GetFloat(motion));

        // Straight-down motion and a horizontal 4 along x both leave the facer at identity, while
        // 10 along x turns its forward to +x within 2 s.
        var facer = new GameObject("facer").AddComponent<FaceMovementDir>();
        var rb = facer.GetComponent<Rigidbody>();
        rb.velocity = new Vector3(0f, -20f, 0f);
        Host.Run(1f);
        rb.velocity = new Vector3(4f, 0f, 0f);
        Host.Run(1f);
        Assert.Equal(Quaternion.identity, facer.transform.rotation);
        rb.velocity = new Vector3(10f, 0f, 0f);
        Host.Run(2f);
        Near(Vector3.right, facer.transform.forward);
    }

    /// <summary>
    /// The target's velocity starts at zero, so after 3 s the camera rests at zoomInOffset with the
    /// 10° pitch of zoomInAngle. Switching to a distant still target keeps that pitch on the next
    /// frame. At 10 units per second for 8 s the camera reaches the zoom-out height 4 and pitch 30.
    /// </summary>
    [Fact]
    public void FollowCamZoomsOutWithTheTargetsSpeedAndACameraZoneEasesItsSettings()
    {
        var target = new GameObject("target").AddComponent<ConstantVelocity>();
        var cam = new GameObject("camera").AddComponent<FollowCam>();
        cam.target = target.transform;
        cam.zoomInOffset = new Vector3(0f, 2f, -4f);
        cam.zoomOutOffset = new Vector3(0f, 4f, -8f);
        cam.zoomInAngle = new Vector3(10f, 0f, 0f);
        cam.zoomOutAngle = new Vector3(30f, 0f, 0f);
        Host.Run(3f, 0.02f);
        Near(new Vector3(0f, 2f, -4f), cam.transform.position);
        Assert.Equal(10f, cam.transform.rotation.eulerAngles.x, 2);
        var still = new GameObject("still").transform;
        still.position = new Vector3(0f, 0f, 100f);
        cam.SetTarget(still);
        Host.Frame(0.02f);
        Assert.Equal(10f, cam.transform.rotation.eulerAngles.x, 2);
        cam.SetTarget(target.transform);
        target.velocity = new Vector3(0f, 0f, 10f);
        Host.Run(8f, 0.02f);
        Assert.Equal(4f, cam.transform.position.y, 2);
        Assert.Equal(30f, cam.transform.rotation.eulerAngles.x, 2);

        var zone = new GameObject("zone").AddComponent<CameraZone>();
        zone.camPosLerp = 2f;
        zone.rotation = new Vector3(0f, 90f, 0f);
        Host.Send(zone.gameObject, "OnTriggerStay");
        // 9.84 is 10 + (2 − 10) × 0.02, one 0.02 step from 10 toward the zone's 2; yaw moves only
        // a little toward 90. Once disabled, the zone changes nothing.
        Assert.Equal(9.84f, cam.camPosLerp, 4);
        Assert.InRange(cam.transform.rotation.eulerAngles.y, 0.1f, 5f);
        zone.enabled = false;
        Host.Send(zone.gameObject, "OnTriggerStay");
        Assert.Equal(9.84f, cam.camPosLerp, 4);
    }

    /// <summary>
    /// The pivot starts pitched 20° with the camera 10 units behind it. Both axes at 1 for 5 s
    /// raise yaw past 30° and pin pitch at 45°, while the pivot eases onto the target and the
    /// camera faces it. Vertical −1 then pins pitch at 15°.
    /// </summary>
    [Fact]
    public void OrbitCameraTurnsWithAxesAndRightDragWithinItsPitchAndEasesToItsTarget()
    {
        var orbit = new GameObject("pivot").AddComponent<OrbitCamera>();
        orbit.transform.rotation = Quaternion.Euler(20f, 0f, 0f);
        orbit.camTran = new GameObject("camera").transform;
        orbit.camTran.SetParent(orbit.transform, false);
        orbit.camTran.localPosition = new Vector3(0f, 0f, -10f);
        orbit.target = new GameObject("target").transform;
        orbit.target.position = new Vector3(5f, 0f, 0f);
        Host.SetAxis("Horizontal", 1f);
        Host.SetAxis("Vertical", 1f);
        Host.Run(5f);
        Assert.True(orbit.transform.rotation.eulerAngles.y > 30f);
        Assert.Equal(45f, orbit.transform.rotation.eulerAngles.x, 2);
        Near(orbit.target.position, orbit.transform.position);
        Near((orbit.transform.position - orbit.camTran.position).normalized, orbit.camTran.forward);
        Host.SetAxis("Vertical", -1f);
        Host.Run(5f);
        Assert.Equal(15f, orbit.transform.rotation.eulerAngles.x, 2);

        Host.SetAxis("Horizontal", 0f);
        Host.SetAxis("Vertical", 0f);
        Host.Run(5f);
        float yaw = orbit.transform.rotation.eulerAngles.y;
        // With the right mouse held, a move of a tenth of the screen width turns yaw by 18°, that
        // is 180° per full width; % 360 keeps the expectation in eulerAngles' 0 to 360 range.
        Host.SetKey(KeyCode.Mouse1, true);
        Host.SetMouse(Screen.width * 0.1f, 0f);
        Host.Frame();
        Assert.Equal((yaw + 18f) % 360f, orbit.transform.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void ScreenShakeJittersWithinItsShakeWhichDecaysToRest()
    {
        // The adds give 1 + 0.5 = 1.5. SetMinScreenShake(1) leaves that, being already above, and
        // SetMinScreenShake(2) raises it to 2. One frame offsets the camera by a nonzero amount up
        // to 2 and decays the shake; after 2 s the shake is 0 and the offset is gone.
        var shake = new GameObject("camera").AddComponent<ScreenShake>();
        shake.AddScreenShake(1f);
        shake.AddScreenShake(0.5f);
        shake.SetMinScreenShake(1f);
        Assert.Equal(1.5f, shake.shake);
        shake.SetMinScreenShake(2f);
        Host.Frame();
        Assert.InRange(shake.transform.localPosition.magnitude, 1e-6f, 2f);
        Assert.True(shake.shake < 2f);
        Host.Run(2f);
        Assert.Equal(0f, shake.shake);
        Assert.Equal(Vector3.zero, shake.transform.localPosition);
    }

    [Fact]
    public void CheckPointIsReachedOnceAndPlaysItsSound()
    {
        // lastCheckpointReached is static and keeps its value between tests, so it is reset first.
        // The second stay must not replay the sound: one play, and the disabled AudioSource is
        // switched on.
        CheckPoint.lastCheckpointReached = 0;
        var go = new GameObject("checkpoint");
        var sound = go.AddComponent<AudioSource>();
        sound.enabled = false;
        var checkpoint = go.AddComponent<CheckPoint>();
        checkpoint.spawnPoint = go.transform;
        checkpoint.checkpointValue = 3;
        Host.Frame();
        Host.Send(go, "OnTriggerStay");
        Host.Send(go, "OnTriggerStay");
        Assert.True(checkpoint.entered && sound.enabled);
        Assert.Same(sound, Host.played.Single());
        Assert.Equal(3, CheckPoint.lastCheckpointReached);
    }

    [Fact]
    public void PauserStopsTimeAndTheMusicUntilTheNextPressAndPlayOffsetStartsTheClipPartway()
    {
        var music = new GameObject("music").AddComponent<AudioSource>();
        music.clip = Clip("tune", 10f);
        var offset = music.gameObject.AddComponent<PlayOffset>();
        // A delay of 2 makes the clip play from 2 s on the first frame. Each P press toggles:
        // first timeScale 0 with the music stopped, then 1 with it playing again, each with its
        // event. The random offset need only land inside the 10 s clip and away from 0.
        offset.delay = 2f;
        var pauser = new GameObject("pauser").AddComponent<Pauser>();
        pauser.music = music;
        pauser.pauseEvent = Logs(log, "pause");
        pauser.resumeEvent = Logs(log, "resume");
        Host.Frame();
        Assert.True(music.isPlaying);
        Assert.Equal(2f, music.time);

        Press(KeyCode.P);
        Assert.True(pauser.paused);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(music.isPlaying);
        Press(KeyCode.P);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(music.isPlaying);
        Assert.Equal(new[] { "pause", "resume" }, log);

        var random = new GameObject("random");
        random.AddComponent<AudioSource>().clip = music.clip;
        random.AddComponent<PlayOffset>().useRandomOffset = true;
        Host.Frame();
        Assert.InRange(random.GetComponent<AudioSource>().time, 0f, 10f);
        Assert.NotEqual(0f, random.GetComponent<AudioSource>().time);
    }

    /// <summary>
    /// The event fires about 1 s after enabling: nothing by 0.9 s, once by 1.1 s. Disabling at 0.5
    /// s cancels that wait. At timeScale 0 no time passes for the wait, so the count stays at one
    /// until 1.1 s of normal time gives the second.
    /// </summary>
    [Fact]
    public void DelayedEventFiresAfterEachEnableUnlessDeactivatedAndWaitsOutAPause()
    {
        var go = new GameObject("delayed");
        go.SetActive(false);
        go.AddComponent<DelayedEvent>().events = Logs(log, "fired");
        go.SetActive(true);
        Host.Run(0.9f);
        Assert.Empty(log);
        Host.Run(0.2f);
        Assert.Single(log);
        go.SetActive(false);
        go.SetActive(true);
        Host.Run(0.5f);
        go.SetActive(false);
        go.SetActive(true);
        Time.timeScale = 0f;
        Host.Run(2f);
        Assert.Single(log);
        Time.timeScale = 1f;
        Host.Run(1.1f);
        Assert.Equal(2, log.Count);
    }

    [Fact]
    public void DiscPopulatorPlacesCopiesOnTheGroundInItsRingAndClearsThem()
    {
        // The ground box spans x 0 to 500 and tops out at y 0.5. All 40 rocks land 5 to 10 from
        // the origin on the x ≥ 0 half, so points off the ground must not be kept. A y of −1.5
        // fits the top at 0.5 plus depth −1 times scale 2. Generate is non-public, hence the call
        // through reflection.
        var ground = new GameObject("ground").AddComponent<BoxCollider>();
        ground.center = new Vector3(250f, 0f, 0f);
        ground.size = new Vector3(500f, 1f, 1000f);
        var disc = new GameObject("disc").AddComponent<DiscPopulator>();
        disc.prefab = Host.Prefab("rock").transform;
        disc.groundLayerMask = 1;
        disc.amount = 40; disc.minRadius = 5f; disc.maxRadius = 10f;
        disc.minScale = disc.maxScale = 2f;
        disc.minDepth = disc.maxDepth = -1f;
        typeof(DiscPopulator).GetMethod("Generate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(disc, null);
        Assert.Equal(40, disc.transform.childCount);
        for (int i = 0; i < 40; i++)
        {
            var rock = disc.transform.GetChild(i);
            Assert.InRange(new Vector2(rock.position.x, rock.position.z).magnitude, 4.99f, 10.01f);
            Assert.True(rock.position.x >= 0f);
            Assert.Equal(-1.5f, rock.position.y, 4);
            Assert.Equal(Vector3.one * 2f, rock.localScale);
        }
        disc.ClearChildren();
        Assert.Equal(0, disc.transform.childCount);
    }

    [Fact]
    public void TextComponentsGrowDotsRevealCharactersAndShowTheirCanvas()
    {
        var dots = new GameObject("dots").AddComponent<DotsGrow>();
        dots.maxDots = 3;
        var loader = new GameObject("loading", typeof(Text)).AddComponent<TextLoader>();
        loader.fullText = "ab";
        // DotsGrow has to run on unscaled time, since timeScale is 0 while each 1.02 s step still
        // changes the text; with maxDots 3 it cycles through three states and wraps to empty.
        Time.timeScale = 0f;
        var texts = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            Host.Run(1.02f);
            texts.Add(dots.GetComponent<Text>().text);
        }
        Assert.Equal(new[] { ".", "..", "" }, texts);

        // At 0.5 s per step the lime span grows by one character of "ab", then the colour tag
        // empties and the reveal starts again; the first sample, taken before any step, is
        // skipped.
        Time.timeScale = 1f;
        texts.Clear();
        for (int i = 0; i < 5; i++)
        {
            texts.Add(loader.GetComponent<Text>().text);
            Host.Run(0.5f);
        }
        Assert.Equal(new[] { "<color=lime>a</color>b", "<color=lime>ab</color>", "<color=lime></color>ab", "<color=lime>a</color>b" }, texts.Skip(1));

        var go = new GameObject("canvas");
        go.SetActive(false);
        // The canvas is disabled before EnableCanvasOnAwake is added, and activating the object
        // turns it on.
        go.AddComponent<Canvas>().enabled = false;
        go.AddComponent<EnableCanvasOnAwake>();
        go.SetActive(true);
        Assert.True(go.GetComponent<Canvas>().enabled);
    }

    /// <summary>
    /// The literal backslash-n in the message becomes a real newline. The text is parented under
    /// the Texter, coloured with messageColor, starts at the mouth's height 2 and is 0.5 higher
    /// after 1 s. AmendMessage swaps its text in place, and it is destroyed by about 5 s. With
    /// onlyOne, a second Speak leaves just the "Two" text.
    /// </summary>
    [Fact]
    public void SpeakerShowsARisingTextAtItsSpeechOriginThatAmendsReplacesAndExpires()
    {
        new GameObject("camera").AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
        var texter = new GameObject("texter").AddComponent<Texter>();
        texter.textPrefab = Host.Prefab("speech", typeof(Text), typeof(FollowText)).GetComponent<FollowText>();
        var speaker = new GameObject("rabbit").AddComponent<Speaker>();
        speaker.transform.position = new Vector3(1f, 0f, 0f);
        speaker.speechOrigin = new GameObject("mouth").transform;
        speaker.speechOrigin.position = new Vector3(1f, 2f, 0f);
        speaker.messageColor = new Color(1f, 0f, 0f);
        speaker.onlyOne = true;
        speaker.Speak("Hello\\nthere");
        Host.Frame();
        var first = speaker.lastFollowText;
        var text = first.GetComponent<Text>();
        Assert.Same(texter.transform, first.transform.parent);
        Assert.Equal("Hello\nthere", text.text);
        Assert.Equal(speaker.messageColor, text.color);
        Host.Run(1f);
        Assert.Equal(2.5f, first.transform.position.y, 1);
        speaker.AmendMessage("Bye");
        Assert.Equal("Bye", text.text);
        Host.Run(4.1f);
        Assert.True(first == null);

        speaker.Speak("One");
        speaker.Speak("Two", 1f);
        Host.Frame();
        Assert.Equal(new[] { "Two" }, Host.Find<FollowText>().Select(f => f.GetComponent<Text>().text));
    }

    /// <summary>
    /// Two child copies of the Text are made, shadow first and highlight second, each with its own
    /// font and colour and taking the new text on the next frame. The copies carry no LayerText, so
    /// they add no layers of their own, and disabling or enabling the component hides or shows them
    /// at once.
    /// </summary>
    [Fact]
    public void LayerTextAddsShadowAndHighlightLayersThatFollowItsTextAndVisibility()
    {
        var canvas = new GameObject("canvas", typeof(RectTransform));
        var title = new GameObject("title", typeof(RectTransform), typeof(Text));
        title.transform.SetParent(canvas.transform);
        var layers = title.AddComponent<LayerText>();
        layers.shadowFont = new Font("shadow");
        layers.shadowColor = new Color(0f, 0f, 0f);
        layers.highlightFont = new Font("highlight");
        layers.highlightColor = new Color(1f, 1f, 0f);
        Host.Frame();
        title.GetComponent<Text>().text = "Score";
        Host.Frame();
        var copies = Enumerable.Range(0, 2).Select(i => title.transform.GetChild(i).GetComponent<Text>()).ToArray();
        Assert.Equal(new[] { "shadow", "highlight" }, copies.Select(c => c.font.name));
        Assert.Equal(new[] { layers.shadowColor, layers.highlightColor }, copies.Select(c => c.color));
        Assert.All(copies, c => Assert.Equal("Score", c.text));
        Assert.All(copies, c => Assert.Null(c.GetComponent<LayerText>()));
        layers.enabled = false;
        Assert.All(copies, c => Assert.False(c.enabled));
        layers.enabled = true;
        Assert.All(copies, c => Assert.True(c.enabled));
    }

    /// <summary>
    /// LevelLoader asks for scene 3, which the registered builder makes at the end of the frame;
    /// ReplayLevel then reloads the active scene, again 3.
    /// </summary>
    [Fact]
    public void LoadersLoadTheirSceneOrTheActiveOneAgain()
    {
        Host.RegisterScene(3, () => log.Add("scene 3"));
        new GameObject("loader").AddComponent<LevelLoader>().sceneToLoad = 3;
        Host.Frame();
        new GameObject("replay").AddComponent<ReplayLevel>();
        Host.Frame();
        Assert.Equal(new[] { "scene 3", "scene 3" }, log);
        Assert.Equal(3, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Local positions must lie within the x–y ellipse of radii 2 and 1 with z at 0, even though
    /// the z radius is 5, and differ after each 1 s interval. A negative blend value drives shape 0
    /// and a positive one shape 1, at |value| × 100. So −0.5 gives 50 on shape 0, and 0.5 moves the
    /// 50 to shape 1.
    /// </summary>
    [Fact]
    public void SwayAndBlendShapesEaseBetweenRandomTargets()
    {
        var sway = new GameObject("sway").AddComponent<LocalSway>();
        sway.radius = new Vector3(2f, 1f, 5f);
        sway.intervalRange = new Vector2(1f, 1f);
        var skin = new GameObject("face").AddComponent<SkinnedMeshRenderer>();
        var blend = skin.gameObject.AddComponent<RandomBlendshape>();
        blend.minValue = blend.maxValue = -0.5f;
        blend.minInterval = blend.maxInterval = 1f;
        var seen = new HashSet<Vector3>();
        for (int i = 0; i < 3; i++)
        {
            Host.Run(1f);
            var p = sway.transform.localPosition;
            Assert.True(p.x * p.x / 4f + p.y * p.y <= 1.0001f && p.z == 0f);
            seen.Add(p);
        }
        Assert.Equal(3, seen.Count);
        Assert.Equal(new[] { 50f, 0f }, new[] { skin.GetBlendShapeWeight(0), skin.GetBlendShapeWeight(1) }.Select(w => MathF.Round(w)));
        blend.minValue = blend.maxValue = 0.5f;
        Host.Run(2f);
        Assert.Equal(new[] { 0f, 50f }, new[] { skin.GetBlendShapeWeight(0), skin.GetBlendShapeWeight(1) }.Select(w => MathF.Round(w)));
    }

    /// <summary>
    /// With no list, RandomQuote gives null. The dump joins the quotes with a newline, and grabbing
    /// splits on newlines and drops the empty lines.
    /// </summary>
    [Fact]
    public void QuotesPickJoinAndSplit()
    {
        var quotes = ScriptableObject.CreateInstance<Quotes>();
        Assert.Null(quotes.RandomQuote());
        quotes.quotes = new List<string> { "Hop", "Skip" };
        Assert.Contains(quotes.RandomQuote(), quotes.quotes);
        quotes.DumpToString();
        Assert.Equal("Hop\nSkip", quotes.textDump);
        quotes.textDump = "Jump\n\nHop\n";
        quotes.GrabFromString();
        Assert.Equal(new[] { "Jump", "Hop" }, quotes.quotes);
    }

    /// <summary>
    /// Globals.Reset clears inDialogue, and SetNativeResolution sets 1920 × 1080 full screen as
    /// soon as it is added. OpenLink opens the url on both calls but asks to quit only once
    /// quitOnOpen is set.
    /// </summary>
    [Fact]
    public void AppComponentsResetGlobalsSetTheResolutionAndOpenLinks()
    {
        Globals.inDialogue = true;
        Globals.Reset();
        Assert.False(Globals.inDialogue);
        new GameObject("screen").AddComponent<SetNativeResolution>();
        Assert.Equal(new[] { 1920, 1080 }, new[] { Screen.width, Screen.height });
        Assert.True(Screen.fullScreen);

        var link = new GameObject("link").AddComponent<OpenLink>();
        link.url = "https://example.org/";
        link.Open();
        Assert.False(Host.quitRequested);
        link.quitOnOpen = true;
        link.Open();
        Assert.Equal(new[] { link.url, link.url }, Host.openedURLs);
        Assert.True(Host.quitRequested);
    }
}
