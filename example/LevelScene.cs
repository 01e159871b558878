// The engine's part for a level: builds the objects the level scene would hold (scene files are
// not written). Fields the scene would wire to art, sounds or HUD pieces get blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;
using Lean.Localization;
using RoadCrossing.Types;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class LevelScene
{
    /// <summary>
    /// The x of the ThemeComplete trigger built below. The car starts at x 15, so a run covers 600
    /// units, passing bottles at 150 and 250 and checkpoints at 200 and 400.
    /// </summary>
    public const float FinishX = 615;

    /// <summary>Registers the level builder under every level name that Persistent loads.</summary>
    public static void Register()
    {
        // Level0 through Level23 share one builder, so every level builds the same objects. Each
        // call appends its name to the build order, which gives Level0 build index 0 and Level23
        // index 23.
        for (int i = 0; i < 24; i++) EngineHost.RegisterScene("Level" + i, Build);
    }

    /// <summary>
    /// Runs while the engine holds back Awake and OnEnable until the builder returns. Every field
    /// assigned below after AddComponent is therefore already set when the new objects wake.
    /// </summary>
    public static void Build()
    {
        var prefabs = new GameObject("Prefabs");
        // Deactivated before anything is put under it, so the car and rider templates never wake.
        // Walk and Wake skip objects that are not active in the hierarchy, so none of their
        // scripts get Awake, Start or Update.
        prefabs.SetActive(false);
        // The order fixes which template each car's CharacterSpawner gets: index 0 is Oggy, 1 is
        // Olivia, 2 is Jack and 3 is JohnTheDon.
        var riders = new[] { Rider("Oggy", prefabs), Rider("Olivia", prefabs), Rider("Jack", prefabs), Rider("JohnTheDon", prefabs) };
        var cars = new GameObject[4];
        // Car0 to Car3 all point at the same four rider templates, not at copies of their own.
        for (int i = 0; i < 4; i++) cars[i] = Car("Car" + i, prefabs, riders);
        var enemy = Car("Car7", prefabs, riders);

        new GameObject("Players");
        var controller = Make("GameController", null, "GameController");
        // One slot per rider template, all false until something sets them.
        controller.AddComponent<CharacterSelectionInGame>().characters = new bool[4];
        controller.AddComponent<LoadingScenes>();
        Make("NAD").AddComponent<NAD>();
        Make("LevelMusic(Clone)").AddComponent<AudioSource>();
        var input = Make("CarInput").AddComponent<CarInput>();
        // Gives CarInput's still-unset inspector fields placeholder children under the CarInput
        // object.
        Fill(input);

        var camera = Make("Main Camera", null, "MainCamera");
        // An orthographic size is half the view's height, so the camera shows 24 units from top to
        // bottom.
        camera.AddComponent<Camera>().orthographicSize = 12;
        var follow = camera.AddComponent<SmoothFollow2D>();
        // One colour for each of the 24 registered level names. Fill is never run on this script,
        // so all 24 keep zero in every channel and the empty Transform array stays empty.
        follow.themeColors = new Color32[24];
        follow.collectedTransforms = new Transform[0];

        Make("RoadSpawner", null, "RoadSpawner").AddComponent<ZippySequencial>();
        Make("BGSpawner", null, "BGSpawner").AddComponent<ZippyTerrain2DEndlessBG>();

        var start = Make("StartPoint", null, "StartPoint");
        // Same y as the finish trigger, whose 40-unit height reaches from y 0 to y 40.
        start.transform.position = new Vector3(15, 20, 0);
        var startPoint = start.AddComponent<StartPoint>();
        startPoint.cars = cars;
        startPoint.enemyCar = new[] { enemy };
        startPoint.friendsCarAmount = 1;
        // AddRange needs playersName to be a list that StartPoint has already created. Three names
        // are added while friendsCarAmount is 1.
        startPoint.playersName.AddRange(new[] { "Storm", "Lucy", "Flame" });

        Make("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        var canvas = Make("Canvas", null, "UIcanvas");
        // UIController and SocialControl get their missing references as children of the Canvas,
        // each named after its field.
        Fill(canvas.AddComponent<UIController>());
        Fill(canvas.AddComponent<SocialControl>());

        var manager = Make("GameManager", null, "GameManager").AddComponent<GameManager>();
        manager.blockWall = Make("BlockWall");
        // The wall exists from the start, but its collider is switched off.
        manager.blockWall.AddComponent<BoxCollider2D>().enabled = false;
        var shop = Make("Shop", prefabs);
        // Fill below keeps this one-item array, because it replaces only null fields and null
        // slots. The Shop sits under the inactive Prefabs holder, so its scripts stay asleep.
        shop.AddComponent<InAppPriceSet>().items = new[] { new ShopItem { costToUnlock = 500 } };
        Fill(shop.GetComponent<InAppPriceSet>());
        manager.shop = shop;
        manager.youWinMenu = Make("YouWinMenu", manager.gameObject);
        // Starts hidden. Program ends its loop when this object turns active, then reads WinGame
        // from it as the win result.
        manager.youWinMenu.SetActive(false);
        manager.winCanvas = manager.youWinMenu.AddComponent<ScreenItem>();
        // If WinGame leaves a GameObject array such as stars unset, Fill makes three children
        // named stars0, stars1 and stars2. Program then counts how many of them are active.
        Fill(Make("WinMenuGRP", manager.youWinMenu).AddComponent<WinGame>());
        manager.winHome = Make("WinHome", manager.gameObject);
        Make("HomeButton", manager.winHome).AddComponent<Button>();
        manager.coinReviveButton = Make("CoinReviveButton", manager.gameObject);
        manager.watchingAddButton = Make("WatchAdButton", manager.gameObject);
        // Both buttons get the same pair of components: a Button and an Image.
        foreach (var button in new[] { manager.coinReviveButton, manager.watchingAddButton })
        {
            button.AddComponent<Button>();
            button.AddComponent<Image>();
        }
        var fuelUpgrade = Make("FuelUpgrade", manager.gameObject);
        fuelUpgrade.AddComponent<Animator>();
        // FuelUpgradeOffer is at index 0 and FuelUpgradeDone at index 1. Both start active under
        // FuelUpgrade.
        manager.fuelUpgradeUI = new[] { Make("FuelUpgradeOffer", fuelUpgrade), Make("FuelUpgradeDone", fuelUpgrade) };
        manager.lowFuel = Make("LowFuel", manager.gameObject);
        manager.lowFuel.AddComponent<Animator>();
        manager.lowFuel.SetActive(false);
        // Each price doubles the one before it: 200 times 2 to the power of the index, from 200 at
        // index 0 to 6400 at index 5.
        manager.carResetPrice = new[] { 200, 400, 800, 1600, 3200, 6400 };
        manager.tutorial = Make("Tutorial", manager.gameObject).AddComponent<Animator>();
        // Hidden at first. Program calls TutorialComplete whenever this object is active while
        // timeScale is 0.
        manager.tutorial.gameObject.SetActive(false);
        // These four must be set before Fill(manager) runs. A GameObject placeholder from Fill is
        // active, and Program stops as soon as gameOverWin or youLostMenu is active, so play would
        // end before the first frame.
        foreach (var menu in new[] { "youLostMenu", "gameForceAd", "gameOverWin", "trafficLight" })
            typeof(GameManager).GetField(menu).SetValue(manager, Inactive(menu, manager.gameObject));
        // Fills only what the wiring above left null or destroyed. Explicit values and non-empty
        // arrays are kept, but an empty array of a placeable type would be refilled with three
        // items.
        Fill(manager);

        var finish = Make("ThemeComplete");
        // At x 615 with a 2-by-40 box, the trigger spans x 614 to 616 and y 0 to 40.
        finish.transform.position = new Vector3(FinishX, 20, 0);
        finish.AddComponent<BoxCollider2D>().isTrigger = true;
        finish.GetComponent<BoxCollider2D>().size = new Vector2(2, 40);
        var complete = finish.AddComponent<LevelCompleteScript>();
        // Reads the SelectedTheme preference, which gives 0 when the key has never been set.
        complete.currentLevelID = PlayerPrefs.GetInt("SelectedTheme");
        Fill(complete);

        // A few props in the car's path: bottles to crush and the road checkpoints.
        for (int i = 1; i <= 2; i++)
        {
            var bottle = Make("Bottle" + i);
            // 100 times i plus 50 puts the bottles at x 150 and x 250.
            bottle.transform.position = new Vector3(100 * i + 50, 20, 0);
            bottle.AddComponent<BoxCollider2D>().isTrigger = true;
            bottle.AddComponent<SpriteRenderer>();
            Fill(bottle.AddComponent<BottleCrush>());
        }
        for (int i = 1; i <= 2; i++)
        {
            var checkpoint = Make("Checkpoint" + i);
            // Checkpoints sit at x 200 and x 400. Each is a 1-unit-wide trigger as tall as the
            // finish.
            checkpoint.transform.position = new Vector3(200 * i, 20, 0);
            checkpoint.AddComponent<BoxCollider2D>().isTrigger = true;
            checkpoint.GetComponent<BoxCollider2D>().size = new Vector2(1, 40);
            checkpoint.AddComponent<AudioSource>();
            // Fill does not look at sibling components. Any unset component field of
            // ParticleSpawner gets a new child object, not this AudioSource.
            Fill(checkpoint.AddComponent<ParticleSpawner>());
        }
        var effects = Make("LoadObjs", null, "LoadObjs");
        // LoadObjs holds FX, which holds HighScoreFx with its ParticleSystem, and all three are
        // active.
        Make("HighScoreFx", Make("FX", effects)).AddComponent<ParticleSystem>();
    }

    /// <summary>A car prefab: root with its upgrades and run capture, the body tagged Player, a coin trigger and two wheels.</summary>
    static GameObject Car(string name, GameObject holder, GameObject[] riders)
    {
        // The car is built under the holder passed in, the inactive Prefabs object, so none of its
        // scripts wake here.
        var root = Make(name, holder);
        var upgrades = root.AddComponent<UpgradeLoader>();
        // The engine and speed tables have three entries each, rising by 4 and by 3. The fuel
        // table has four entries, rising by 0.03 from 0.27.
        upgrades.engineUpgrade = new float[] { 20, 24, 28 };
        upgrades.speedUpgrade = new float[] { 15, 18, 21 };
        upgrades.fuelUpgrade = new float[] { 0.27f, 0.3f, 0.33f, 0.36f };

        var body = Make("Body", root, "Player");
        body.AddComponent<SpriteRenderer>();
        // The body and both wheels get the same linear drag of 0.5.
        body.AddComponent<Rigidbody2D>().drag = 0.5f;
        body.AddComponent<BoxCollider2D>().size = new Vector2(3, 1);
        var engine = body.AddComponent<AudioSource>();
        var carController = body.AddComponent<CarController>();
        // The engine sound is the AudioSource on the body itself.
        carController.EngineSoundS = engine;

        var wheelRoot = Make("Wheels", root);
        var wheels = new List<SpriteRenderer>();
        var wheelBodies = new List<Rigidbody2D>();
        // The front wheel (x 1.2) is made first and the back wheel (x -1.2) second. Index 0 is
        // therefore the front and index 1 the back in every list built here, which the customizer
        // and SN_DataManager below rely on.
        foreach (var x in new[] { 1.2f, -1.2f })
        {
            var wheel = Make(x > 0 ? "FrontWheel" : "BackWheel", wheelRoot, "PlayerWheel");
            // Wheels hang under Wheels, a sibling of Body, each with its own Rigidbody2D, and this
            // method joins neither to the body. With radius 0.4 at y -0.6, each wheel reaches down
            // to y -1.0 below the root.
            wheel.transform.localPosition = new Vector3(x, -0.6f, 0);
            wheel.AddComponent<CircleCollider2D>().radius = 0.4f;
            wheelBodies.Add(wheel.AddComponent<Rigidbody2D>());
            // Index Count - 1 is the Rigidbody2D just added in this pass.
            wheelBodies[wheelBodies.Count - 1].drag = 0.5f;
            wheels.Add(wheel.AddComponent<SpriteRenderer>());
            wheel.AddComponent<WheelParticle>();
        }
        carController.wheels = wheelBodies.ToArray();

        var customizer = body.AddComponent<CarCustomizationLoader>();
        customizer.FrontWheel = wheels[0];
        customizer.BackWheel = wheels[1];
        customizer.wheels = wheels.ToArray();
        customizer.Body = body.GetComponent<SpriteRenderer>();
        // Fill is not run on the customizer or the UpgradeLoader, so the empty extraPortion,
        // sprite and material arrays given here stay empty.
        customizer.extraPortion = new SpriteRenderer[0];
        upgrades.carCustomizer = customizer;
        upgrades.wheelSprites = new Sprite[0];
        upgrades.carMaterials = new Material[0];

        var spawner = body.AddComponent<CharacterSpawner>();
        spawner.oggy = riders[0];
        spawner.olivia = riders[1];
        spawner.jack = riders[2];
        spawner.johntheDon = riders[3];
        spawner.hipPosition = Make("Hip", body).transform;
        // Hip sits 0.8 above the body's centre. Hand and Foot stay at the body's origin, because
        // Make places children at their parent's origin.
        spawner.hipPosition.localPosition = new Vector3(0, 0.8f, 0);
        spawner.handPosition = Make("Hand", body).transform;
        spawner.footPosition = Make("Foot", body).transform;
        spawner.characterFaces = new Sprite[0];
        var ai = body.AddComponent<SN_AIPlayer>();
        ai.carController = carController;
        // A bare material named BW.
        ai.bwMat = new Material { name = "BW" };
        var recorder = body.AddComponent<SN_InputDataManager>();
        recorder.carRoot = root.transform;
        recorder.carController = carController;

        var deadTrigger = Make("DeadTrigger", body);
        // The dead trigger sits 1.5 above the body's centre and keeps its default box size.
        deadTrigger.transform.localPosition = new Vector3(0, 1.5f, 0);
        deadTrigger.AddComponent<BoxCollider2D>().isTrigger = true;
        deadTrigger.AddComponent<DeadTrigger>();
        var coinTrigger = Make("CoinTrigger", body, "CoinTrigger");
        coinTrigger.AddComponent<BoxCollider2D>().isTrigger = true;
        // A 3-by-2 box covers the 3-by-1 body with half a unit more above and below.
        coinTrigger.GetComponent<BoxCollider2D>().size = new Vector2(3, 2);

        var capture = root.AddComponent<SN_DataManager>();
        capture.carRoot = root.transform;
        capture.carBody = body.transform;
        // wheelBodies[0] is the front wheel and wheelBodies[1] the back, matching the order they
        // were made in.
        capture.carFrontWheel = wheelBodies[0].transform;
        capture.carRearWheel = wheelBodies[1].transform;

        var label = Make("NameLabel", body);
        Fill(label.AddComponent<SetPlayersName>());
        // The label's canvas starts disabled.
        Make("LabelCanvas", label).AddComponent<Canvas>().enabled = false;
        return root;
    }

    /// <summary>A rider prefab: hip and hands pinned to the car by joints that CharacterSpawner connects, and the bones a ghost replays.</summary>
    static GameObject Rider(string name, GameObject holder)
    {
        var root = Make(name, holder);
        var connection = root.AddComponent<CharacterConnection>();
        var hip = Make("Hip", root);
        hip.AddComponent<Rigidbody2D>();
        hip.AddComponent<SpriteRenderer>();
        // The hip carries both a hinge and a spring joint, the hand only a hinge. None of them has
        // a connected body set here.
        connection.hipConnection = hip.AddComponent<HingeJoint2D>();
        connection.hipSpring = hip.AddComponent<SpringJoint2D>();
        var hand = Make("Hand", root);
        hand.AddComponent<Rigidbody2D>();
        hand.AddComponent<SpriteRenderer>();
        connection.handConnection = hand.AddComponent<HingeJoint2D>();
        var bones = root.AddComponent<SN_CharacterBody>();
        bones.hip = hip.transform;
        bones.wrist = hand.transform;
        // Runs after hip and wrist are set, so only the other unset fields of SN_CharacterBody get
        // placeholder children under the rider root.
        Fill(bones);
        return root;
    }

    /// <summary>
    /// The tag defaults to Untagged, and a null parent leaves the object at the root.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        // With worldPositionStays false, a child starts at its parent's origin, so later
        // localPosition values are offsets from that origin.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    static GameObject Inactive(string name, GameObject parent)
    {
        var go = Make(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Gives every unset field shown in the inspector a blank placeholder, as a scene wires each
    /// one to a HUD piece, a sound or a sprite: components on a child named after the field,
    /// assets made empty.
    /// </summary>
    public static void Fill(MonoBehaviour script)
    {
        // NonPublic is included so that private [SerializeField] fields are reached. Static fields
        // are never looked at.
        foreach (var field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            // Skips the fields an inspector hides: [NonSerialized] fields, [HideInInspector]
            // fields, and non-public fields without [SerializeField].
            if (field.IsDefined(typeof(NonSerializedAttribute)) || field.IsDefined(typeof(HideInInspector)) || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))) continue;
            var type = field.FieldType;
            var value = field.GetValue(script);
            // Placeable excludes Transform by name, since Transform is itself a Component, and
            // also excludes abstract types, which AddComponent cannot create. Arrays of other
            // element types fall to the branch below, which acts only on null, and Placeholder
            // returns null for an array type, so they stay null.
            if (type.IsArray && Placeable(type.GetElementType()))
            {
                var array = value as Array;
                // A null or empty array counts as unset and becomes three slots, while a longer
                // array keeps its length. Only slots that are null by reference are filled, so a
                // destroyed object left in a slot stays.
                if (array == null || array.Length == 0) array = Array.CreateInstance(type.GetElementType(), 3);
                for (int i = 0; i < array.Length; i++)
                    if (array.GetValue(i) == null) array.SetValue(Placeholder(type.GetElementType(), field.Name + i, script), i);
                // Written back even when nothing changed, because a new array may have been made
                // above.
                field.SetValue(script, array);
            }
            else if (value == null || (value is UnityEngine.Object o && !o)) field.SetValue(script, Placeholder(type, field.Name, script));
        }
    }

    /// <summary>Element types an array field is filled with; Transform arrays stay as they are.</summary>
    static bool Placeable(Type type) =>
        type == typeof(AudioClip) || type == typeof(Sprite) || type == typeof(Material) || type == typeof(GameObject)
        || (type != typeof(Transform) && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract);

    /// <summary>
    /// Assets are made standalone, while GameObjects, Transforms and components become new children
    /// of the owner, named after the field or the field plus its index.
    /// </summary>
    static object Placeholder(Type type, string name, MonoBehaviour owner)
    {
        // 44100 samples at 44100 Hz in one channel make a clip one second long.
        if (type == typeof(AudioClip)) return AudioClip.Create(name, 44100, 1, 44100, false);
        // A 4-by-4 texture with the rect covering all of it and the pivot at the bottom-left
        // corner. The name is not used for sprites.
        if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(4, 4, TextureFormat.RGB24, false), new Rect(0, 0, 4, 4), Vector2.zero);
        if (type == typeof(Material)) return new Material { name = name };
        if (type == typeof(GameObject)) return Make(name, owner.gameObject);
        // A single Transform field gets the transform of a fresh child, unlike Transform arrays,
        // which Fill leaves alone.
        if (type == typeof(Transform)) return Make(name, owner.gameObject).transform;
        // Anything that is not a concrete Component comes back null, so the field stays unset.
        if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
        var go = Make(name, owner.gameObject);
        // The TextMeshProUGUI is added first, so it is already on the child when the
        // LeanLocalizedText is added.
        if (typeof(LeanLocalizedText).IsAssignableFrom(type)) go.AddComponent<TextMeshProUGUI>();
        var component = go.AddComponent(type);
        // An AudioSource placeholder also gets its own one-second clip, so its clip is never null.
        if (component is AudioSource source) source.clip = AudioClip.Create(name, 44100, 1, 44100, false);
        return component;
    }
}
