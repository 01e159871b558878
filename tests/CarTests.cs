/*
 * Integration tests that start a level, advance game time with Game.Run or EngineHost.Step, and
 * check how cars, riders and AI cars are spawned, dressed, upgraded, moved and removed. Every test
 * begins with Start. Without arguments it returns the GameManager of the level that
 * Game.StartLevel started. With a prefs action it runs the action, reloads Level0 so the saved
 * values are read during spawning, and runs the level first. Cars are found as children of the
 * root Players object by name prefix, and each test ends by checking that Debug recorded no
 * errors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CarTests
{
    static Transform Players => GameObject.Find("/Players").transform;
    static GameObject[] Cars(string prefix) => Players.Cast<Transform>().Where(t => t.name.StartsWith(prefix)).Select(t => t.gameObject).ToArray();
    /// <summary>
    /// Single throws unless exactly one friend car is active, so the tests that use Friend rely on
    /// the pool keeping just one active.
    /// </summary>
    static GameObject Friend => Cars("Friend").Single(f => f.activeSelf);
    static SetPlayersName Label(GameObject car) => car.GetComponentInChildren<SetPlayersName>();
    /// <summary>
    /// These are the bodies under the car's first CharacterConnection, which the tests use to see
    /// whether the rider is frozen or simulated.
    /// </summary>
    static Rigidbody2D[] Rider(GameObject car) => car.GetComponentInChildren<CharacterConnection>().GetComponentsInChildren<Rigidbody2D>();
    /// <summary>
    /// Passing the joined errors as the message makes a failure list every logged error.
    /// </summary>
    static void NoErrors() => Assert.True(Debug.errors.Count == 0, string.Join("\n", Debug.errors));

    /// <summary>
    /// With prefs, the action runs before LoadScene, so the new level reads the values at spawn.
    /// The level then runs for seconds of game time (3.5 by default) before the fresh
    /// GameManager.instance is returned.
    /// </summary>
    static GameManager Start(System.Action prefs = null, float seconds = 3.5f)
    {
        var game = Game.StartLevel();
        if (prefs == null) return game;
        prefs();
        SceneManager.LoadScene("Level0");
        Game.Run(seconds);
        return GameManager.instance;
    }

    static GameObject Box(string tag, Vector3 at, bool trigger = false)
    {
        var go = new GameObject(tag) { tag = tag };
        go.transform.position = at;
        go.AddComponent<BoxCollider2D>().isTrigger = trigger;
        return go;
    }

    [Fact]
    public void StartPointSpawnsThePlayerThenTheEnemyAndAFriendPool()
    {
        var game = Start();
        // This count is read before spawning so the later check measures the one friend car this
        // spawn adds.
        int spawned = game.friendsCarSpawned;
        StartPoint.instance.SpawnAllCars();
        Game.Run(0.4f);

        // After 0.4 seconds only the player car exists, so child 0 is the only car.
        var car = Players.GetChild(0).gameObject;
        Assert.Equal(new[] { car }, Cars(""));
        Assert.Equal("Car0(Clone)", car.name);
        Assert.All(car.GetComponentsInChildren<Transform>().Where(t => !t.GetComponentInParent<CharacterConnection>()), t => Assert.Equal(11, t.gameObject.layer));
        Assert.All(car.GetComponentsInChildren<CarCustomizationLoader>()[0].wheels, r => Assert.Equal("Vehicle", r.sortingLayerName));
        Assert.Same(car.GetComponentInChildren<CarController>(), StartPoint.PlayerCarController);
        Assert.Same(car.GetComponentInChildren<CarController>(), Game.PlayerCar.GetComponent<CarController>());

        // Another 0.3 seconds must bring in the enemy car and the friend pool: three friend
        // objects with one active, and friendsCarSpawned one higher.
        Game.Run(0.3f);
        Assert.Equal(CarController.ControlType.ENEMY, Cars("EnemyCar7").Single().GetComponentInChildren<CarController>().controlType);
        Assert.Equal(3, Cars("Friend").Length);
        Assert.Equal(CarController.ControlType.AI, Friend.GetComponentInChildren<CarController>().controlType);
        Assert.Equal(spawned + 1, game.friendsCarSpawned);

        // ResetCar must leave two Car0 objects, and four friend objects with two of them active.
        StartPoint.instance.ResetCar();
        Game.Run(0.3f);
        Assert.Equal(2, Cars("Car0").Length);
        Assert.Equal(2, Cars("Friend").Count(f => f.activeSelf));
        Assert.Equal(4, Cars("Friend").Length);

        var pool = StartPoint.instance.friendsCarList;
        for (int i = 0; i < 6; i++) StartPoint.instance.SpawnFriendsCar(true);
        // Entries 1, 2 and 6 of the pool are destroyed, then one frame is stepped so the
        // destruction has taken effect before ResetCarList runs.
        foreach (int i in new[] { 1, 2, 6 }) Object.Destroy(pool[i]);
        EngineHost.Step();
        StartPoint.instance.ResetCarList(true);
        // After ResetCarList every pool entry must be alive, and friendsNameList must follow pool
        // order one for one.
        Assert.All(pool, c => Assert.True(c));
        Assert.Equal(pool.Select(c => c.GetComponentInChildren<CharacterSpawner>(true).name), StartPoint.instance.friendsNameList);

        // CleanAllCars must empty Players within 0.1 seconds.
        StartPoint.instance.CleanAllCars();
        Game.Run(0.1f);
        Assert.Empty(Cars(""));
        NoErrors();
    }

    [Fact]
    public void TheCockroachCharacterDrivesTheEnemyCarAndStoredNamesReplaceTheDefaults()
    {
        // The stored name array must replace playersName. With CharacterID 3, the Car7 player car
        // must carry no CharacterConnection and no Enemy car may spawn.
        Start(() =>
        {
            PlayerPrefs.SetInt("CharacterID", 3);
            PlayerPrefsX.SetStringArray("GPGPlayerNames", new[] { "a", "b", "c", "d", "e", "f" });
        });
        Assert.Equal(new[] { "a", "b", "c", "d", "e", "f" }, StartPoint.instance.playersName);
        Assert.Null(Cars("Car7").Single().GetComponentInChildren<CharacterConnection>());
        Assert.Empty(Cars("Enemy"));
        NoErrors();
    }

    [Fact]
    public void CharacterSpawnerJoinsTheRiderHoldsItASecondAndFreesOrRebuildsIt()
    {
        // The empty action still forces the reload, and only 0.5 seconds run, so the rider can be
        // seen before it is released.
        Start(() => { }, 0.5f);
        var body = Game.PlayerCar.GetComponent<Rigidbody2D>();
        var spawner = body.GetComponent<CharacterSpawner>();
        var rider = body.GetComponentInChildren<CharacterConnection>();
        Assert.Equal("Oggy(Clone)", rider.name);
        Assert.Same(body, rider.hipConnection.connectedBody);
        Assert.Same(body, rider.hipSpring.connectedBody);
        Assert.Same(body, rider.handConnection.connectedBody);
        // The rider's bodies are not simulated at 0.5 seconds but are simulated 0.6 seconds later,
        // so the hold ends between those two times.
        Assert.All(Rider(body.gameObject), r => Assert.False(r.simulated));
        Game.Run(0.6f);
        Assert.All(Rider(body.gameObject), r => Assert.True(r.simulated));

        spawner.SetCharacterDynamicMode(false);
        Assert.All(Rider(body.gameObject), r => Assert.Equal(RigidbodyType2D.Static, r.bodyType));
        spawner.SetCharacterDynamicMode(true);
        Assert.All(Rider(body.gameObject), r => Assert.Equal(RigidbodyType2D.Dynamic, r.bodyType));

        // GameOverPhysics must clear the hip joint's body, disable the hand joint and set the
        // car's drag to 1.
        spawner.GameOverPhysics();
        Assert.Null(rider.hipConnection.connectedBody);
        Assert.False(rider.handConnection.enabled);
        Assert.Equal(1f, body.drag);

        spawner.RemoveCharacter();
        spawner.ResetCharacter();
        Game.Run(0.1f);
        // A destroyed Unity object compares as false, so this checks that the old rider was
        // removed. The rebuilt rider must be joined and simulated within 0.1 seconds, without the
        // first spawn's hold.
        Assert.False(rider);
        var again = body.GetComponentInChildren<CharacterConnection>();
        Assert.Same(body, again.hipConnection.connectedBody);
        Assert.All(Rider(body.gameObject), r => Assert.True(r.simulated));

        Game.Run(1);
        var prefabs = new[] { "Oggy", "Olivia", "JohnTheDon" };
        foreach (var friend in Cars("Friend"))
        {
            var name = friend.GetComponentInChildren<CharacterSpawner>(true).name;
            Assert.Contains(name, CharacterSelectionInGame.friends);
            // Each spawner name maps by position to a prefab. For example, OLIVIA is index 1, so
            // that friend must carry Olivia(Clone), and JACK must carry JohnTheDon(Clone).
            Assert.Equal(prefabs[new[] { "OGGY", "OLIVIA", "JACK" }.ToList().IndexOf(name)] + "(Clone)", friend.GetComponentInChildren<CharacterConnection>(true).name);
        }
        NoErrors();
    }

    [Fact]
    public void CharacterSelectionInGamePicksTheSavedCharacterAndTheOtherTwoAsFriends()
    {
        // With CharacterID 2, only flag 2 is set, the friends are OLIVIA then OGGY, and the
        // player's rider is JohnTheDon with its spawner named JACK.
        Start(() => PlayerPrefs.SetInt("CharacterID", 2));
        var selection = GameObject.FindGameObjectWithTag("GameController").GetComponent<CharacterSelectionInGame>();
        Assert.Equal(new[] { false, false, true, false }, selection.characters);
        Assert.Equal(new[] { "OLIVIA", "OGGY" }, CharacterSelectionInGame.friends);
        Assert.Equal("JohnTheDon(Clone)", Game.PlayerCar.GetComponentInChildren<CharacterConnection>().name);
        Assert.Equal("JACK", Game.PlayerCar.GetComponent<CharacterSpawner>().name);
        NoErrors();
    }

    [Fact]
    public void SetPlayersNameShowsTheRiderOrCockroachNameAndAPicture()
    {
        Start();
        var picture = Sprite.Create(null, new Rect(), Vector2.zero);
        // The same sprite is added three times, so the enemy label must show it whichever of the
        // three indices is chosen.
        StartPoint.instance.playersImage.AddRange(new[] { picture, picture, picture });
        StartPoint.instance.SpawnAllCars();
        Game.Run(1);
        Assert.Equal("OGGY", Label(Game.PlayerCar.gameObject).playerName.text);
        Assert.Equal("COCKROACHES", Label(Cars("Enemy").Single()).playerName.text);
        Assert.Same(picture, Label(Cars("Enemy").Single()).playerImage.sprite);
        Assert.Equal(Friend.GetComponentInChildren<CharacterSpawner>().name, Label(Friend).playerName.text);
        Assert.True(Label(Friend).GetComponentInChildren<Canvas>().enabled);
        NoErrors();
    }

    [Fact]
    public void DeadTriggerRightsAFlippedPlayerCarAndRemovesAFlippedFriend()
    {
        var game = Start();
        var body = Game.PlayerCar;
        var rider = body.GetComponentInChildren<CharacterConnection>();
        float y = body.position.y;
        // Here body is the player car's Transform. It is turned upside down, and a Ground box is
        // placed at its DeadTrigger so the two overlap.
        body.rotation = Quaternion.Euler(0, 0, 180);
        Box("Ground", body.Find("DeadTrigger").position);
        Game.Run(0.5f);
        // At 0.5 seconds the car must still be flipped. By 1.1 seconds it must be upright and 5
        // units higher, with a new rider joined to the body and two dynamic wheels.
        Assert.Equal(180, body.eulerAngles.z, 1);
        Game.Run(0.6f);
        Assert.Equal(0, body.eulerAngles.z, 1);
        Assert.Equal(y + 5, body.position.y, 1);
        Assert.False(rider);
        Assert.Same(body.GetComponent<Rigidbody2D>(), body.GetComponentInChildren<CharacterConnection>().hipConnection.connectedBody);
        Assert.All(body.parent.Find("Wheels").GetComponentsInChildren<Rigidbody2D>(), w => Assert.Equal(RigidbodyType2D.Dynamic, w.bodyType));
        Assert.Equal(2, body.parent.Find("Wheels").childCount);

        var friend = Friend;
        int spawned = game.friendsCarSpawned;
        var friendBody = friend.GetComponentInChildren<CarController>().transform;
        friendBody.rotation = Quaternion.Euler(0, 0, 180);
        Box("Ground", friendBody.Find("DeadTrigger").position);
        // A flipped friend must stop simulating all its bodies within 0.1 seconds. It must be
        // destroyed within 3.1 seconds, and friendsCarSpawned must drop by one.
        Game.Run(0.1f);
        Assert.All(friendBody.GetComponentsInChildren<Rigidbody2D>(), r => Assert.False(r.simulated));
        Game.Run(3);
        Assert.False(friend);
        Assert.Equal(spawned - 1, game.friendsCarSpawned);
        NoErrors();
    }

    [Fact]
    public void DestroyAIRemovesAFriendInADestroyZoneAndTheEnemyAtACrashPoint()
    {
        Start();
        var cars = new[] { Friend, Cars("Enemy").Single() };
        var fx = new GameObject("Fx");
        // The effect object starts inactive, so seeing it active proves a DestroyAI fired. Both
        // probes share it.
        fx.SetActive(false);
        foreach (var car in cars)
        {
            var probe = new GameObject("DestroyAI");
            // Passing false keeps the probe's local position at zero, so each probe sits on its
            // car controller, where the boxes below are placed.
            probe.transform.SetParent(car.GetComponentInChildren<CarController>().transform, false);
            probe.AddComponent<BoxCollider2D>();
            probe.AddComponent<DestroyAI>().carDestroyParticle = fx;
        }
        Box("DestroyZone", cars[0].GetComponentInChildren<DestroyAI>().transform.position);
        Box("CrashPoint", cars[1].GetComponentInChildren<DestroyAI>().transform.position, true);
        // At 0.7 seconds the enemy at the trigger CrashPoint must be gone while the friend in the
        // DestroyZone still exists. The friend must be gone 0.4 seconds later.
        Game.Run(0.7f);
        Assert.True(fx.activeSelf);
        Assert.True(cars[0]);
        Assert.False(cars[1]);
        Game.Run(0.4f);
        Assert.False(cars[0]);
        NoErrors();
    }

    [Fact]
    public void UpgradeLoaderUpgradesDriveTheCarAndOtherCarsTakeRandomUpgrades()
    {
        var game = Start();
        var body = Game.PlayerCar.GetComponent<Rigidbody2D>();
        CarInput.instance.Gas();
        Game.Run(0.5f);
        float gained = body.velocity.x;
        // The velocity is reset after the engine upgrade, so the next half second must gain more
        // than 1.15 times the speed gained before the upgrade.
        game.CarEngineUpgrade();
        body.velocity = Vector2.zero;
        Game.Run(0.5f);
        Assert.True(body.velocity.x > gained * 1.15f);
        Game.Run(4);
        // After 4 more seconds the speed must settle between 14 and 16, and the speed upgrade must
        // raise it to between 17 and 19.
        Assert.InRange(body.velocity.x, 14, 16);
        game.CarSpeedUpgrade();
        Game.Run(2);
        Assert.InRange(body.velocity.x, 17, 19);

        foreach (var prefab in StartPoint.instance.cars.Append(StartPoint.instance.enemyCar[0]))
        {
            // Every upgrade value is set to a narrow range, 31 to 33 and 41 to 43. Any value a
            // newly spawned car picks from its prefab therefore falls inside the ranges checked
            // below.
            prefab.GetComponent<UpgradeLoader>().engineUpgrade = new float[] { 31, 32, 33 };
            prefab.GetComponent<UpgradeLoader>().speedUpgrade = new float[] { 41, 42, 43 };
        }
        StartPoint.instance.SpawnAllCars();
        Game.Run(0.7f);
        foreach (var car in Cars("Friend").Append(Cars("Enemy").Single()))
        {
            var controller = car.GetComponentInChildren<CarController>(true);
            Assert.InRange(controller.motorPower, 31, 33);
            Assert.InRange(controller.maxSpeed, 41, 43);
        }
        Assert.All(Friend.GetComponentsInChildren<Rigidbody2D>(), r => Assert.Equal(RigidbodyType2D.Dynamic, r.bodyType));
        NoErrors();
    }

    [Fact]
    public void CarCustomizationLoaderDressesTheNamedPartsAndTheWheelsArrayOnlyAboveThree()
    {
        Start();
        var friend = Friend;
        // The layer takes the character right after FriendCar in the name. For example,
        // FriendCar2(Clone) gives FriendVehicle2.
        string layer = "FriendVehicle" + friend.name["FriendCar".Length];
        Assert.All(friend.GetComponentsInChildren<SpriteRenderer>(), r => Assert.Equal(layer, r.sortingLayerName));

        var loader = friend.GetComponentInChildren<CarCustomizationLoader>();
        var extra = Enumerable.Range(0, 2).Select(_ => new GameObject().AddComponent<SpriteRenderer>()).ToArray();
        // With three wheels, only the named parts may take the material and layer, so the extra
        // renderer keeps a null material and Default. With four wheels, both extras must take
        // them.
        loader.wheels = new[] { loader.FrontWheel, loader.BackWheel, extra[0] };
        var material = new Material();
        loader.AssignMaterial(material);
        loader.AssignSortingLayer("Vehicle");
        Assert.Same(material, loader.BackWheel.sharedMaterial);
        Assert.Same(material, loader.Body.sharedMaterial);
        Assert.Equal("Vehicle", loader.FrontWheel.sortingLayerName);
        Assert.Null(extra[0].sharedMaterial);
        Assert.Equal("Default", extra[0].sortingLayerName);

        loader.wheels = loader.wheels.Append(extra[1]).ToArray();
        loader.AssignMaterial(material);
        loader.AssignSortingLayer("Vehicle");
        Assert.All(extra, r => Assert.Same(material, r.sharedMaterial));
        Assert.All(extra, r => Assert.Equal("Vehicle", r.sortingLayerName));
        NoErrors();
    }

    [Fact]
    public void SN_AIPlayerGhostCarLooksGhostlyAndAcceleratesAfterTwoSecondsUnlessAIsAreOff()
    {
        var game = Start();
        Assert.Equal(SN_AIPlayer.AIType.FRIEND_PLAY, Friend.GetComponentInChildren<SN_AIPlayer>().aiType);
        foreach (bool off in new[] { false, true })
        {
            game.deactivateAIs = off;
            // The ghost is a fresh copy of a friend prefab, set to AI and given replay data whose
            // selectedCharacterIndex of 1 must produce an Olivia rider.
            var ghost = Object.Instantiate(StartPoint.instance.cars[1], new Vector3(0, 40, 0), Quaternion.identity);
            var ai = ghost.GetComponentInChildren<SN_AIPlayer>();
            ai.carController.controlType = CarController.ControlType.AI;
            ai.StartPreviousReplayCar("{\"selectedCharacterIndex\":1}");
            StartPoint.instance.StartCoroutine(ai.GetComponent<CharacterSpawner>().SpawnCharacter());
            // This is checked right after StartCoroutine, so SpawnCharacter must build the rider
            // before it first yields.
            Assert.Equal("Olivia(Clone)", ghost.GetComponentInChildren<CharacterConnection>().name);
            Assert.All(ghost.GetComponentsInChildren<SpriteRenderer>(), r => Assert.Equal("GhostVehicle", r.sortingLayerName));
            Assert.Same(ai.bwMat, ai.GetComponent<SpriteRenderer>().sharedMaterial);
            var body = ai.GetComponent<Rigidbody2D>();
            // The car must not move in x for 1.9 seconds. By 2.2 seconds it must move only while
            // deactivateAIs is false.
            Game.Run(1.9f);
            Assert.Equal(0, body.velocity.x);
            Game.Run(0.3f);
            Assert.Equal(!off, body.velocity.x > 0);
        }
        NoErrors();
    }

    [Fact]
    public void MovingObjectCarriesTheCarAndFrozenRiderThenGivesThemBack()
    {
        Start();
        var car = Game.PlayerCar.parent;
        // With the default 1 by 1 box, lowering the centre by 0.5 puts the box's top edge at the
        // front wheel's centre, so the two overlap.
        var platform = Box("Platform", car.Find("Wheels/FrontWheel").position - new Vector3(0, 0.5f, 0));
        // The platform is inactive while MovingObject is added and moveAnim is assigned, so the
        // animator is already set when the component first runs on activation.
        platform.SetActive(false);
        var mover = platform.AddComponent<MovingObject>();
        mover.moveAnim = platform.AddComponent<Animator>();
        platform.SetActive(true);
        Game.Run(0.1f);
        // Within 0.1 seconds the car must be parented to the platform, with its rider frozen and
        // the hip joint off. After 5.6 seconds in all it must be back under Players with the rider
        // simulated and the hand joint on.
        Assert.Same(platform.transform, car.parent);
        var rider = car.GetComponentInChildren<CharacterConnection>();
        Assert.All(Rider(car.gameObject), r => Assert.False(r.simulated));
        Assert.False(rider.hipConnection.enabled);
        Game.Run(0.5f);
        Assert.Equal(true, mover.moveAnim.values["GO"]);
        Game.Run(5);
        Assert.Same(Players, car.parent);
        Assert.All(Rider(car.gameObject), r => Assert.True(r.simulated));
        Assert.True(rider.handConnection.enabled);
        NoErrors();
    }

    [Fact]
    public void PlayersCarCountsAirTimeAndBackFlipsOnlyOffTheGround()
    {
        Start();
        var body = Game.PlayerCar.GetComponent<Rigidbody2D>();
        var ground = Box("Ground", Game.PlayerCar.position + new Vector3(0, -1, 0));
        ground.GetComponent<BoxCollider2D>().size = new Vector2(100, 0.2f);
        // One frame is stepped so the car already touches the ground before the counters are read.
        EngineHost.Step();
        int flips = CarController.sn_backFlips;
        float air = CarController.sn_totalAirTime;
        Game.Run(1);
        Assert.Equal(air, CarController.sn_totalAirTime);

        ground.transform.position += new Vector3(0, -10, 0);
        // The ground moves 10 units down, ending the contact. At 400 degrees per second, one
        // second turns the car 400 degrees, a bit more than one full turn, so exactly one back
        // flip and more than 0.9 seconds of air time are expected.
        body.angularVelocity = 400;
        Game.Run(1);
        Assert.Equal(flips + 1, CarController.sn_backFlips);
        Assert.True(CarController.sn_totalAirTime > air + 0.9f);
        NoErrors();
    }
}
