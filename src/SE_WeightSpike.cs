/*
 * A pressure spike trap. While lowered, it probes for the player with two rays. On contact it
 * waits delay, then raises the spikes and enables the child hazard collider for duration, then
 * lowers and resumes probing. For example, with delay 0.5 and duration 1, the spikes rise 0.5 s
 * after contact and drop 1 s later.
 */
using UnityEngine;

public class SE_WeightSpike : MonoBehaviour {
    public int floor;

    private Animator ani;
    private BoxCollider2D box;
    public float delay;
    public float duration;
    public LayerMask playerMask;

    private float timer;

    private bool on;
    /// <summary>
    /// True while the spikes are up, so the next timer expiry lowers them instead of raising them.
    /// </summary>
    private bool toggle;

    public AudioClip spikeUp, spikeDown;

    void Start () {
        ani = GetComponent<Animator>();
        box = transform.GetChild(0).GetComponent<BoxCollider2D>();
        box.enabled = false;
        transform.position = new Vector3(transform.position.x, transform.position.y, Game.GetFloorDepth(floor));
    }

    void Update () {
        ani.SetBool("on", on);
        // The shared timer first counts the delay before rising, then the time the spikes stay up.
        if(timer <= 0) {
            ani.SetBool("timer", false);
            if(on == false) {
                HandleContact();
            } else {
                if(toggle) {
                    PlaySpikeDown();
                    box.enabled = false;
                    toggle = false;
                    on = false;
                } else {
                    PlaySpikeUp();
                    box.enabled = true;
                    timer = duration;
                    toggle = true;
                }
            }
        } else {
            timer -= Time.deltaTime;
        }
    }

    private void HandleContact() {
        // The depth window of ±1 around z limits hits to colliders near this trap's floor depth.
        float depth1 = transform.position.z - 1;
        float depth2 = transform.position.z + 1;

        // Two 0.12-long rays run along the top and bottom edges of the trap's square.
        RaycastHit2D hit = Physics2D.Raycast(transform.position + new Vector3(-0.06f, 0.06f, 0), Vector2.right, 0.12f, playerMask, depth1, depth2);
        if(hit.collider != null) {
            on = true;
            timer = delay;
            ani.SetBool("timer", true);
            return;
        }
        
        hit = Physics2D.Raycast(transform.position + new Vector3(-0.06f, -0.06f, 0), Vector2.right, 0.12f, playerMask, depth1, depth2);
        if(hit.collider != null) {
            on = true;
            timer = delay;
            ani.SetBool("timer", true);
        }
    }

    public void PlaySpikeUp() {
        Game.sound.PlaySound(spikeUp);
    }

    public void PlaySpikeDown() {
        Game.sound.PlaySound(spikeDown);
    }
}
