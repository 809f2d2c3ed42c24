using UnityEngine;

/// <summary>
/// Something the player talks to: "Attack" facing an object tagged "Event" calls Interact. The game
/// waits in EventMode while the animator plays its interact clip, and the clip's last event,
/// EndEvent, gives control back.
/// </summary>
public class EventScene : MonoBehaviour
{
    public AudioClip interactSound;

    /// <summary>
    /// dir is the player's facing; the clip turns the scene to face back.
    /// </summary>
    public void Interact(Direction dir)
    {
        Game.gameState = GameState.EventMode;
        Game.player.SetIdle();
        Game.sound.PlaySound(interactSound);
        Animator ani = GetComponent<Animator>();
        ani.SetInteger("direction", (int)dir);
        ani.SetTrigger("interact");
    }

    void EndEvent()
    {
        Game.gameState = GameState.Play;
    }
}
