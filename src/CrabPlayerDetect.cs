using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class <c>CrabPlayerDetect</c> is a StateMachineBehavior that chooses
/// the next attack of the crab boss from the player's position
/// </summary>
public class CrabPlayerDetect : StateMachineBehaviour
{
    /// <variable> forceAttack </variable> Whether the forced attack is always used
    public bool forceAttack;
    public int forcedAttack;
    /// <summary>
    /// Zones are in world units relative to the boss, with y as the bottom edge. NW covers x
    /// -0.32..0 and y -0.68..-0.36, NE covers x 0..0.32, and S covers x -0.32..0.32 and y
    /// -1.16..-0.68. Contains includes the min edges and excludes the max edges.
    /// </summary>
    private Rect NW = new Rect(-0.32f, -0.68f, 0.32f, 0.32f);
    private Rect NE = new Rect(0, -0.68f, 0.32f, 0.32f);
    private Rect S = new Rect(-0.32f, -1.16f, 0.64f, 0.48f);
    private bool phase2;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        phase2 = animator.GetBool("phase2");
        Vector2 pos = new Vector2(Game.player.transform.position.x - animator.gameObject.transform.position.x, Game.player.transform.position.y - animator.gameObject.transform.position.y);
        if (NW.Contains(pos))
        {
            animator.SetInteger("attack", HandleNW());
        }
        else if(NE.Contains(pos))
        {
            animator.SetInteger("attack", HandleNE());
        }
        else if(S.Contains(pos))
        {
            animator.SetInteger("attack", HandleS());
        }
        else
        { 
            animator.SetInteger("attack", HandleNone());
        }
        // The forced attack overrides whatever the zone picked.
        if (forceAttack)
        {
            animator.SetInteger("attack", forcedAttack);
        }
    }

    private int HandleNE()
    {
        // Half the time this gives attack 4, otherwise one of the S attacks.
        if(Random.Range(0f,1f) < 0.5)
        {
            return 4;
        }
        return HandleS();
    }

    private int HandleNW()
    {
        if(Random.Range(0f,1f) < 0.5)
        {
            return 3;
        }
        return HandleS();
    }

    private int HandleS()
    {
        // The integer range excludes the top, so this gives 5, 6 or 7.
        return Random.Range(5,8);
    }

    private int HandleNone()
    {
        // Phase 2 drops attack 0 and gives 1 or 2; otherwise the result is 0 to 2.
        if(phase2)
        {
            return Random.Range(1,3);
        }
        return Random.Range(0,3);
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
       
    }
}
