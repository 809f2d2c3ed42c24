using UnityEngine;

/// <summary>
/// The enemy prefabs, one per EnemyType in the enum's order, with their animator controllers, the
/// Pistil's shot, the Monova's eye beam and the Trail's patch. Every enemy: root on the Enemy layer
/// (sprite, body box, animator, EnemyControl, one behaviour); child 0 the move and contact box on
/// the Damage layer with DamagePlayer; child 1 the status icon animator.
/// </summary>
public static class EnemyPrefabs
{
    public static void Attach(EnemyList list)
    {
        list.enemyPrefs = new GameObject[] { MudMaw(), Trail(), Pistil(), Monova(), Mushroom(), Bubble("Bubble", false) };
    }

    public static LayerMask Walls
    {
        get { return Layers.Mask(Layers.Wall, Layers.LowWall, Layers.CapeBlock, Layers.DoorBlock, Layers.EnemyBlock, Layers.Block, Layers.Interact, Layers.Push); }
    }

    public static GameObject MudMaw()
    {
        GameObject enemy = Enemy("MudMaw", 3, 0.4f, Controller("MudMaw"));
        enemy.AddComponent<EB_MudMaw>();
        return enemy;
    }

    /// <summary>
    /// Leaves slowing patches behind; its body shocks a melee attacker.
    /// </summary>
    public static GameObject Trail()
    {
        GameObject enemy = Enemy("Trail", 3, 0.3f, Controller("Trail"));
        enemy.GetComponent<EnemyControl>().armorType = ArmorType.Shock;
        EB_Trail trail = enemy.AddComponent<EB_Trail>();
        trail.debuffObj = Patch();
        return enemy;
    }

    /// <summary>
    /// Charges after every third tile and shoots at the player; armoured in front.
    /// </summary>
    public static GameObject Pistil()
    {
        RuntimeAnimatorController c = Controller("Pistil");
        c.GetState("Move").AddTransition("Charge", AnimatorCondition.If("charge"));
        c.AddState("Charge", 1f, false).AddEvent(0.6f, "PlayAttackSound").AddEvent(0.6f, "FireShot")
            .AddTransition("Move", AnimatorCondition.IfNot("charge"));
        GameObject enemy = Enemy("Pistil", 4, 0.4f, c);
        enemy.GetComponent<EnemyControl>().armorType = ArmorType.Front;
        EB_Pistil pistil = enemy.AddComponent<EB_Pistil>();
        pistil.movesBetweenShot = 3;
        pistil.chargeTime = 1f;
        pistil.projectilePref = Shot();
        return enemy;
    }

    /// <summary>
    /// "state" 0 Idle, 1 Move, 2 Charge (its three sounds), 3 Fire. Stopped, not knocked, by hits.
    /// </summary>
    public static GameObject Monova()
    {
        RuntimeAnimatorController c = Controller("Monova");
        string[] states = { "Idle", "Move", "Charge", "Fire" };
        c.AddState("Idle", 1f, true);
        c.AddState("Charge", 0.6f, false).AddEvent(0f, "PlayCharge1").AddEvent(0.2f, "PlayCharge2").AddEvent(0.4f, "PlayCharge3");
        c.AddState("Fire", 0.5f, true);
        for (int i = 0; i < states.Length; i++)
        {
            for (int j = 0; j < states.Length; j++)
            {
                if (i != j)
                {
                    c.GetState(states[i]).AddTransition(states[j], AnimatorCondition.Equal("state", j));
                }
            }
        }
        GameObject enemy = Enemy("Monova", 5, 0.4f, c);
        EnemyControl control = enemy.GetComponent<EnemyControl>();
        control.canKnock = false;
        EB_Monova monova = enemy.AddComponent<EB_Monova>();
        monova.chargeTime = 0.6f;
        monova.beamTime = 1f;
        monova.idleTime = 1f;
        monova.beamPref = Beam();
        monova.chargeSound1 = Blank.Clip("Monova Charge 1");
        monova.chargeSound2 = Blank.Clip("Monova Charge 2");
        monova.chargeSound3 = Blank.Clip("Monova Charge 3");
        return enemy;
    }

