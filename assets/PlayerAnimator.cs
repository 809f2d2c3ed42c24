using UnityEngine;

/// <summary>
/// The player's animator controller. PB_Move runs the player's per-frame logic in Move; a
/// disabled player (dead) rests in Disabled.
/// </summary>
public static class PlayerAnimator
{
    public static RuntimeAnimatorController Build()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController("Player");
        c.AddParameter("enable", true);
        AnimatorState move = c.AddState("Move", 0.5f, true, new PB_Move());
        AnimatorState disabled = c.AddState("Disabled", 0.5f, true);
        move.AddTransition("Disabled", AnimatorCondition.IfNot("enable"));
        disabled.AddTransition("Move", AnimatorCondition.If("enable"));
        return c;
    }
}
