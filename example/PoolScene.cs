/*
 * Registers one builder per build index with Host. The table's builder creates every object, wires
 * each component's fields by hand, and keeps in static fields the parts that Program's commands
 * act on. Start has to register before it loads. Build makes the canvas and the LevelController
 * before BuildMenu, and BuildMenu sets menu and options before NameField and OptionSlider parent
 * objects under them. Each build of the table scene overwrites every static field with the new
 * scene's parts.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code, wired as the game's scenes wire the scripts: build index 0
/// starts the game with a LevelLoader, build index 1 is the pool table with its menu.
/// </summary>
public static class PoolScene
{
    public const int Table = 1;

    // Parts of the current pool scene that the host's commands reach.
    public static GameObject menu, options;
    public static PrefsBoolean singlePlayerPref;
    public static SetPlayerPrefsText player1Name, player2Name;
    public static Slider poolSlider, tableSlider, thresholdSlider;
    /// <summary>
    /// Only the first of the six holes; Program's sink command triggers this one.
    /// </summary>
    public static Hole hole;
    public static BunnyRecycler recycler;

    public static void Register()
    {
        // Scene 0 holds only a LevelLoader aimed at the table's build index; the builder is an
        // Action, so the assignment's value is dropped.
        Host.RegisterScene(0, () => new GameObject("Loader").AddComponent<LevelLoader>().sceneToLoad = Table);
        Host.RegisterScene(Table, Build);
    }

    // Loads build index 0 as the game starts and runs until the pool scene has started.
    public static void Start()
    {
        Screen.SetResolution(1280, 720, false);
        // Has to come before the load: Host.LoadScene calls scenes[activeScene], which throws for
        // a build index that was never registered.
        Register();
        SceneManager.LoadSceneAsync(0);
        // Host.Frame builds a requested scene only at its end, and that scene's scripts get Start
        // in the next frame, so getting from scene 0 to a started table takes more than one frame.
        for (int i = 0; i < 3; i++) Host.Frame();
    }

    static readonly Color[] colors = {
        new Color(1f, 1f, 1f), new Color(1f, 0.85f, 0f), new Color(0f, 0.3f, 1f), new Color(1f, 0f, 0f),
        new Color(0.5f, 0f, 0.7f), new Color(1f, 0.5f, 0f), new Color(0f, 0.6f, 0.2f), new Color(0.5f, 0f, 0f),
        new Color(0f, 0f, 0f),
    };

    public static void Build()
    {
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.transform.position = new Vector3(0f, 23f, 0f);
        camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);

        var table = new GameObject("Table").transform;
        var particles = new GameObject("Recycler particles").AddComponent<ParticleSystem>();
        new GameObject("Sound player").AddComponent<ProcAudioSource>();

        // Host never runs a prefab, so this Bunny gets no Awake or Start; only its copies start
        // active.
        var bunny = Host.Prefab("Bunny", typeof(MeshRenderer), typeof(BoxCollider), typeof(Bunny));
        bunny.layer = Layers.BUNNY;
        var prefabBunny = bunny.GetComponent<Bunny>();
        prefabBunny.rb = bunny.GetComponent<Rigidbody>();
        prefabBunny.meshRenderer = bunny.GetComponent<MeshRenderer>();
        prefabBunny.canHaveBabiesWithLayerMask = 1 << Layers.BUNNY;

        var cue = new GameObject("Cue ball", typeof(BoxCollider), typeof(LineRenderer), typeof(CueBall));
        cue.layer = Layers.CUEBALL;
        cue.transform.position = new Vector3(-5f, 3f, 0f);
        var cueBall = cue.GetComponent<CueBall>();
        cueBall.rb = cue.AddComponent<Rigidbody>();
        cueBall.lineRenderer = cue.GetComponent<LineRenderer>();
        cueBall.lineRenderer.enabled = false;
        cue.SetActive(false);

        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        var playerPanel = Panel("Player panel", canvas.transform);
        var gameOverPanel = Panel("Game over panel", canvas.transform);
        var fader = Label("Player fader", canvas.transform);
        fader.gameObject.AddComponent<UIAlphaFader>();
        var topMessage = Host.Prefab("Top message", typeof(Text), typeof(UIAlphaFader)).GetComponent<Text>();

        var level = new GameObject("Level").AddComponent<LevelController>();
        level.cueBallRb = cueBall.rb;
        level.recyclerPS = particles;
        level.table = table;
        level.bunnyPrefab = prefabBunny;
        // Ball numbers 0 to 8 take colors 0 to 8, and 9 to 15 wrap onto 1 to 7: i = 9 gives
        // colors[1] and i = 15 gives colors[7], so the index stays within the nine entries.
        level.bunnyColors = Enumerable.Range(0, 16).Select(i => colors[i > 8 ? i - 8 : i]).ToArray();
        level.bunnyMaterials = Enumerable.Range(0, 16).Select(i => new Material((Shader)null) { name = "Bunny " + i }).ToArray();
        level.suiteNames = new[] { "undecided", "solids", "stripes" };
        // Each clip is 44100 mono samples at 44100 Hz, so one second long, with no sample data
        // written.
        level.bunnyClips = new[] { "squeak", "boing", "pop" }.Select(n => AudioClip.Create(n, 44100, 1, 44100, false)).ToArray();
        level.mainCanvas = canvas.GetComponent<Canvas>();
        level.playerPanel = playerPanel;
        level.playerTitle = Label("Player title", playerPanel.transform);
        level.playerSubtitle = Label("Player subtitle", playerPanel.transform);
        level.playerFader = fader;
        level.gameOverPanel = gameOverPanel;
        level.gameOverTitle = Label("Game over title", gameOverPanel.transform);
        level.gameOverSubtitle = Label("Game over subtitle", gameOverPanel.transform);
        level.topMessagePrefab = topMessage;
        level.topMessageContainer = Panel("Top messages", canvas.transform).transform;
        gameOverPanel.SetActive(false);

        BuildMenu(canvas.transform, level);

        // The rack: a triangle of spots with the ball numbers 1 to 15, shuffled by the level.
        level.randomizedStartPositions = Enumerable.Range(0, 15).Select(i =>
        {
            // Triangular numbering: row is the largest r with r(r+1)/2 <= i, and place is the
            // offset in that row. i = 3 gives sqrt(25) = 5, so row 2, place 0; i = 14 gives
            // sqrt(113) ≈ 10.63, so row 4, place 4.
            int row = (int)((Math.Sqrt(8 * i + 1) - 1) / 2), place = i - row * (row + 1) / 2;
            var spot = new GameObject("Rack spot " + (i + 1)).AddComponent<BunnyStart>();
            spot.ballNumber = i + 1;
            // Rows step 1 unit along X from x = 4, and each row is centred on z = 0 with spots 1.1
            // apart: row 2 gets z = -1.1, 0 and 1.1, row 4 runs from -2.2 to 2.2.
            spot.transform.position = new Vector3(4f + row, 3f, (place - row / 2f) * 1.1f);
            return spot;
        }).ToArray();

        // Six holes, x at -9.5, 0 and 9.5 crossed with z at -4.75 and 4.75; x is the outer loop,
        // so the first hole made is at x -9.5, z -4.75.
        foreach (var x in new[] { -9.5f, 0f, 9.5f })
            foreach (var z in new[] { -4.75f, 4.75f })
            {
                var h = new GameObject("Hole", typeof(BoxCollider), typeof(Hole));
                h.layer = Layers.HOLE;
                // The local position is kept in the table's space, so the holes follow the table
                // transform.
                h.transform.SetParent(table, false);
                h.transform.localPosition = new Vector3(x, 3f, z);
            }
        // The holes are the table's only children, so child 0 is the first one made.
        hole = table.GetChild(0).GetComponent<Hole>();
        recycler = new GameObject("Off the table", typeof(BoxCollider), typeof(BunnyRecycler)).GetComponent<BunnyRecycler>();
        recycler.transform.position = new Vector3(0f, -10f, 0f);
        recycler.transform.localScale = new Vector3(200f, 1f, 200f);
    }

    static void BuildMenu(Transform canvas, LevelController level)
    {
        // Assigned first, because NameField and OptionSlider parent their objects through the
        // static menu and options fields.
        menu = Panel("Menu", canvas);
        Label("Menu title", menu.transform, "Bunny billiards: one player, two players, play, options, quit");
        player1Name = NameField("Player 1 name", "player1Name", "Player 1");
        player2Name = NameField("Player 2 name", "player2Name", "Player 2");
        singlePlayerPref = menu.AddComponent<PrefsBoolean>();
        singlePlayerPref.key = "isSinglePlayer";
        singlePlayerPref.startEvent = new UnityEngine.Events.UnityEvent();

        // A child of the menu, so hiding the menu hides the options too, and Program's slide then
        // reports them as not shown.
        options = Panel("Options", menu.transform);
        var loader = options.AddComponent<OptionsScreenLoader>();
        // Whole numbers from 16 up to the level's bunnyPoolSize at build time; the maximum is
        // copied once and does not follow later changes.
        loader.bunnyPoolSizeSlider = OptionSlider("Bunny pool size", "Bunnies: ", 16f, level.bunnyPoolSize, true, level.SetBunnyPoolSize);
        loader.environmentSizeSlider = OptionSlider("Table size", "Table size: ", 0.5f, 2f, false, level.SetTableSize);
        loader.babyThresholdSlider = OptionSlider("Inverse baby threshold", "Breeding: ", 0f, 50f, true, level.SetInverseBabyThreshold);
        poolSlider = loader.bunnyPoolSizeSlider;
        tableSlider = loader.environmentSizeSlider;
        thresholdSlider = loader.babyThresholdSlider;

        // Made after the options, so that they load their values before a straight run hides them.
        var runRightAway = new GameObject("Run right away").AddComponent<PrefsBoolean>();
        runRightAway.transform.SetParent(menu.transform, false);
        runRightAway.key = "runRightAway";
        runRightAway.startEvent = new UnityEngine.Events.UnityEvent();
        // When this fires, the menu and the options inside it are hidden, so Program's click and
        // slide commands only report that.
        runRightAway.startEvent.AddListener(() => menu.SetActive(false));
    }

    /// <summary>
    /// Puts an input field with a starting text under the menu and binds a SetPlayerPrefsText to it
    /// and a prefs key; Program's type command writes inputField.text, and click play calls
    /// SetText.
    /// </summary>
    static SetPlayerPrefsText NameField(string name, string key, string text)
    {
        var field = new GameObject(name, typeof(RectTransform), typeof(InputField), typeof(SetPlayerPrefsText));
        field.transform.SetParent(menu.transform, false);
        field.GetComponent<InputField>().text = text;
        var prefsText = field.GetComponent<SetPlayerPrefsText>();
        prefsText.inputField = field.GetComponent<InputField>();
        prefsText.key = key;
        return prefsText;
    }

    /// <summary>
    /// Puts a slider with the given range and rounding under the options, sends its changes to a
    /// level setter, and adds a child label whose CopySliderValue shows the value after the prefix.
    /// </summary>
    static Slider OptionSlider(string name, string prefix, float min, float max, bool wholeNumbers, UnityEngine.Events.UnityAction<float> onChange)
    {
        var slider = new GameObject(name, typeof(RectTransform)).AddComponent<Slider>();
        slider.transform.SetParent(options.transform, false);
        slider.minValue = min;
        slider.maxValue = max;
        slider.wholeNumbers = wholeNumbers;
        // Attached after the range is set, so the setter sees the value changes made from here on,
        // such as Program's slide command.
        slider.onValueChanged.AddListener(onChange);
        var copy = Label(name + " value", slider.transform).gameObject.AddComponent<CopySliderValue>();
        copy.slider = slider;
        copy.text = copy.GetComponent<Text>();
        copy.prefix = prefix;
        return slider;
    }

    static GameObject Panel(string name, Transform parent)
    {
        var panel = new GameObject(name, typeof(RectTransform));
        panel.transform.SetParent(parent, false);
        return panel;
    }

    /// <summary>
    /// Text defaults to empty, and Program's Report skips empty Texts, so such a label shows there
    /// only once it gets text.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Panel(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }
}
