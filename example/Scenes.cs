// The two scenes, made in code with the fewest objects that let every part of the game run.
// Serialized private fields are set by reflection, as a scene file would.
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Layer masks are built from these: the spawner's _rayCol is 1 &lt;&lt; 8 = 256 and matches
    /// only ground tiles, and killTrigger's _rayCol is 1 &lt;&lt; 9 = 512 and matches only the
    /// blocks.
    /// </summary>
    public const int GroundLayer = 8, BlockLayer = 9;
    /// <summary>
    /// The player, ground tiles, blocks and effects share this height; a ground tile 6 high centred
    /// here spans y from -5.22 to 0.78.
    /// </summary>
    public const float MiddleHeight = -2.22f;

    /// <summary>Scene 0: title HUD with its records, the main and stats menus, sound settings, sign-in.</summary>
    public static void Title()
    {
        GameObject cam = Make("Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        GameObject mainMenu = Menu("MainMenu"), stats = Menu("Stats");
        stats.AddComponent<AnimationEvemts>();

        GameObject hud = Make("TitleHUD");
        hud.AddComponent<AudioSource>();
        // Each record label is a root object, so it stays active. currentMenu starts on the main
        // menu, and stats gets the stats panel's Animator.
        Add<titleHUD>(hud, ("btnClickSound", new AudioClip()), ("currentMenu", mainMenu.GetComponent<menu>()),
            ("overlay", Make("Overlay").AddComponent<Image>()), ("_sky", Make("Sky").AddComponent<SpriteRenderer>()),
            ("speed", Label("BestSpeed")), ("point", Label("BestPoints")), ("distance", Label("BestDistance")), ("dstry", Label("BestDestroyed")),
            ("totalPoints", Label("TotalPoints")), ("totalDistance", Label("TotalDistance")), ("totalDstry", Label("TotalDestroyed")),
            ("stats", stats.GetComponent<Animator>()));

        Add<audioMix>(Make("SoundSettings"), ("audioMixer", new AudioMixer()),
            ("SFXToggle", Make("SFXToggle").AddComponent<Toggle>()), ("MusicToggle", Make("MusicToggle").AddComponent<Toggle>()),
            ("sfxOn", Make("SFXOn")), ("sfxOff", Make("SFXOff")), ("musicOn", Make("MusicOn")), ("musicOff", Make("MusicOff")));

        // A new copy is made on every title load; PluginManager.Awake destroys all but the first,
        // which DontDestroyOnLoad keeps across loads.
        Make("PluginManager").AddComponent<PluginManager>();
    }

    /// <summary>Scene 1: the level, with the player at the middle height and the camera that follows it.</summary>
    public static void Level()
    {
        GameObject player = Make("Player", 0, MiddleHeight);
        player.tag = "Player";
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        // At 10 units a second and 60 frames a second, the player moves 1/6 unit per frame once it
        // is no longer kinematic.
        Add<playerController>(player, ("moveSpeed", 10));

        GameObject cam = Make("Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        BoxCollider2D bound = cam.AddComponent<BoxCollider2D>();
        // A wide flat box serves as camController's bound; it is not a trigger and the camera has
        // no Rigidbody2D, so it never takes part in trigger overlaps.
        bound.size = new Vector2(100000, 10);
        Add<camController>(cam, ("_trgt", player.transform), ("_camBound", bound));

        // The spawner is parented to the camera, and every object in _Objs starts inactive, so
        // none of them runs until it is activated.
        Add<itmSpawner>(Make("Spawner", 0, 0, cam.transform),
            ("_Objs", new[] { Obstacle("Spike", true), Obstacle("Wall", false), Switch<invcSwitch>("InvcSwitch"), Switch<disruptSwitch>("DsrptSwitch") }),
            ("_minTime", 1f), ("_maxTime", 2f), ("_offset", 2f), ("_rayCol", new LayerMask { value = 1 << GroundLayer }));

        // Ground tiles cover the spawner's three heights; the background layer scrolls at half speed.
        GameObject ground = Make("Ground"), background = Make("Background");
        // Tile i is centred at x = 20i and is 20 wide, so the three tiles cover x from -10 to 50
        // with no gap.
        for (int i = 0; i < 3; i++)
        {
            GameObject tile = Make("Ground" + i, i * 20, MiddleHeight, ground.transform);
            // This layer is what the spawner's ground mask matches.
            tile.layer = GroundLayer;
            tile.AddComponent<BoxCollider2D>().size = new Vector2(20, 6);
            Make("Background" + i, i * 20, 0, background.transform);
        }
        Add<bgParallax>(ground, ("_bgSize", 20f), ("_speed", 0f), ("_YOffset", MiddleHeight));
        Add<bgParallax>(background, ("_bgSize", 20f), ("_speed", 0.5f), ("_YOffset", 0f));

        // These are trigger boxes on BlockLayer. The player's 1-wide box starts at x -0.5 and
        // meets RedBlock's box, which starts at 4.5, once the player is past x 4, after about 0.4
        // s of running.
        Block("RedBlock", 5, 1, Color.red, false);
        Block("SparkleBlock", 10, 2, new Color(0, 0, 1), true);

        GameObject canvas = Make("Canvas");
        GameObject title = Make("LevelTitle", 0, 0, canvas.transform);
        Text titleTxt = title.AddComponent<Text>();
        titleTxt.text = "Level 1";
        Text speedTxt = Label("SpeedText");
        // Disabled while the scene is still being built, so Refresh sends no OnEnable and no pulse
        // plays at load.
        speedTxt.gameObject.AddComponent<textFX>().enabled = false;
        Text poolTxt = Label("PoolText");
        Add<floatText>(poolTxt.gameObject, ("_duration", 1f), ("_speed", 2f));
        GameObject finish = Make("FinishMenu");
        // These labels are children of the finish menu, so hiding it hides them through
        // activeInHierarchy.
        Add<finishMenu>(finish, ("speed", Label("RunSpeed", finish)), ("points", Label("RunPoints", finish)),
            ("distance", Label("RunDistance", finish)), ("dstry", Label("RunDestroyed", finish)),
            ("bestSpeed", Label("BestSpeed", finish)), ("bestPoints", Label("BestPoints", finish)),
            ("bestDistance", Label("BestDistance", finish)), ("bestDstry", Label("BestDestroyed", finish)));
        GameObject adMenu = Make("AdMenu"), pauseMenu = Make("PauseMenu");
        // Set inactive during the build, so the scripts on these objects get no Awake until
        // something activates them.
        foreach (GameObject hidden in new[] { finish, adMenu, pauseMenu, poolTxt.gameObject })
            hidden.SetActive(false);

        GameObject manager = Make("LevelManager");
        manager.AddComponent<AudioSource>();
        manager.AddComponent<AudioSource>();
        Add<levelManager>(manager, ("_cnvs", canvas.AddComponent<Canvas>()), ("_titleCnvsGrp", title.AddComponent<CanvasGroup>()), ("titleTxt", titleTxt),
            ("pointsTxt", Label("PointsText")), ("distTxt", Label("DistanceText")), ("livesTxt", Label("LivesText")), ("_speedTxt", speedTxt),
            ("_overlay", Make("Overlay").AddComponent<Image>()), ("_adMenu", adMenu), ("_pauseMenu", pauseMenu), ("_finishMenu", finish),
            ("_spawnFX", Make("SpawnFX", 0, MiddleHeight).AddComponent<ParticleSystem>()), ("_deathFX", Make("DeathFX", 0, MiddleHeight).AddComponent<ParticleSystem>()),
            ("_spawnSFX", new AudioClip()), ("_btnClickSFX", new AudioClip()), ("_poolTxt", poolTxt), ("_poolTxtParent", canvas.transform), ("_pooledAmount", 5),
            ("isAchievementsTrue", new[] { true, true, true, true, true, true }));
    }

    /// <summary>
    /// The GameObject constructor adds the object to Engine.objects, which is how a builder's
    /// objects join the loaded scene.
    /// </summary>
    private static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(x, y, 0);
        o.transform.SetParent(parent);
        return o;
    }

    /// <summary>
    /// Fields are looked up by name on T, public or private, but private fields of a base class are
    /// not found. A name T does not declare makes GetField return null and the SetValue call throw,
    /// which stops the build.
    /// </summary>
    private static T Add<T>(GameObject o, params (string field, object value)[] fields) where T : Component, new()
    {
        T part = o.AddComponent<T>();
        foreach ((string field, object value) in fields)
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(part, value);
        return part;
    }

    private static Text Label(string name, GameObject parent = null)
    {
        GameObject o = new GameObject(name);
        o.AddComponent<RectTransform>().SetParent(parent?.transform);
        return o.AddComponent<Text>();
    }

    private static GameObject Menu(string name)
    {
        GameObject o = Make(name);
        // Laid out off its anchors, as a panel in the editor may be, until menu.Awake stretches it.
        o.AddComponent<RectTransform>().offsetMax = new Vector2(-40, -40);
        o.AddComponent<menu>();
        o.AddComponent<Animator>();
        o.AddComponent<CanvasGroup>();
        return o;
    }

    private static void Block(string name, float x, int points, Color color, bool sparkle)
    {
        GameObject o = Make(name, x, MiddleHeight);
        o.layer = BlockLayer;
        o.AddComponent<SpriteRenderer>().color = color;
        o.AddComponent<BoxCollider2D>().isTrigger = true;
        // Only the sparkle block gets a Sparkle child; the red block's _sparkle is null.
        Add<colorBlock>(o, ("addBlocks", points), ("_sparkle", sparkle ? Make("Sparkle", x, MiddleHeight, o.transform) : null));
    }

    /// <summary>A pooled obstacle, inactive until the spawner places it; the hint is its child `sp`.</summary>
    private static GameObject Obstacle(string name, bool hint)
    {
        GameObject o = Make(name);
        o.AddComponent<SpriteRenderer>();
        o.AddComponent<BoxCollider2D>().isTrigger = true;
        // _destroySFX is an AudioSource on the obstacle itself, and the Hint child exists only for
        // the spike.
        Add<killTrigger>(o, ("_destroyFX", Make(name + "FX").AddComponent<ParticleSystem>()), ("_rayCol", new LayerMask { value = 1 << BlockLayer }),
            ("_destroySFX", o.AddComponent<AudioSource>()), ("sp", hint ? Make("Hint", 0, 0, o.transform) : null));
        // Instantiate copies activeSelf, so copies made from this prototype start inactive too.
        o.SetActive(false);
        return o;
    }

    private static GameObject Switch<T>(string name) where T : Component, new()
    {
        // The text is a separate root object, not a child, so hiding the switch does not hide it;
        // it starts hidden on its own.
        GameObject o = Make(name), txt = Make(name + "Text");
        o.AddComponent<SpriteRenderer>();
        o.AddComponent<BoxCollider2D>().isTrigger = true;
        Add<T>(o, ("_duration", 5f), ("_txt", txt), ("_FX", Make(name + "FX").AddComponent<ParticleSystem>()));
        o.SetActive(false);
        txt.SetActive(false);
        return o;
    }
}