    /// <summary>
    /// A walking mushroom that slows the player on touch and then wilts; it wilts anyway after
    /// 20 s. No contact damage.
    /// </summary>
    public static GameObject Mushroom()
    {
        GameObject enemy = TimedLifeEnemy("Mushroom", 0.3f, 20f, 0.5f);
        enemy.GetComponent<EnemyControl>().enemyType = EnemyType.Mushroom;
        return enemy;
    }

    /// <summary>
    /// A drifting bubble over the floor that slows the player on touch and pops after 12 s. The
    /// crab's bubbles (crab) are tagged BossSpawn, so the crab's death and a room change clear them.
    /// </summary>
    public static GameObject Bubble(string name, bool crab)
    {
        GameObject enemy = TimedLifeEnemy(name, 0.3f, 12f, 0.6f);
        EnemyControl control = enemy.GetComponent<EnemyControl>();
        control.enemyType = EnemyType.Bubble;
        control.isFlying = true;
        if (crab)
        {
            enemy.tag = "BossSpawn";
        }
        return enemy;
    }

    /// <summary>
    /// The Trail's patch: a mushroom that does not walk, left where the Trail passed, gone after
    /// 3 s. Not a room enemy (trapSpawn), tagged Clear so a room change removes it.
    /// </summary>
    public static GameObject Patch()
    {
        GameObject patch = TimedLifeEnemy("Trail Patch", 0f, 3f, 0.5f);
        EnemyControl control = patch.GetComponent<EnemyControl>();
        control.enemyType = EnemyType.Mushroom;
        control.trapSpawn = true;
        control.canKnock = false;
        control.canStop = false;
        control.floor = 0;
        patch.tag = "Clear";
        return patch;
    }

    private static GameObject TimedLifeEnemy(string name, float speed, float time, float slowAmount)
    {
        RuntimeAnimatorController c = Controller(name);
        c.AddState("Wilt", 0.3f, false).AddEvent(0f, "PlayPoofSound").AddTransition("Gone", true, 1f);
        c.AddAnyStateTransition("Wilt", AnimatorCondition.If("dead")).canTransitionToSelf = false;
        GameObject enemy = Enemy(name, 1, speed, c);
        enemy.transform.GetChild(0).gameObject.layer = Layers.Default;
        TimedLife life = enemy.AddComponent<TimedLife>();
        life.spawnSound = Blank.Clips(name + " Spawn", 2);
        life.playerMask = Layers.Mask(Layers.Player);
        life.slowEffect = true;
        life.slowAmount = slowAmount;
        life.slowLength = 3f;
        life.time = time;
        life.turn = 0.5f;
        return enemy;
    }

    /// <summary>
    /// The root, its two children and EnemyControl, without a behaviour.
    /// </summary>
    public static GameObject Enemy(string name, float health, float speed, RuntimeAnimatorController controller)
    {
        GameObject enemy = Host.Prefab(name);
        enemy.layer = Layers.Enemy;
        GameObject hitBox = Host.Prefab("Hit Box", enemy.transform);
        hitBox.layer = Layers.Damage;
        hitBox.AddComponent<BoxCollider2D>().size = new Vector2(0.12f, 0.12f);
        hitBox.AddComponent<DamagePlayer>().damage = 1;
        GameObject status = Host.Prefab("Status", enemy.transform);
        status.AddComponent<SpriteRenderer>();
        status.AddComponent<Animator>().runtimeAnimatorController = StatusController();

        enemy.AddComponent<SpriteRenderer>().sprite = Blank.Sprite(name);
        enemy.AddComponent<BoxCollider2D>().size = new Vector2(0.14f, 0.14f);
        enemy.AddComponent<Animator>().runtimeAnimatorController = controller;
        EnemyControl control = enemy.AddComponent<EnemyControl>();
        control.health = health;
        control.moveSpeed = speed;
        control.canSlow = true;
        control.canPoison = true;
        control.canFreeze = true;
        control.floor = 0;
        control.HitEffect = 1;
        control.playerMask = Layers.Mask(Layers.Player);
        control.collisionMask = Walls;
        control.waterMask = Layers.Mask(Layers.DeepWater);
        control.pitMask = Layers.Mask(Layers.Pit);
        control.hurtSound = Blank.Clips(name + " Hurt", 2);
        control.attackSound = Blank.Clips(name + " Attack", 2);
        control.idleSound = Blank.Clips(name + " Idle", 2);
        control.deathSound = Blank.Clips(name + " Death", 2);
        return enemy;
    }

