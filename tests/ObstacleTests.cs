/*
 * Checks the props a level places along the road: each is built inactive at the player's car with
 * a box collider, filled, given its setup and only then activated, so it wakes already overlapping
 * the car. Game.Run and EngineHost.Step advance frames and physics so contact handlers fire; props
 * moved 50 units up never touch the car. Most tests then disable, revive or restart to check that
 * a prop puts itself back, and each ends by asserting Debug.errors is empty.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ObstacleTests
{
    /// <summary>
    /// One clip shared by every prop WithSound gives; plays are counted per AudioSource.
    /// </summary>
    static readonly AudioClip Clip = AudioClip.Create("hit", 44100, 1, 44100, false);

    /// <summary>A prop over the player's car with a box collider and its fields filled; setup runs before it wakes.</summary>
    static T Prop<T>(Action<T> setup = null, bool trigger = true) where T : MonoBehaviour
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.transform.position = Game.PlayerCar.position;
        // Passing trigger false gives a solid collider for props that react to collisions rather
        // than trigger entries.
        go.AddComponent<BoxCollider2D>().isTrigger = trigger;
        var prop = go.AddComponent<T>();
        LevelScene.Fill(prop);
        setup?.Invoke(prop);
        go.SetActive(true);
        return prop;
    }

    /// <summary>
    /// Child looked up by name; a missing child makes Find return null and the GetComponent call
    /// throw.
    /// </summary>
    static T Part<T>(Component prop, string field) => prop.transform.Find(field).GetComponent<T>();

    static void WithSound(Component prop) => prop.gameObject.AddComponent<AudioSource>().clip = Clip;

    static void Reenter(params Component[] props)
    {
        // Moving out and stepping lets physics see an exit, and moving back with a second step
        // gives a fresh entry; without the first step the move would go unseen.
        foreach (var p in props) p.transform.position += Vector3.up * 50;
        EngineHost.Step();
        foreach (var p in props) p.transform.position -= Vector3.up * 50;
        EngineHost.Step();
    }

    [Fact]
    public void BreakingPropsLetGoAfterTheirDelayAndComeBackFrozenWhenDisabled()
    {
        Game.StartLevel();
        // Children get local positions (1,1), (2,1), (3,1) and so on, so each part has its own
        // place to be restored to.
        Action<MonoBehaviour> spread = p => { int i = 1; foreach (Transform t in p.transform) t.localPosition = new Vector3(i++, 1, 0); };
        var bridge = Prop<BreakableBridge>(spread);
        var divide = Prop<BridgeDevideReset>(p => { spread(p); p.breakablepart.AddComponent<HingeJoint2D>(); });
        var active = Prop<ActivateRigidBody>(spread);
        var reset = Prop<ResetRigidBody>(spread);
        var stone = Prop<StoneFall>(spread);
        var pipe = Prop<PipeBreaking>(spread);
        var ladder = Prop<ResetLadder>(spread);
        var rope = Prop<ResetRope>(p => { p.Bridge.AddComponent<Rigidbody2D>(); p.Bridge.transform.SetParent(null); });
        var hinge = divide.breakablepart.GetComponent<HingeJoint2D>();
        var parts = bridge.bridgeParts.Concat(divide.bridgeParts).Concat(active.rigidBodyParts).Concat(reset.rigidBodyParts)
            .Append(stone.rigidStone).Append(pipe.rigidPipe).Append(ladder.rigidLadder).ToList();
        var places = parts.Select(b => b.transform.position).ToList();

        // Half a second is before the break delays end: parts still held, divide hinge off, pipe
        // hinge on; a second more and every part is dynamic.
        Game.Run(0.5f);
        Assert.Equal(RigidbodyType2D.Kinematic, bridge.bridgeParts[0].bodyType);
        Assert.Equal(RigidbodyType2D.Static, stone.rigidStone.bodyType);
        Assert.False(hinge.enabled);
        Assert.True(pipe.pipeHinge.enabled);
        Game.Run(1);
        Assert.All(parts, b => Assert.Equal(RigidbodyType2D.Dynamic, b.bodyType));
        Assert.True(rope.Bridge.GetComponent<Rigidbody2D>().simulated);

        // Pushing every part and running 0.5 s moves them off their places before the props are
        // disabled.
        foreach (var b in parts) b.velocity = new Vector2(1, -5);
        Game.Run(0.5f);
        foreach (var p in new MonoBehaviour[] { bridge, divide, active, reset, stone, pipe, ladder, rope }) p.gameObject.SetActive(false);
        // Disabling puts each body back to non-dynamic at the recorded place and returns both
        // hinges and the rope flag to their start state.
        Assert.All(parts, b => Assert.NotEqual(RigidbodyType2D.Dynamic, b.bodyType));
        Assert.Equal(places, parts.Select(b => b.transform.position));
        Assert.True(hinge.enabled);
        Assert.False(pipe.pipeHinge.enabled);
        Assert.False(rope.Bridge.GetComponent<Rigidbody2D>().simulated);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void CrushPropsBreakOnTheCarAndAreWholeAgainWhenDisabled()
    {
        Game.StartLevel();
        Action<MonoBehaviour> sprite = p => p.gameObject.AddComponent<SpriteRenderer>();
        var bottle = Prop<BottleCrush>(sprite);
        var statue = Prop<StatueCrush>(sprite);
        // This statue sits 50 up, out of the car's reach; only the CoinTrigger-tagged body placed
        // on it for one frame breaks it.
        var apart = Prop<StatueCrush>(p => { sprite(p); p.transform.position += Vector3.up * 50; });
        var coconut = Prop<CoconutCrush>();
        var dual = Prop<DualPumpkin>(p =>
        {
            foreach (var c in p.GetComponentsInChildren<CoconutCrush>(true))
            {
                // Each pumpkin child is lifted 10 up and given its own collider and fields.
                c.transform.localPosition = Vector3.up * 10;
                c.gameObject.AddComponent<BoxCollider2D>();
                LevelScene.Fill(c);
            }
            p.transform.Find("throwPumpkin").gameObject.AddComponent<Rigidbody2D>();
        });
        var selfDestroying = Prop<BottleCrush>(p => { sprite(p); p.selfDestroy = true; });
        var crushed = new Component[] { bottle, statue, apart, coconut, Part<CoconutCrush>(dual, "crushPumpkin"), Part<CoconutCrush>(dual, "throwPumpkin") };
        // Whole means crushFX off and every child renderer and collider on; broken is the reverse.
        void Check(bool whole) => Assert.All(crushed, c =>
        {
            Assert.NotEqual(whole, c.transform.Find("crushFX").gameObject.activeSelf);
            Assert.All(c.GetComponentsInChildren<SpriteRenderer>(true), r => Assert.Equal(whole, r.enabled));
            Assert.All(c.GetComponentsInChildren<Collider2D>(true), r => Assert.Equal(whole, r.enabled));
        });

        var gone = new GameObject("gone", typeof(BoxCollider2D), typeof(Rigidbody2D)) { tag = "CoinTrigger" };
        gone.transform.position = apart.transform.position;
        EngineHost.Step();
        UnityEngine.Object.Destroy(gone);
        Game.Run(0.5f);
        Check(false);
        // The thrown pumpkin is expected to leave upward.
        Assert.True(Part<Rigidbody2D>(dual, "throwPumpkin").velocity.y > 0);
        foreach (var p in new Component[] { bottle, statue, apart, coconut, dual }) p.gameObject.SetActive(false);
        Check(true);
        Game.Run(2);
        // The selfDestroy bottle is gone within 2 s; == null catches a destroyed Unity object.
        Assert.True(selfDestroying == null);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void AnimationsStartOnThePlayersContactAndResetOnANewRunOrDisable()
    {
        var game = Game.StartLevel();
        // Solid collider: this prop reacts to collision, not a trigger entry.
        var continuous = Prop<AnimatorContinuous>(trigger: false);
        var custom = Prop<CustomizeAnimation>(p =>
        {
            p.collisionComponent = p.GetComponent<BoxCollider2D>();
            // The first animator's object is set to leave its parent and later return to this
            // prop.
            p.animatorData[0].gameObject.AddComponent<UnparentObjects>().parentObject = p.transform;
        });
        var resetAnim = Prop<ResetAnim>();
        var home = resetAnim.transform.localPosition;
        // Placed on the PlayerWheel-tagged object with a solid collider, so the wheel touches it.
        var moving = Prop<MovingObject>(p => p.transform.position = GameObject.FindGameObjectWithTag("PlayerWheel").transform.position, false);
        var animator = Part<Animator>(continuous, "animator");
        Assert.False(animator.enabled);

        Game.Run(1.6f);
        Assert.True(animator.enabled);
        Assert.All(custom.animatorData, a => Assert.Equal(true, a.values["COME"]));
        Assert.Null(custom.animatorData[0].transform.parent);
        Assert.False(custom.collisionComponent.enabled);
        Assert.Equal(true, moving.moveAnim.values["GO"]);

        resetAnim.transform.localPosition += Vector3.up;
        // ReviveOnCoin starts a new run, which puts ResetAnim at its home position and the
        // customized animators back under the prop in Init with the collider on.
        game.ReviveOnCoin();
        Assert.Equal(home, resetAnim.transform.localPosition);
        Assert.Equal(custom.transform, custom.animatorData[0].transform.parent);
        Assert.All(custom.animatorData, a => Assert.Equal(("Init", false), (a.currentState, a.values["COME"])));
        Assert.True(custom.collisionComponent.enabled);
        resetAnim.transform.localPosition += Vector3.up;
        // Disabling alone also returns ResetAnim home.
        resetAnim.gameObject.SetActive(false);
        Assert.Equal(home, resetAnim.transform.localPosition);
        continuous.gameObject.SetActive(false);
        // Re-enabling leaves the continuous animator off until the next contact.
        continuous.gameObject.SetActive(true);
        Assert.False(animator.enabled);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TrapPushesThePlayersCarByCharacter()
    {
        Game.StartLevel();
        var car = StartPoint.PlayerCarController.GetComponent<Rigidbody2D>();
        var trap = Prop<AnimatorSingle>();
        Game.Run(0.6f);
        Assert.Equal(true, Part<Animator>(trap, "trapAnimator").values["COME"]);
        // A slope of 1 means equal x and y speed, a 45 degree push.
        Assert.Equal(1, car.velocity.y / car.velocity.x, 3);

        // With CharacterID 3 the same trap gives a slope of 6, so the push depends on the rider.
        PlayerPrefs.SetInt("CharacterID", 3);
        car.velocity = Vector2.zero;
        // The car is stopped and put back on the trap so the second push starts from rest.
        car.position = trap.transform.position;
        Game.Run(0.6f);
        Assert.Equal(6, car.velocity.y / car.velocity.x, 3);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TriggerPropsDoTheirJobOnTheCarAndOnRetryOrDisable()
    {
        var game = Game.StartLevel();
        var layer = Prop<ChangeLayer>();
        var destroy = Prop<Destroy>();
        var destroyOnRetry = Prop<Destroy>(p => p.transform.position += Vector3.up * 50);
        var target = Prop<DestroyObject>();
        var targetOnRetry = Prop<DestroyObject>(p => p.transform.position += Vector3.up * 50);
        // The spawn point is lifted 30 units so the clone's place can be told from the prop's.
        var spawn = Prop<SpawnObstacle>(p => p.spawnPoint.position += Vector3.up * 30);
        var sound = Prop<PlayAudio>(WithSound);
        var fx = Prop<PlayFX>();
        Prop<ActivateUnderground>();

        Game.Run(0.1f);
        // Contact moves the ChangeLayer object to layer 8; disabling it later sets 11.
        Assert.Equal(8, layer.gameObject.layer);
        Assert.True(target.destroyObject == null);
        var spawned = GameObject.Find("spawnObject(Clone)");
        Assert.Equal(spawn.spawnPoint.position, spawned.transform.position);
        Assert.Equal(new[] { fx.clip }, fx.GetComponent<AudioSource>().played);
        Assert.True(game.undergroundActive);

        // A second entry neither replays the sound nor spawns another object.
        Reenter(spawn, sound);
        Assert.Single(sound.GetComponent<AudioSource>().played);
        // Renaming the first clone means a later Find for the clone name sees only a new one.
        spawned.name = "first";
        Assert.Null(GameObject.Find("spawnObject(Clone)"));
        foreach (var p in new Component[] { layer, spawn, sound }) p.gameObject.SetActive(false);
        Assert.Equal(11, layer.gameObject.layer);
        EngineHost.Step();
        // Re-enabling while still on the car counts as a new contact, so the sound plays a second
        // time and a second clone appears.
        foreach (var p in new Component[] { spawn, sound }) p.gameObject.SetActive(true);
        EngineHost.Step();
        Assert.Equal(2, sound.GetComponent<AudioSource>().played.Count);
        Assert.NotNull(GameObject.Find("spawnObject(Clone)"));

        // Four seconds let the touched Destroy prop go; the untouched ones, 50 up, stay until
        // FastRestart removes them a frame later.
        Game.Run(4);
        Assert.True(destroy == null);
        Assert.False(destroyOnRetry == null || targetOnRetry.destroyObject == null);
        game.FastRestart();
        EngineHost.Step();
        Assert.True(destroyOnRetry == null && targetOnRetry.destroyObject == null);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void FireworksPlayOnceForThePlayersCarAndCheckpointsAdvanceTheRoad()
    {
        var game = Game.StartLevel();
        PlayerPrefs.SetInt("CoinAudio", 1);
        // NextRoad 4 is expected to become 5, with NextRoadCar 1, after the checkpoint.
        PlayerPrefs.SetInt("NextRoad", 4);
        var fireworks = Prop<ActivateParticle>(WithSound);
        // The car spawning point at y 33 is what the game's YPosition takes.
        var checkpoint = Prop<ParticleSpawner>(p => { WithSound(p); p.carSpawningPoint.position = new Vector3(0, 33, 0); });
        var highScore = GameObject.FindGameObjectWithTag("LoadObjs").transform.Find("FX/HighScoreFx").GetComponent<ParticleSystem>();

        EngineHost.Step();
        // The step before Reenter lets both props wake before the entries are produced.
        Reenter(fireworks, checkpoint);
        Assert.All(fireworks.particleList, p => Assert.True(p.isPlaying && p.emission.enabled));
        Assert.Single(fireworks.GetComponent<AudioSource>().played);
        Assert.Single(checkpoint.GetComponent<AudioSource>().played);
        Assert.Equal((5, 1), (PlayerPrefs.GetInt("NextRoad"), PlayerPrefs.GetInt("NextRoadCar")));
        Assert.Equal(33, game.YPosition);
        Assert.True(highScore.isPlaying);
        // The high-score effect is placed 20 units past the checkpoint, at its spawn point's
        // height.
        Assert.Equal(new Vector3(checkpoint.transform.position.x + 20, checkpoint.spawnpoint.position.y, 0), highScore.transform.position);
        fireworks.gameObject.SetActive(false);
        Assert.All(fireworks.particleList, p => Assert.False(p.emission.enabled));

        highScore.Stop();
        // A later checkpoint, at 0.05 s steps, advances NextRoad to 6 without starting the stopped
        // high-score effect again.
        Game.Run(0.6f, 0.05f);
        Prop<ParticleSpawner>(WithSound);
        EngineHost.Step(0.05f);
        Assert.Equal(6, PlayerPrefs.GetInt("NextRoad"));
        Assert.False(highScore.isPlaying);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void MilestoneLabelShowsTheNextMilestoneOnTheTrigger()
    {
        Game.StartLevel();
        PlayerPrefs.SetInt("Milestone", 500);
        var sign = Prop<SetMileStoneValue>(p => p.transform.position += Vector3.up * 50);
        EngineHost.Step();
        // Away from the car the sign shows the Milestone pref, 500m; on contact it shows 750m, 250
        // more.
        Assert.Equal("500m", sign.mileStoneText.text);
        sign.transform.position = Game.PlayerCar.position;
        EngineHost.Step();
        Assert.Equal("750m", sign.mileStoneText.text);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void LevelStartPropsDoTheirPart()
    {
        Game.StartLevel();
        PlayerPrefs.SetInt("SelectedTheme", 2);
        PlayerPrefs.SetInt("ThirdTutorialOn", 0);
        var robot = Prop<Robot>(p => p.gameObject.AddComponent<Animator>());
        // The shader prop writes _value into the material's _Glow each frame, so changing it to
        // 0.2 shows after one step.
        var shader = Prop<ShaderFloatAnimator>(p => { p.gameObject.AddComponent<SpriteRenderer>(); p._shaderVariable = "_Glow"; p._value = 0.7f; });
        var music = Prop<SetGamePlayAudio>(p => p.gameObject.AddComponent<AudioSource>());
        var lowFps = Prop<FixFPS>();
        var tutorial = Prop<DeleteTutorial>();
        var merges = Prop<ThemeMerges>(p => { new GameObject().transform.SetParent(p.transform); new GameObject().transform.SetParent(p.transform); });
        var terrain = Prop<TerrainSpawnerNew>(p => { foreach (var t in p.terrainPrefabs) t.AddComponent<ZippyTerrain2D>(); });
        var toUI = Prop<MoveToUI>();
        var ball = Part<Transform>(toUI, "ball");

        EngineHost.Step();
        Assert.InRange((float)robot.GetComponent<Animator>().values["Offset"], 0, 1);
        Assert.Equal(0.7f, shader.GetComponent<SpriteRenderer>().material.GetFloat("_Glow"));
        shader._value = 0.2f;
        EngineHost.Step();
        Assert.Equal(0.2f, shader.GetComponent<SpriteRenderer>().material.GetFloat("_Glow"));
        // SelectedTheme 2 picks gameplayMusicList[2].
        Assert.Equal(new[] { music.gameplayMusicList[2] }, music.GetComponent<AudioSource>().played);
        // With ThirdTutorialOn 0 the tutorial is hidden but kept; with 1 a new one destroys itself
        // within 2 s.
        Assert.False(tutorial.gameObject.activeSelf || tutorial == null);
        PlayerPrefs.SetInt("ThirdTutorialOn", 1);
        var deleted = Prop<DeleteTutorial>();
        Assert.True(merges.gameObject.activeSelf);
        var target = Camera.main.ScreenToWorldPoint(Part<RectTransform>(toUI, "imageUI").position);
        float distance = Vector2.Distance(ball.position, target);

        Game.Run(2);
        Assert.True(deleted == null);
        Assert.False(merges.gameObject.activeSelf);
        // Three terrain prefabs give three clones, named after their slot, under groundContainer.
        Assert.Equal(new[] { "terrainPrefabs0(Clone)", "terrainPrefabs1(Clone)", "terrainPrefabs2(Clone)" },
            terrain.terrains.Select(t => t.name));
        Assert.Equal(3, terrain.groundContainer.childCount);
        // The ball is expected to close at least half the gap to the UI image's world point in 2
        // s; Space stops it in place.
        Assert.True(Vector2.Distance(ball.position, target) < distance / 2);
        EngineHost.PressKey(KeyCode.Space);
        EngineHost.Step();
        var stopped = ball.position;
        Game.Run(0.5f);
        Assert.Equal(stopped, ball.position);

        Assert.True(lowFps.gameObject.activeSelf);
        // Steps of 0.05 s mean 20 frames a second; after that a re-enable switches the FixFPS
        // object off.
        Game.Run(0.6f, 0.05f);
        lowFps.gameObject.SetActive(false);
        lowFps.gameObject.SetActive(true);
        Assert.False(lowFps.gameObject.activeSelf);
        Assert.Empty(Debug.errors);
    }
}
