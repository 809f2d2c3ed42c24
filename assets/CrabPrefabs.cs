/*
 * Builds the crab boss and every object it spawns as freshly made prefabs. Crab calls Controller,
 * ShockWave three times and Remnant. Controller builds the jump's falling minion, the bubble bomb
 * and a crab bubble taken from EnemyPrefabs. The animator states run the crab's components through
 * event names such as "SpawnShockWaveLeft" or "PlayWakeSound", matched by string, so renaming a
 * method or an event breaks that link without any compile error.
 */
using UnityEngine;

/// <summary>
/// The crab boss, its remnant, its attacks (shock waves of spikes and clouds, bubble bombs,
/// bubbles, the falling minion) and its animator controller. Everything the crab leaves in the
/// room is tagged BossSpawn, so its death and a room change clear it.
/// </summary>
public static class CrabPrefabs
{
    /// <summary>
    /// Root on the Boss layer; child 0 its contact box (DamagePlayer), 1 and 2 its claws, 3 the
    /// glow tinted with it.
    /// </summary>
    public static GameObject Crab()
    {
        GameObject crab = Host.Prefab("Crab Boss");
        crab.layer = Layers.Boss;
        // Body, the two claws and Glow are created in that order, which fixes the child indices in
        // the summary above; inserting another child before Glow shifts them.
        GameObject body = Host.Prefab("Body", crab.transform);
        body.layer = Layers.Damage;
        // The hurting box, 0.6 by 0.36, sits just inside the root's 0.64 by 0.4 box.
        body.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.36f);
        body.AddComponent<DamagePlayer>().damage = 2;
        Host.Prefab("Left Claw", crab.transform).AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Crab Claw");
        Host.Prefab("Right Claw", crab.transform).AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Crab Claw");
        Host.Prefab("Glow", crab.transform).AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Crab Glow");

