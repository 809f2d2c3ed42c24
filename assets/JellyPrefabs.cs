/*
 * Builds the jelly boss prefab in code. Medusa makes the boss root with a damaging body child and
 * a tuned MedusaBoss, and hands it a node prefab from Node. Node hands each node a spark prefab
 * from Spark. Because Medusa calls Node and Node calls Spark, every Medusa call builds a fresh
 * node and spark chain. The node and spark animators are bool-driven state machines that the boss
 * scripts steer through the "open", "shock" and "on" parameters.
 */
using UnityEngine;

/// <summary>
/// The jelly boss (MedusaBoss), its nodes (JellyNode) and their sparks.
/// </summary>
public static class JellyPrefabs
{
    /// <summary>
    /// Root on the Boss layer; child 0 its contact box.
    /// </summary>
    public static GameObject Medusa()
    {
        GameObject jelly = Host.Prefab("Medusa");
        jelly.layer = Layers.Boss;
        // The small 0.2 body on the Damage layer hurts the player by 1 on contact. The root's
        // larger 0.32 box stays on the Boss layer.
        GameObject body = Host.Prefab("Body", jelly.transform);
        body.layer = Layers.Damage;
        body.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        body.AddComponent<DamagePlayer>().damage = 1;
        jelly.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Medusa");
        jelly.AddComponent<BoxCollider2D>().size = new Vector2(0.32f, 0.32f);
        MedusaBoss boss = jelly.AddComponent<MedusaBoss>();
        boss.maxHealth = 12;
        boss.breakHealth = 6;
        boss.nodeCount = 4;
        boss.spinSpeed = 1f;
        boss.hitSounds = Blank.Clips("Medusa Hit", 2);
        // Node is built anew here, so each boss prefab holds its own node prefab object.
        boss.nodePref = Node();
        return jelly;
    }

    /// <summary>
    /// Boss layer box, off until phase 2 (JellyNode turns it on); child 0 its sting. "open" opens
    /// it, "shock" shows its charge.
    /// </summary>
    private static GameObject Node()
    {
        GameObject node = Host.Prefab("Jelly Node");
        node.layer = Layers.Boss;
        GameObject sting = Host.Prefab("Sting", node.transform);
        sting.layer = Layers.Damage;
        sting.AddComponent<BoxCollider2D>().size = new Vector2(0.08f, 0.08f);
        sting.AddComponent<DamagePlayer>().damage = 1;
        node.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Jelly Node");
        BoxCollider2D box = node.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.1f, 0.1f);
        box.enabled = false;
        RuntimeAnimatorController c = new RuntimeAnimatorController("Jelly Node");
        // Closed goes to Open on "open", and Open goes to Shock on "shock". Shock only returns to
        // Open once "shock" clears, so reaching Closed from Shock needs both bools cleared,
        // passing through Open.
        c.AddState("Closed", 0.5f, true).AddTransition("Open", AnimatorCondition.If("open"));
        c.AddState("Open", 0.5f, true).AddTransition("Shock", AnimatorCondition.If("shock"))
            .AddTransition("Closed", AnimatorCondition.IfNot("open"));
        c.AddState("Shock", 0.3f, true).AddTransition("Open", AnimatorCondition.IfNot("shock"));
        node.AddComponent<Animator>().runtimeAnimatorController = c;
        JellyNode jelly = node.AddComponent<JellyNode>();
        jelly.breakModeSpeed = 0.6f;
        jelly.chargeTime = 10f;
        jelly.extendDelayTime = 1f;
        // Wall is layer 8, so this mask is 1<<8 = 256. The player mask on the next line is 1<<15 =
        // 32768.
        jelly.collisionMask = Layers.Mask(Layers.Wall);
        jelly.playerMask = Layers.Mask(Layers.Player);
        jelly.sparkGO = Spark();
        jelly.deactivateSound = Blank.Clip("Node Off");
        jelly.deploySounds = Blank.Clips("Node Deploy", 2);
        jelly.bounceSound = Blank.Clip("Node Bounce");
        // The JellyNode sits on node itself, so this returns the same root object.
        return jelly.gameObject;
    }

    /// <summary>
    /// Tagged BossSpawn so a room change clears it; its arc (child 0, tagged Shock, which shocks
    /// the player) hurts only while "on".
    /// </summary>
    private static GameObject Spark()
    {
        GameObject spark = Host.Prefab("Jelly Spark");
        spark.tag = "BossSpawn";
        GameObject arc = Host.Prefab("Arc", spark.transform);
        arc.tag = "Shock";
        arc.layer = Layers.Damage;
        BoxCollider2D box = arc.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.08f, 0.08f);
        box.enabled = false;
        arc.AddComponent<DamagePlayer>().damage = 1;
        spark.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Jelly Spark");
        RuntimeAnimatorController c = new RuntimeAnimatorController("Jelly Spark");
        c.AddState("Off", 0.5f, true).AddTransition("On", AnimatorCondition.If("on"));
        // The curve on the On state names child 0, which is the arc built above.
        EnemyColliderCurve curve = new EnemyColliderCurve();
        curve.child = 0;
        c.AddState("On", 0.3f, true, curve).AddTransition("Off", AnimatorCondition.IfNot("on"));
        spark.AddComponent<Animator>().runtimeAnimatorController = c;
        return spark;
    }
}
