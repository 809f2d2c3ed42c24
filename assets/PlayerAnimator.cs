using UnityEngine;

/// <summary>
/// The player's animator controller. Idle and Walk carry PB_Move, which runs the player's input;
/// the other states are actions entered on the parameters PlayerControl sets, whose clips call back
/// into PlayerControl through events. A second layer keeps PB_DamageBlink running at all times: it
/// counts invincibility down and checks contact damage. A disabled (dead) player rests in Disabled.
/// </summary>
public static class PlayerAnimator
{
    /// <summary>
    /// The one-shot item clips by UseItem index; 4 (crossbow, PB_Bow) and 7 (cape, PB_Cape) stay
    /// until "useItem" is set again.
    /// </summary>
    static readonly string[] useStates = { "Beetle", "SplitShot", "Manifest", "IceRod", "Bow", "Magnet", "EbonShot", "Cape" };

    public static RuntimeAnimatorController Build()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController("Player");
        c.AddParameter("enable", true);

        AnimatorState idle = c.AddState("Idle", 4f, true, new PB_Move()).AddEvent(3f, "PlayIdleSound");
        AnimatorState walk = c.AddState("Walk", 0.4f, true, new PB_Move());
        idle.AddTransition("Walk", AnimatorCondition.If("move"));
        walk.AddTransition("Idle", AnimatorCondition.IfNot("move"));
        c.AddState("Disabled", 0.5f, true).AddTransition("Idle", AnimatorCondition.If("enable"));

        AnimatorState knock = c.AddState("KnockBack", 0.25f, false, new PB_KnockBack()).AddEvent(0f, "PlayDamagedSound");
        AnimatorState shock = c.AddState("Shock", 0.4f, false, new PB_KnockBack());
        // A fall ends by putting the player back on the last safe spot.
        AnimatorState water = c.AddState("Water", 0.6f, false).AddEvent(0.6f, "RespawnAtSafeLocation");
        AnimatorState pit = c.AddState("Pit", 0.6f, false).AddEvent(0.6f, "RespawnAtSafeLocation");
        AnimatorState attack = c.AddState("Attack", 0.25f, false).AddEvent(0f, "PlayDaggerSound").AddEvent(0.1f, "PlayerAttack");
        // The spin turns a quarter every 0.1 s, sweeping the half circle on that side.
        AnimatorState spin = c.AddState("Spin", 0.4f, true, new PB_Spin())
            .AddEvent(0f, "SetNextDirection", (int)Direction.Down).AddEvent(0.1f, "SetNextDirection", (int)Direction.Left)
            .AddEvent(0.2f, "SetNextDirection", (int)Direction.Up).AddEvent(0.3f, "SetNextDirection", (int)Direction.Right)
            .AddTransition("Idle", AnimatorCondition.IfNot("spin"));
        // The shield blocks on the facing edge every frame; HandleShield lowers it when "Shield" is
        // let go.
        AnimatorState shield = c.AddState("Shield", 0.1f, true).AddTransition("Idle", AnimatorCondition.IfNot("shield"));
        for (int i = 0; i < 6; i++)
        {
            shield.AddEvent(i / 60f, "HandleShield");
        }
        // A swipe slashes the half circle on the facing side.
        foreach (Direction d in new[] { Direction.Right, Direction.Left, Direction.Up, Direction.Down })
        {
            c.AddState("Swipe" + d, 0.3f, false).AddEvent(0.1f, "PlayerSpin", (int)d).AddTransition("Idle", true, 1f);
        }
        for (int n = 0; n < useStates.Length; n++)
        {
            if (n == 4 || n == 7)
                continue;
            c.AddState(useStates[n], 0.3f, false).AddEvent(0.1f, "UseItem", n).AddTransition("Idle", true, 1f);
        }
        AnimatorState bow = c.AddState("Bow", 1f, true, new PB_Bow { loadedSound = Blank.Clip("Bow Loaded") })
            .AddTransition("Idle", AnimatorCondition.If("useItem"));
        // A caped player is not knocked back: a hurt or a shock only plays over the cape.
        AnimatorState cape = c.AddState("Cape", 0.5f, true, new PB_Cape())
            .AddTransition("Idle", AnimatorCondition.If("useItem"))
            .AddTransition("Cape", AnimatorCondition.If("damagedCape"))
            .AddTransition("Cape", AnimatorCondition.If("shock"));

        foreach (AnimatorState s in new[] { knock, shock, water, pit, attack })
        {
            s.AddTransition("Idle", true, 1f);
        }
        foreach (AnimatorState s in new[] { idle, walk, spin, shield, bow })
        {
            s.AddTransition("KnockBack", AnimatorCondition.If("damaged"));
        }
        foreach (AnimatorState s in new[] { idle, walk, spin, shield, bow, knock })
        {
            s.AddTransition("Shock", AnimatorCondition.If("shock"));
            s.AddTransition("Shock", AnimatorCondition.If("shockAttack"));
        }
        foreach (AnimatorState s in new[] { idle, walk, spin, cape, knock, shock })
        {
            s.AddTransition("Water", AnimatorCondition.If("water"));
            s.AddTransition("Pit", AnimatorCondition.If("pit"));
        }
        foreach (AnimatorState s in new[] { idle, walk })
        {
            s.AddTransition("Disabled", AnimatorCondition.IfNot("enable"));
            s.AddTransition("Attack", AnimatorCondition.If("attack"));
            s.AddTransition("SwipeRight", AnimatorCondition.If("swipe"), AnimatorCondition.Greater("moveX", 0.5f));
            s.AddTransition("SwipeLeft", AnimatorCondition.If("swipe"), AnimatorCondition.Less("moveX", -0.5f));
            s.AddTransition("SwipeUp", AnimatorCondition.If("swipe"), AnimatorCondition.Greater("moveY", 0.5f));
            s.AddTransition("SwipeDown", AnimatorCondition.If("swipe"));
            s.AddTransition("Spin", AnimatorCondition.If("spin"));
            s.AddTransition("Shield", AnimatorCondition.If("shield"));
            for (int n = 0; n < useStates.Length; n++)
            {
                s.AddTransition(useStates[n], AnimatorCondition.If("useItem"), AnimatorCondition.Equal("itemType", n));
            }
        }

        c.AddLayer("Blink").AddState("Blink", 1f, true, new PB_DamageBlink());
        return c;
    }
}