        crab.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Crab Boss");
        crab.AddComponent<BoxCollider2D>().size = new Vector2(0.64f, 0.4f);
        crab.AddComponent<Animator>().runtimeAnimatorController = Controller();
        CrabBoss boss = crab.AddComponent<CrabBoss>();
        boss.maxHealth = 30;
        // Phase health is half of the 30 maximum.
        boss.phaseHealth = 15;
        // The left fan spans 200 to 250 degrees and the right fan 290 to 340, one each side of
        // straight down at 270. The jump wave spans 0 to 315 with 8 spikes and 4 clouds, and it
        // alone has killBlocks set.
        boss.shockwaveLeft = ShockWave("Shock Wave Left", 200, 250, 3, 2, false);
        boss.shockwaveRight = ShockWave("Shock Wave Right", 290, 340, 3, 2, false);
        boss.shockwaveJump = ShockWave("Shock Wave Jump", 0, 315, 8, 4, true);
        boss.walkSounds = Blank.Clips("Crab Walk", 2);
        boss.jumpChargeSound = Blank.Clip("Crab Jump Charge");
        boss.jumpSound = Blank.Clip("Crab Jump");
        boss.jumpLandSound = Blank.Clip("Crab Land");
        boss.hitSounds = Blank.Clips("Crab Hit", 2);
        boss.clawSwipeSound = Blank.Clip("Crab Swipe");
        boss.shockChargeSound = Blank.Clips("Crab Shock Charge", 2);
        boss.shockImpactSound = Blank.Clip("Crab Shock Impact");
        boss.defaultHitSound = Blank.Clips("Boss Hit", 2);
        boss.wakeSounds = Blank.Clips("Crab Wake", 2);
        boss.deathSounds = Blank.Clips("Crab Death", 2);
        boss.shockSound = Blank.Clip("Crab Shocked", 1f);
        boss.remenantPref = Remnant();
        boss.remenantIndex = 2;
        return crab;
    }

    /// <summary>
    /// What is left of the crab: an empty shell.
    /// </summary>
    public static GameObject Remnant()
    {
        GameObject shell = Host.Prefab("Crab Shell");
        shell.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Crab Shell");
        return shell;
    }

    /// <summary>
    /// Idle, then Detect picks "attack": 0 Roam, 1 Jump (landing sends a shock wave all round;
    /// a minion falls in phase 1), 2 Bubble Bomb (then Bubble Spawn in phase 2), 3 and 4 the
    /// left and right claw slams, 5 Swipe, 6 Step (a tile forward, then Roam back), 7 both claws.
    /// From any state: "cutscene" to Center (back to the arena's centre), then Wake (phase 2:
    /// invincible, nodes on), "shock" to Shocked then Stunned, "death" to Death (death switch,
    /// remnant), then Dead removes the crab.
    /// </summary>
    public static RuntimeAnimatorController Controller()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController("Crab Boss");
        // The "speed" parameter starts at 1.
        c.AddParameter("speed", 1f);
        CrabBossIdle idle = new CrabBossIdle();
        idle.minIdleTime = 0.6f;
        idle.maxIdleTime = 1.2f;
        // The idle behaviour keeps its own 0.6 to 1.2 range; the crab leaves Idle only on
        // "change".
        c.AddState("Idle", 1f, true, idle).AddTransition("Detect", AnimatorCondition.If("change"));
        AnimatorState detect = c.AddState("Detect", 1f, true, new CrabPlayerDetect());
        // An index in this array is the "attack" value that selects it. For example, attack 5 goes
        // to "Swipe" and attack 1 to "Jump Charge", so reordering the array remaps every attack.
        string[] attacks = { "Roam", "Jump Charge", "Bubble Bomb", "Slam Left", "Slam Right", "Swipe", "Step", "Slam" };
        for (int i = 0; i < attacks.Length; i++)
        {
            detect.AddTransition(attacks[i], AnimatorCondition.Equal("attack", i));
        }

        CrabBossLinearMove roam = new CrabBossLinearMove();
        // Roam and jump test only the Wall layer, not the wider EnemyPrefabs.Walls set.
        roam.collisionMask = Layers.Mask(Layers.Wall);
        roam.delay = 0.3f;
        roam.minDistance = 0.16f;
        roam.maxDistance = 1f;
        roam.moveSpeed = 0.5f;
        c.AddState("Roam", 0.6f, true, roam).AddEvent(0f, "PlayWalkSound").AddTransition("Idle", AnimatorCondition.If("change"));

        // Jump Charge is not looped and moves on to Jump by itself once its full length has
        // played.
        c.AddState("Jump Charge", 0.4f, false).AddEvent(0f, "PlayJumpChargeSound").AddTransition("Jump", true, 1f);
        CrabBossJump jump = new CrabBossJump();
        // Each controller build makes its own falling-minion prefab.
        jump.fallSpawn = Fall();
        jump.jumpForce = 2f;
        jump.gravity = 8f;
        jump.collisionMask = Layers.Mask(Layers.Wall);
        c.AddState("Jump", 1f, true, jump).AddEvent(0f, "PlayJumpSound").AddTransition("Land", AnimatorCondition.If("change"));
        // The landing sound, the all-round shock wave and the camera shake all fire at event time
        // 0 of Land.
        c.AddState("Land", 0.4f, false).AddEvent(0f, "PlayJumpLandSound").AddEvent(0f, "SpawnShockWaveJump")
            .AddEvent(0f, "ShakeCamera").AddTransition("Idle", true, 1f);

        CrabBossBubbleBomb bombs = new CrabBossBubbleBomb();
        bombs.bomb = BubbleBomb();
        bombs.delay = 0.4f;
        // On "change", the "phase2" flag decides whether bubbles follow the bombs or the crab goes
        // straight back to Idle.
        c.AddState("Bubble Bomb", 1f, true, bombs)
            .AddTransition("Bubble Spawn", AnimatorCondition.If("change"), AnimatorCondition.If("phase2"))
            .AddTransition("Idle", AnimatorCondition.If("change"), AnimatorCondition.IfNot("phase2"));
        CrabBossBubbleSpawn bubbles = new CrabBossBubbleSpawn();
        // With crab set to true the bubble is tagged BossSpawn, unlike the enemy list's bubble.
        bubbles.bubblePref = EnemyPrefabs.Bubble("Crab Bubble", true);
        bubbles.delay = 0.5f;
        bubbles.spawnCount = 2;
        c.AddState("Bubble Spawn", 1f, true, bubbles).AddTransition("Idle", AnimatorCondition.If("change"));

        Slam(c, "Slam Left", "SpawnShockWaveLeft");
        Slam(c, "Slam Right", "SpawnShockWaveRight");
        // The helper already fires the left wave at 0.5; this adds the right wave at the same
        // time, so both fans share one impact sound and one shake.
        Slam(c, "Slam", "SpawnShockWaveLeft").AddEvent(0.5f, "SpawnShockWaveRight");
        c.AddState("Swipe", 0.6f, false).AddEvent(0.2f, "PlayClawSwipeSound").AddTransition("Idle", true, 1f);
        CrabBossMoveForward step = new CrabBossMoveForward();
        step.moveSpeed = 0.4f;
        c.AddState("Step", 1f, true, step).AddEvent(0f, "PlayWalkSound").AddTransition("Roam", AnimatorCondition.If("change"));

        CrabBossCenter center = new CrabBossCenter();
        center.moveSpeed = 0.5f;
        c.AddState("Center", 1f, true, center).AddEvent(0f, "PlayWalkSound").AddTransition("Wake", AnimatorCondition.If("change"));
        // Invincibility covers the whole two-unit Wake state (events at 0 and 2), and nodes start
        // at 1.5 while it is still on. The 0 and 1 arguments go to the two PlayWakeSound calls,
        // and wakeSounds holds two clips.
        c.AddState("Wake", 2f, false).AddEvent(0f, "StartInvincible").AddEvent(0f, "PlayWakeSound", 0)
            .AddEvent(0.5f, "ShakeCamera").AddEvent(1f, "PlayWakeSound", 1).AddEvent(1.5f, "StartNodes")
            .AddEvent(2f, "StopInvincible").AddTransition("Idle", true, 1f);
        // Shocked lasts until "shock" is cleared, then Stunned lasts until "stun" is cleared.
        c.AddState("Shocked", 0.5f, true).AddTransition("Stunned", AnimatorCondition.IfNot("shock"));
        c.AddState("Stunned", 0.5f, true).AddTransition("Idle", AnimatorCondition.IfNot("stun"));
        // HandleDeath runs at 1, before the remnant spawns and the music resumes at 2.
        c.AddState("Death", 2f, false).AddEvent(0f, "PlayDeathSound", 0).AddEvent(1f, "HandleDeath")
            .AddEvent(1.5f, "PlayDeathSound", 1).AddEvent(2f, "SpawnRemenant").AddEvent(2f, "ResumeBGM")
            .AddTransition("Dead", true, 1f);
        // A zero-length state whose behaviour is B_Destroy.
        c.AddState("Dead", 0f, false, new B_Destroy());
        // Death cannot restart itself while "death" stays set. The Center and Shocked transitions
        // below are guarded by IfNot("death"), so a dying crab is not pulled out of Death.
        c.AddAnyStateTransition("Death", AnimatorCondition.If("death")).canTransitionToSelf = false;
        c.AddAnyStateTransition("Center", AnimatorCondition.If("cutscene"), AnimatorCondition.IfNot("death"));
        c.AddAnyStateTransition("Shocked", AnimatorCondition.If("shock"), AnimatorCondition.IfNot("death")).canTransitionToSelf = false;
        return c;
    }

    /// <summary>
    /// Returns the state so a caller can add more events, as the two-claw Slam does.
    /// </summary>
    private static AnimatorState Slam(RuntimeAnimatorController c, string name, string wave)
    {
        return c.AddState(name, 0.8f, false).AddEvent(0f, "PlayShockChargeSound").AddEvent(0.5f, "PlayShockImpactSound")
            .AddEvent(0.5f, wave).AddEvent(0.5f, "ShakeCamera").AddTransition("Idle", true, 1f);
    }

    /// <summary>
    /// Fans of spike emitters and clouds between the two angles (degrees, 270 is down).
    /// </summary>
    public static GameObject ShockWave(string name, float minAngle, float maxAngle, int spikes, int clouds, bool killBlocks)
    {
        // Each shock wave gets its own spike emitter and cloud prefab.
        GameObject wave = Host.Prefab(name);
        ShockWaveEmitter emitter = wave.AddComponent<ShockWaveEmitter>();
        emitter.spikeEmitter = SpikeEmitter();
        emitter.minAngle = minAngle;
        emitter.maxAngle = maxAngle;
        emitter.spawnCount = spikes;
        emitter.speed = 1f;
        emitter.distance = 1.2f;
        emitter.spawnTime = 0.1f;
        emitter.minSpikeRange = 0.1f;
        emitter.maxSpikeRange = 1.2f;
        emitter.cloudPref = Cloud();
        emitter.cloudCount = clouds;
        emitter.cloudSpeed = 0.8f;
        emitter.cloudDistance = 0.6f;
        emitter.killBlocks = killBlocks;
        return wave;
    }

    /// <summary>
    /// The spike prefab is referenced through spikePref and is not a child of the emitter.
    /// </summary>
    private static GameObject SpikeEmitter()
    {
        GameObject emitter = Host.Prefab("Spike Emitter");
        emitter.tag = "BossSpawn";
        SpikeEmitter spikes = emitter.AddComponent<SpikeEmitter>();
        spikes.collisionMask = Layers.Mask(Layers.Wall);

        GameObject spike = Host.Prefab("Spike");
        spike.tag = "BossSpawn";
        spike.layer = Layers.Damage;
        spike.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Spike");
        spike.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.1f);
        spike.AddComponent<DamagePlayer>().damage = 1;
        RuntimeAnimatorController c = new RuntimeAnimatorController("Spike");
        // Wait has no length and leaves only when "type" is 1 or 2. Each variant plays 0.5 and
        // then reaches Gone.
        c.AddState("Wait", 0f, false).AddTransition("Spike 1", AnimatorCondition.Equal("type", 1)).AddTransition("Spike 2", AnimatorCondition.Equal("type", 2));
        c.AddState("Spike 1", 0.5f, false).AddTransition("Gone", true, 1f);
        c.AddState("Spike 2", 0.5f, false).AddTransition("Gone", true, 1f);
        c.AddState("Gone", 0f, false, new B_Destroy());
        spike.AddComponent<Animator>().runtimeAnimatorController = c;
        spikes.spikePref = spike;
        return emitter;
    }

    /// <summary>
    /// Child 0 holds the cloud's hurting box; "change" fades the cloud out.
    /// </summary>
    private static GameObject Cloud()
    {
        // Only the Puff child is on the Damage layer with DamagePlayer; the cloud root carries the
        // sprite, animator and Cloud mover.
        GameObject cloud = Host.Prefab("Cloud");
        cloud.tag = "BossSpawn";
        GameObject puff = Host.Prefab("Puff", cloud.transform);
        puff.layer = Layers.Damage;
        puff.AddComponent<BoxCollider2D>().size = new Vector2(0.12f, 0.12f);
        puff.AddComponent<DamagePlayer>().damage = 1;
        cloud.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Cloud");
        RuntimeAnimatorController c = new RuntimeAnimatorController("Cloud");
        c.AddState("Drift", 0.5f, true).AddTransition("Fade", AnimatorCondition.If("change"));
        c.AddState("Fade", 0.3f, false).AddTransition("Gone", true, 1f);
        c.AddState("Gone", 0f, false, new B_Destroy());
        cloud.AddComponent<Animator>().runtimeAnimatorController = c;
        cloud.AddComponent<Cloud>().collisionMask = Layers.Mask(Layers.Wall);
        return cloud;
    }

    /// <summary>
    /// Flies to its target (Fly lasts the flight, as BubbleBomb scales the animator's speed, and
    /// drops to projectile depth at 0.7 of it), then Burst switches on child 0's hurting box.
    /// </summary>
    private static GameObject BubbleBomb()
    {
        GameObject bomb = Host.Prefab("Bubble Bomb");
        bomb.tag = "BossSpawn";
        GameObject burst = Host.Prefab("Burst", bomb.transform);
        burst.layer = Layers.Damage;
        BoxCollider2D box = burst.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.24f, 0.24f);
        // The burst box starts disabled, so the bomb does no harm in flight. EnemyColliderCurve
        // with child 0 enables it on entering Burst and disables it on exit.
        box.enabled = false;
        burst.AddComponent<DamagePlayer>().damage = 1;
        bomb.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Bubble Bomb");
        RuntimeAnimatorController c = new RuntimeAnimatorController("Bubble Bomb");
        // "AjustDepth" is the event name as the receiving method spells it. Fly ends only on
        // "hit", not when its time runs out.
        c.AddState("Fly", 1f, false).AddEvent(0.7f, "AjustDepth").AddTransition("Burst", AnimatorCondition.If("hit"));
        EnemyColliderCurve curve = new EnemyColliderCurve();
        curve.child = 0;
        c.AddState("Burst", 0.3f, false, curve).AddTransition("Gone", true, 1f);
        c.AddState("Gone", 0f, false, new B_Destroy());
        bomb.AddComponent<Animator>().runtimeAnimatorController = c;
        BubbleBomb bubbleBomb = bomb.AddComponent<BubbleBomb>();
        bubbleBomb.spawnSound = Blank.Clips("Bubble Bomb Spawn", 2);
        bubbleBomb.explodeSound = Blank.Clip("Bubble Bomb Burst");
        bubbleBomb.moveSpeed = 0.8f;
        return bomb;
    }

    /// <summary>
    /// A minion falling from above the spot (child 0 the drop, one unit up).
    /// </summary>
    private static GameObject Fall()
    {
        GameObject fall = Host.Prefab("Fall Spawn");
        fall.tag = "BossSpawn";
        GameObject drop = Host.Prefab("Drop", fall.transform);
        // The drop starts one unit above the spawn point.
        drop.transform.localPosition = new Vector3(0, 1f, 0);
        drop.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Falling Minion");
        FallSpawn spawn = fall.AddComponent<FallSpawn>();
        spawn.moveSpeed = 2f;
        // This MudMaw is built separately from the one in the enemy list.
        spawn.enemyToSpawn = EnemyPrefabs.MudMaw();
        spawn.fallSound = Blank.Clip("Minion Fall");
        return fall;
    }
}
