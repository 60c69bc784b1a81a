// Stands in for the scenes, prefabs and art made in Unity's editor: each builder creates the objects a scene file
// would hold and sets their [SerializeField] fields by name, as Unity deserializes them. Art is blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using Audio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // Each builder is wrapped so that loading the scene first prints "[scene] name" and then
        // creates its objects.
        foreach (var (name, build) in new (string, Action)[] { ("Welcome", BuildWelcome), ("Game", BuildGame), ("Score", BuildScore) })
            Engine.Scenes[name] = () =>
            {
                Console.WriteLine($"[scene] {name}");
                build();
            };
        // Registered under "AudioPlayer", the same name AudioManager passes to Resources.Load.
        Engine.Assets["AudioPlayer"] = Engine.Prefab(() =>
        {
            // Two AudioSources are added to the object: the first becomes the effect source and
            // the second the music source.
            var audioPlayer = new GameObject("AudioPlayer", typeof(AudioSource), typeof(AudioSource));
            AudioSource[] sources = audioPlayer.GetComponents<AudioSource>();
            Set(audioPlayer.AddComponent<AudioPlayer>(), ("_effectSource", sources[0]), ("_musicSource", sources[1]),
                ("_clips", Art<AudioClip>(Enum.GetNames<Clip>())), ("_music", Art<AudioClip>(Enum.GetNames<Music>())));
            return audioPlayer;
        });
    }

    /// <summary>
    /// Walks from the runtime type up through its base types until the field is found, which
    /// reaches private fields declared on a base class. A name found nowhere ends with a null type
    /// and a NullReferenceException. A value of the wrong type makes SetValue throw. The target is
    /// returned so calls can be nested, as in Player and Contention.
    /// </summary>
    public static T Set<T>(T target, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
        {
            FieldInfo info = null;
            for (Type type = target.GetType(); info == null; type = type.BaseType)
                info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info.SetValue(target, value);
        }
        return target;
    }

    /// <summary>
    /// Creates blank objects that carry only a name, which is all Look prints. For example,
    /// Art&lt;Sprite&gt;("logo") gives one Sprite named "logo".
    /// </summary>
    private static T[] Art<T>(params string[] names) where T : UnityEngine.Object, new() => names.Select(n => new T { name = n }).ToArray();

    /// <summary>
    /// SetParent with false keeps the node's local position, rotation and scale. A null parent
    /// leaves the node at the root.
    /// </summary>
    private static GameObject Node(string name, Transform parent, params Type[] components)
    {
        var node = new GameObject(name, components);
        node.transform.SetParent(parent, false);
        return node;
    }

    /// <summary>
    /// The RectTransform comes before the requested component, so every UI child built this way has
    /// one.
    /// </summary>
    private static T Child<T>(string name, Transform parent) where T : Component =>
        Node(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();

    private static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Child<Text>(name, parent);
        label.text = text;
        return label;
    }

    private static Image Picture(string name, Transform parent, string sprite)
    {
        Image image = Child<Image>(name, parent);
        image.sprite = Art<Sprite>(sprite)[0];
        return image;
    }

    private static Transform Mesh(Transform parent, string material)
    {
        MeshRenderer mesh = Child<MeshRenderer>("Mesh", parent);
        mesh.sharedMaterial = Art<Material>(material)[0];
        return mesh.transform;
    }

    /// <summary>
    /// Play and Quit are only labels. They are pressed through the click command naming a public
    /// handler on WelcomeSceneUI.
    /// </summary>
    private static void BuildWelcome()
    {
        Transform ui = Node("WelcomeSceneUI", null, typeof(RectTransform), typeof(Canvas)).transform;
        Set(Node("Logo", ui, typeof(SpriteRenderer), typeof(AnimatedSpriteRenderer)).GetComponent<AnimatedSpriteRenderer>(),
            ("_delayPerFrame", 0.2f), ("_delayAtEnd", 1f), ("_sprites", Art<Sprite>("logo 1", "logo 2", "logo 3")));
        Label("PlayButton", ui, "Play");
        Label("QuitButton", ui, "Quit");
        ui.gameObject.AddComponent<WelcomeSceneUI>();
    }

    private static void BuildGame()
    {
        var planet = new GameObject("Planet");
        const int tileCount = 30;
        for (int i = 0; i < tileCount; i++)
        {
            // Spread evenly over a sphere of radius 2, each tile facing outwards.
            float y = 1f - 2f * (i + 0.5f) / tileCount, ring = Mathf.Sqrt(1f - y * y), angle = i * 2.4f;
            // Tiles descend from near the top to near the bottom while turning 2.4 rad each step.
            // For example, i = 0 gives y = 1 - 1/30 ≈ 0.967, ring ≈ 0.256 and angle 0, so outwards
            // ≈ (0.256, 0.967, 0); i = 29 gives y ≈ -0.967.
            var outwards = new Vector3(Mathf.Cos(angle) * ring, y, Mathf.Sin(angle) * ring);
            GameObject tile = Node($"Tile {i}", planet.transform, typeof(SphereCollider), typeof(Tile));
            // Sits 2 units from the planet's centre.
            tile.transform.localPosition = outwards * 2f;
            // Turns the tile's up to point away from the centre. Planet uses tile.up to raise the
            // meteorite above the tile and to aim the volcano rock's arc.
            tile.transform.localRotation = Quaternion.FromToRotation(Vector3.up, outwards);
            tile.GetComponent<SphereCollider>().radius = 0.35f;
        }
        // The meteorite prefab is built through Engine.Prefab. Its fly sound uses the AudioSource
        // on the prefab's own root.
        GameObject meteorite = Engine.Prefab(() =>
        {
            GameObject prefab = Node("Meteorite", null, typeof(AudioSource), typeof(MeteoriteBehavior));
            Set(prefab.GetComponent<MeteoriteBehavior>(), ("_meshTransform", Mesh(prefab.transform, "meteorite")),
                ("_impactPS", Child<ParticleSystem>("Impact", prefab.transform)), ("_firePS", Burning(prefab.transform)),
                ("_flyAudioSource", prefab.GetComponent<AudioSource>()));
            return prefab;
        });
        GameObject rock = Engine.Prefab(() =>
        {
            GameObject prefab = Node("VolcanoRock", null, typeof(VolcanoRock));
            Set(prefab.GetComponent<VolcanoRock>(), ("_meshTransform", Mesh(prefab.transform, "rock")), ("_firePS", Burning(prefab.transform)),
                ("_smokePS", Child<ParticleSystem>("Smoke", prefab.transform)),
                ("_heightData", Animation(new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f)), 3f)),
                ("_distanceData", Animation(AnimationCurve.EaseInOut(0f, 0f, 1f, 1f), 1f)));
            return prefab;
        });
        // Only the tree passes materials, so only the tree prefab gets a MaterialRandomizer with
        // the two leaf options.
        Set(planet.AddComponent<Planet>(), ("_treePrefab", Item("Tree", Art<Material>("leaves green", "leaves autumn"))),
            ("_volcanoPrefab", Item("Volcano")), ("_factoryPrefab", Item("Factory")),
            ("_meteoritePrefab", meteorite.GetComponent<MeteoriteBehavior>()), ("_volcanoRockPrefab", rock.GetComponent<VolcanoRock>()));

        Transform hud = Node("HUD", null, typeof(RectTransform), typeof(Canvas)).transform;
        Text countdown = Label("Countdown", hud), timer = Label("Timer", hud);
        Set(countdown.gameObject.AddComponent<Countdown>(), ("_countdownText", countdown));
        Set(timer.gameObject.AddComponent<TimerView>(), ("_timerText", timer));
        // The order of the item types becomes the slot order of each player's inventory. The
        // Enterprise gets only Factory; Daddy Nature gets Tree, Volcano and Meteorite.
        Set(Node("GameBootstrapper", null, typeof(GameBootstrapper)).GetComponent<GameBootstrapper>(),
            ("_theEnterprisePlayer", Player("The Enterprise", InventoryItemType.Factory)),
            ("_daddyNaturePlayer", Player("Daddy Nature", InventoryItemType.Tree, InventoryItemType.Volcano, InventoryItemType.Meteorite)),
            ("_contentionUIView", Contention(hud)));

        GameObject events = Node("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule), typeof(InputManager));
        // The InputManager is wired to the StandaloneInputModule and EventSystem on its own
        // object.
        Set(events.GetComponent<InputManager>(), ("_inputModule", events.GetComponent<StandaloneInputModule>()), ("_eventSystem", events.GetComponent<EventSystem>()));
        Node("ReflectionProbe", null, typeof(ReflectionProbe), typeof(RealtimeReflection));
    }

    private static ParticleSystem Burning(Transform parent)
    {
        ParticleSystem fire = Child<ParticleSystem>("Fire", parent);
        // Started when built, so the fire is already playing in every prefab that uses it.
        fire.Play();
        return fire;
    }

    private static AnimationData Animation(AnimationCurve curve, float intensity) =>
        Set(new AnimationData(), ("_animationCurve", curve), ("_animationDuration", 1.5f), ("_animationIntensity", intensity));

    /// <summary>
    /// The mesh material is named after the lower-cased item name, so "Volcano" gets "volcano".
    /// </summary>
    private static GameObject Item(string name, params Material[] materialOptions) => Engine.Prefab(() =>
    {
        GameObject prefab = Node(name, null, typeof(ScaleOnSpawnBehavior));
        Mesh(prefab.transform, name.ToLower());
        if (materialOptions.Length > 0) Set(prefab.AddComponent<MaterialRandomizer>(), ("_materialOptions", materialOptions));
        return prefab;
    });

    /// <summary>
    /// Builds one player rig: root, then Pivot, then a Camera 6 units back on local z. Alongside
    /// are a Canvas drawn by that camera, a tile indicator and the inventory. It returns the
    /// GamePlayer wired to the OrbitCamera, the Crosshair and the inventory.
    /// </summary>
    private static GamePlayer Player(string name, params InventoryItemType[] items)
    {
        Transform root = new GameObject(name).transform;
        Camera camera = Child<Camera>("Camera", Node("Pivot", root).transform);
        camera.transform.localPosition = new Vector3(0f, 0f, -6f);
        Canvas canvas = Node("Canvas", root, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycastTarget)).GetComponent<Canvas>();
        canvas.worldCamera = camera;
        GameObject indicator = Node("TileIndicator", root, typeof(MeshRenderer), typeof(TileIndicator));
        Set(indicator.GetComponent<TileIndicator>(), ("_renderer", indicator.GetComponent<MeshRenderer>()),
            ("_canPlaceMaterial", Art<Material>("can place")[0]), ("_cannotPlaceMaterial", Art<Material>("cannot place")[0]));

        InventoryView inventory = Child<InventoryView>("Inventory", canvas.transform);
        Transform slots = Node("Items", inventory.transform, typeof(RectTransform)).transform;
        Material[] materials = Art<Material>("default ui", "grayscale ui");
        Sprite[] frames = Art<Sprite>("white frame", "green frame");
        // One ItemView per item type. The icon sprite is named by the lower-cased type, so
        // Meteorite gets "meteorite". Every view gets a 3 s cooldown and shares this player's
        // frame sprites and UI materials.
        ItemView[] views = items.Select(type =>
        {
            ItemView view = Child<ItemView>(type.ToString(), slots);
            Image frame = Picture("Frame", view.transform, "white frame");
            return Set(view, ("_type", type), ("_image", frame), ("_icon", Picture("Icon", frame.transform, type.ToString().ToLower())),
                ("_cooldownRadial", Picture("Cooldown", frame.transform, "radial")), ("_cooldownTime", 3f), ("_scaleContainer", frame.transform),
                ("_whiteSprite", frames[0]), ("_greenSprite", frames[1]), ("_defaultUIMat", materials[0]), ("_grayscaleUIMat", materials[1]));
        }).ToArray();
        Set(inventory, ("_itemViews", views), ("_itemParent", slots));

        Image crosshair = Picture("Crosshair", canvas.transform, "crosshair");
        Set(crosshair.gameObject.AddComponent<Crosshair>(), ("_canvas", canvas), ("_camera", camera),
            ("_tileIndicator", indicator.GetComponent<TileIndicator>()), ("_inventoryView", inventory));
        return Set(root.gameObject.AddComponent<GamePlayer>(), ("_orbitCamera", Set(camera.gameObject.AddComponent<OrbitCamera>(), ("_camera", camera))),
            ("_crosshair", crosshair.GetComponent<Crosshair>()), ("_inventoryView", inventory));
    }

    private static ContentionUIView Contention(Transform parent)
    {
        ContentionUIView view = Child<ContentionUIView>("Contention", parent);
        Slider slider = Child<Slider>("Slider", view.transform);
        // The slider starts at 0.5 and both labels read "50%", an even split.
        slider.value = 0.5f;
        return Set(view, ("_slider", slider), ("_backgroundImage", Child<Image>("Background", slider.transform)),
            ("_sliderImage", Child<Image>("Fill", slider.transform)), ("_theEnterpriseSprite", Art<Sprite>("the enterprise")[0]),
            ("_daddyNatureSprite", Art<Sprite>("daddy nature")[0]), ("_leftPlayerText", Label("Left", view.transform, "50%")),
            ("_rightPlayerText", Label("Right", view.transform, "50%")), ("_lerpCurve", AnimationCurve.EaseInOut(0f, 0f, 1f, 1f)), ("_timeToLerp", 0.5f));
    }

    private static void BuildScore()
    {
        Transform ui = Node("FinalScoreSceneUI", null, typeof(RectTransform), typeof(Canvas)).transform;
        Image logo = Picture("Logo", ui, "logo");
        ContentionUIView contention = Contention(ui);
        Text total = Label("TotalScore", ui, "Total"), winner = Label("WinningPlayer", ui), next = Label("NextAction", ui);
        Text green = Label("GreenButton", ui), red = Label("RedButton", ui);
        // Scale starts at zero, so each element stays hidden until its DOTweenAnimation scales it
        // up to the animation's end value over 0.5 s.
        DOTweenAnimation Pop(Component shown)
        {
            shown.transform.localScale = Vector3.zero;
            return Set(shown.gameObject.AddComponent<DOTweenAnimation>(), ("_duration", 0.5f));
        }
        // The same three button animations go both into the collection and, one by one, into
        // FinalScoreSceneUI's fields.
        DOTweenAnimation[] buttons = { Pop(next), Pop(green), Pop(red) };
        Set(ui.gameObject.AddComponent<DOTweenAnimationCollection>(), ("_animations", buttons));
        Set(ui.gameObject.AddComponent<FinalScoreSceneUI>(), ("_logo", logo), ("_logoAnimation", Pop(logo)), ("_totalScoreAnimation", Pop(total)),
            ("_contentionAnimation", Pop(contention)), ("_winningPlayerAnimation", Pop(winner)), ("_nextActionAnimation", buttons[0]),
            ("_greenButtonAnimation", buttons[1]), ("_redButtonAnimation", buttons[2]), ("_contentionUIView", contention),
            ("_winningPlayerText", winner), ("_nextActionText", next), ("_greenButtonText", green), ("_redButtonText", red));
    }
}
