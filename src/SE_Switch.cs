/*
 * Mirrors and writes one entry of the game's switch table, selected by switchType and index. A hit
 * of the matching event type turns the switch on, or flips it when toggle is set, and writes the
 * same value to each linked entry. With inverse, the stored value is the opposite of isOn. Update
 * re-reads the table every frame, applies the puzzle override, and uses the optional timer to turn
 * the switch off after duration. The EnemyClear kind is hidden and sets its entry once the current
 * room is cleared of enemies.
 */
using System.Collections.Generic;
using UnityEngine;

public class SE_Switch : MonoBehaviour {
    public SwitchEvent type;
    public int floor;
    public SwitchType switchType = SwitchType.Room;
    public int index;
    public bool inverse;
    /// <summary>
    /// After a toggle hit, isReady stays false until SetReady runs.
    /// </summary>
    public bool toggle;
    public bool useTimer;
    public float duration;
    private float timer;

    public bool usePuzzleSwitch;
    public SwitchType puzzelSwitch;
    public int puzzleIndex;

    public AudioClip hitSound;
    public AudioClip offSound;

    /// <summary>
    /// Parallel to indexList, so indexList needs at least as many entries as this list.
    /// </summary>
    public List<SwitchType> switchTypeList;
    public List<int> indexList;

    private bool isReady = true;
    private bool isOn;
    private Animator ani;

    void Start () {
        Debug.Log((int)type);
        Vector3 pos = this.transform.position;
        pos.z = Game.GetGobalDepth(pos, floor);
        this.transform.position = pos;
        ani = GetComponent<Animator>();
        // The switch starts on when the table already holds its on value: true, or false when
        // inverse.
        if(Game.CheckSwitch(switchType, index) != inverse) {
            isOn = true;
        }
        ani.SetBool("on", isOn);
        ani.SetFloat("type", (int)type);

        Debug.Log("Dur: " + duration);
        timer = duration;

        if(type == SwitchEvent.EnemyClear) {
            // With no collider or sprite, this kind cannot be hit; it reacts only to the room
            // being cleared.
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    void Update () {
        // The old room's objects live on through the scroll; only the current room's write.
        if(transform.root != Game.roomManager.currentRoom.roomObjects.transform) {
            return;
        }
        if(type == SwitchEvent.EnemyClear) {
            if(Game.roomManager.isEnemyClear(Game.roomManager.currentRoom)) {
                // Writes true on every frame while the room is clear, regardless of inverse.
                Game.UpdateSwitch(switchType, index, true);
            }
            return;
        }
        // Reading the table each frame shows changes made by linked switches that share this
        // entry. An inverse switch is on while its entry is false.
        if(Game.CheckSwitch(switchType, index) != inverse) {
            isOn = true;
        } else { 
            isOn = false;
        }
        // While the puzzle entry is set, the switch shows on and returns before the timer, so the
        // timer doesn't count down.
        if(usePuzzleSwitch && Game.CheckSwitch(puzzelSwitch, puzzleIndex)) {
            isOn = true;
            ani.SetBool("on", isOn);
            return;
        }
        ani.SetBool("on", isOn);
        if(useTimer) {
            if(isOn) {
                // When the timer runs out, this writes the off value (true for inverse). The next
                // frame's table read then shows the switch off. The timer is refilled only by
                // HitSwitch.
                if(timer < 0f) { 
                    Debug.Log(this.name + " Timer Finish");
                    Game.sound.PlaySound(offSound); 
                    isOn = false;
                    if(inverse) {
                        Game.UpdateSwitch(switchType, index, true);
                    } else {
                        Game.UpdateSwitch(switchType, index, false);
                    }
                } else {
                    timer -= Time.deltaTime;
                }
            }
        }  
    }

    /// <summary>
    /// Returns true whenever the event type matches and the switch is ready, even when the hit
    /// changes nothing.
    /// </summary>
    public bool HitSwitch(SwitchEvent hitType) {
        if(type == hitType && isReady) {
            Debug.Log("Hit Switch");
            if(toggle) {
                isReady = false;
                if(isOn) {
                    Game.sound.PlaySound(offSound);
                } else {
                    Game.sound.PlaySound(hitSound);
                }
                isOn = !isOn;
                timer = duration;
                if(inverse) {
                    Game.UpdateSwitch(switchType, index, !isOn);
                } else {
                    Game.UpdateSwitch(switchType, index, isOn);
                }

                for(int i = 0; i < switchTypeList.Count; i++) {
                    if(inverse) {
                        Game.UpdateSwitch(switchTypeList[i], indexList[i], !isOn);
                    } else {
                        Game.UpdateSwitch(switchTypeList[i], indexList[i], isOn);
                    }
                }
                Game.sound.PlaySound(offSound);
            } else if(isOn == false) {
                timer = duration;
                isOn = true;
                if(inverse) {
                    Game.UpdateSwitch(switchType, index, !isOn);
                } else {
                    Game.UpdateSwitch(switchType, index, isOn);
                }

                for(int i = 0; i < switchTypeList.Count; i++) {
                    if(inverse) {
                        Game.UpdateSwitch(switchTypeList[i], indexList[i], !isOn);
                    } else {
                        Game.UpdateSwitch(switchTypeList[i], indexList[i], isOn);
                    }
                }
                Game.sound.PlaySound(hitSound);
            } else {
                if(useTimer) {
                    // For beams and lightning, a hit while the switch is on refills the timer,
                    // which keeps it on longer.
                    if(type == SwitchEvent.LargeBeam ||
                        type == SwitchEvent.SmallBeam ||
                        type == SwitchEvent.Lightning) {
                            timer = duration;
                    }
                }
            }
            ani.SetBool("on", isOn);
            return true;
        }
        return false;
    }

    private void SetReady() {
        isReady = true;
    }
}