    /// <summary>
    /// Move (facing from moveX/moveY), and from any state: "death" to Death, which plays the death
    /// sound, rolls the drop and poofs; "water" to Sink; "pit" to Fall. All three end in Gone,
    /// which removes the enemy.
    /// </summary>
    public static RuntimeAnimatorController Controller(string name)
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController(name);
        c.AddState("Move", 2f, true).AddEvent(1f, "PlayIdleSound");
        c.AddState("Death", 0.5f, false).AddEvent(0f, "PlayDeathSound").AddEvent(0.4f, "PlayPoofSound")
            .AddEvent(0.4f, "TryDropSpawn").AddTransition("Gone", true, 1f);
        c.AddState("Sink", 0.5f, false).AddEvent(0.4f, "PlayPoofSound").AddTransition("Gone", true, 1f);
        c.AddState("Fall", 0.5f, false).AddTransition("Gone", true, 1f);
        c.AddState("Gone", 0f, false, new B_Destroy());
        c.AddAnyStateTransition("Death", AnimatorCondition.If("death"));
        c.AddAnyStateTransition("Sink", AnimatorCondition.If("water"));
        c.AddAnyStateTransition("Fall", AnimatorCondition.If("pit"));
        return c;
    }

    /// <summary>
    /// "status" 0 none, 1 frozen, 2 frozen in the air, 3 slowed, 4 poisoned.
    /// </summary>
    private static RuntimeAnimatorController StatusController()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController("Enemy Status");
        string[] states = { "None", "Frozen", "Frozen Air", "Slow", "Poison" };
        for (int i = 0; i < states.Length; i++)
        {
            c.AddState(states[i], 0.4f, true);
            c.AddAnyStateTransition(states[i], AnimatorCondition.Equal("status", i)).canTransitionToSelf = false;
        }
        return c;
    }

    /// <summary>
    /// The Pistil's shot: Projectile and DamagePlayer on one object, stopped by walls.
    /// </summary>
    public static GameObject Shot()
    {
        GameObject shot = Host.Prefab("Enemy Shot");
        shot.layer = Layers.Damage;
        shot.tag = "Projectile";
        shot.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Enemy Shot");
        shot.AddComponent<BoxCollider2D>().size = new Vector2(0.06f, 0.06f);
        shot.AddComponent<DamagePlayer>().damage = 1;
        Projectile projectile = shot.AddComponent<Projectile>();
        projectile.speed = 0.8f;
        projectile.damage = 1;
        projectile.collisionMask = Layers.Mask(Layers.Wall);
        projectile.fireSound = Blank.Clip("Shot Fire");
        projectile.hitSound = Blank.Clip("Shot Hit");
        return shot;
    }

    /// <summary>
    /// The Monova's eye beam: a box on the Damage layer that EyeBeam stretches to the wall.
    /// </summary>
    public static GameObject Beam()
    {
        GameObject beam = Host.Prefab("Eye Beam");
        beam.layer = Layers.Damage;
        beam.tag = "Projectile";
        beam.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Eye Beam");
        beam.AddComponent<BoxCollider2D>();
        beam.AddComponent<DamagePlayer>().damage = 2;
        beam.AddComponent<EyeBeam>().collisionMask = Layers.Mask(Layers.Wall);
        return beam;
    }
}
