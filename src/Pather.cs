/*
 * Moves a platform through the waypoints in pathArray, one axis at a time, optionally gated by a
 * switch. Update first reconciles run and forward with the switch and updates the sounds. It then
 * either advances the target index on arrival or steps toward the target through
 * HorizontalCollision or VerticalCollision, which commit the step only when nothing outside the
 * platform's first child blocks it. Without a switch the path ping-pongs between its ends, or
 * wraps when loop is set. A switched non-loop path runs to the last waypoint while the switch is
 * on and back to the first while it is off.
 */
using UnityEngine;

public class Pather : MonoBehaviour {
    public bool                 loop;
    public float                forwardSpeed;
    public float                reverseSpeed;
    public LayerMask            mask;
    public LayerMask            playerMask;
    public int                  floor;
    public Vector2[]            pathArray;
    private BoxCollider2D       box;
    /// <summary>
    /// Working position: the step methods write into it and Update copies it to the transform, so
    /// it, not transform.position, decides where the platform is.
    /// </summary>
    private Vector3             myTransform;
    /// <summary>
    /// Index of the waypoint currently being approached.
    /// </summary>
    private int                 index;
    private bool                forward = true;
    private bool                run;

    public bool                 useSwitch;
    public SwitchType           switchType;
    public int                  switchIndex;

    public AudioClip            startSound;
    public AudioClip            stopSound;
    public AudioClip            passSound;
    public AudioClip            motionSound;
    private bool                isOn;
    /// <summary>
    /// -1 means no looping motion sound; CheckSound treats any value at or below zero as none.
    /// </summary>
    private int                 soundIndex =-1;
    /// <summary>
    /// Whether the last step was blocked. CheckSound runs before movement, so it reads the previous
    /// frame's value.
    /// </summary>
    private bool                pathBlock;

    private void Start() {
        // Fewer than two waypoints leaves nothing to travel between, so the object removes itself.
        if (pathArray.Length < 2) {
            Destroy(gameObject);
            return;
        }
        box = GetComponent<BoxCollider2D>();
        myTransform = new Vector3(pathArray[0].x, pathArray[0].y, 0);
        myTransform.z = Game.GetGobalDepth(myTransform, floor);
        transform.position = myTransform;
        // The first child starts at the start point too; the collision checks treat it and its
        // children as part of the platform.
        transform.GetChild(0).transform.position = myTransform;

        // A zero reverse speed means the same speed both ways.
        if (reverseSpeed == 0) {
            reverseSpeed = forwardSpeed;
        }
        // A path without a switch runs from the start; a switched path waits for its switch.
        run = !useSwitch;
    }

    private void OnDestroy() {
        // Stops the looping sound on removal if the sound system still exists.
        if(soundIndex > 0 && Game.sound != null) {
            Game.sound.StopLongSound(soundIndex);
            soundIndex = -1;
        }
    }

    // Update is called once per frame

    private void Update() {
        if (useSwitch) {
            // In loop mode the switch only starts and stops the platform; direction is not changed
            // here.
            if (loop) {
                if (Game.CheckSwitch(switchType, switchIndex)) {
                    if (!run)
                        run = true;
                } else {
                    if (run) {
                        run = false;
                    }
                }
            } else {
                if (Game.CheckSwitch(switchType, switchIndex)) {
                    if (!run) {
                        // Switch on: restart only if not already at the last waypoint. A target of
                        // 0 means the platform sits on the start point, so the target moves to 1
                        // and the next frame moves instead of registering arrival and playing the
                        // pass sound.
                        if (myTransform.x != pathArray[pathArray.Length - 1].x || myTransform.y != pathArray[pathArray.Length - 1].y) {
                            run = true;
                            if (index == 0) {
                                index++;
                            }
                        }
                    }
                    // Direction follows the switch every frame. Flipping it mid-leg changes speed
                    // at once but keeps the current target, so the platform finishes that leg
                    // before the index counts back.
                    forward = true;
                } else {
                    if (!run) {
                        if (myTransform.x != pathArray[0].x || myTransform.y != pathArray[0].y) {
                            run = true;
                            if (index == pathArray.Length - 1) {
                                index--;
                            }
                        }
                    }

                    forward = false;
                }
            }
        }

        CheckSound();
        if (!run) {
            return;
        }

        // Exact equality works because each step is clamped to the remaining distance, so the
        // platform lands exactly on the waypoint. Arrival and movement never happen in the same
        // frame.
        if (myTransform.x == pathArray [index].x && myTransform.y == pathArray [index].y) {
            Game.sound.PlaySound(passSound);
            if (forward) {
                index++;
                // Past the last waypoint, a switched non-loop path stops there, a loop wraps to 0,
                // and otherwise the path turns back. With three waypoints, reaching index 2 sets
                // the target to 1 and reverses.
                if (index > pathArray.Length - 1) {
                    if (useSwitch && !loop) {
                        index = pathArray.Length - 1;
                        run = false;
                    } else if (loop) {
                        index = 0;
                    } else {
                        index = pathArray.Length - 2;
                        forward = false;
                    }
                }
            } else {
                index--;
                // Mirror case at the start: stop, wrap to the last waypoint, or turn forward
                // toward index 1.
                if (index < 0) {
                    if (useSwitch && !loop) {
                        index = 0;
                        run = false;
                    } else if (loop) {
                        index = pathArray.Length - 1;
                    } else {
                        index = 1;
                        forward = true;
                    }
                }
            }
        } else {
            // X is closed first and Y only after, so a diagonal segment is travelled as an L
            // shape, horizontal then vertical.
            if (myTransform.x != pathArray [index].x) {
                float delta = 0;

                if (forward) {
                    delta = forwardSpeed * Time.deltaTime;
                } else {
                    delta = reverseSpeed * Time.deltaTime;
                }

                if (myTransform.x < pathArray [index].x) {
                    float dis = pathArray [index].x - myTransform.x;
                    // Clamping to the remaining distance stops overshoot. At speed 2 and a 0.1 s
                    // frame the step is 0.2, but with 0.05 left it becomes 0.05.
                    delta = Mathf.Clamp (delta, 0, dis);
                        pathBlock = HorizontalCollision (delta, 1);
                } else {
                    float dis = pathArray [index].x - myTransform.x;
                    // The target lies to the left, so dis is negative and -dis is the positive
                    // distance.
                    delta = Mathf.Clamp (delta, 0, -dis);
                        pathBlock = HorizontalCollision (delta, -1);
                }
            } else if (myTransform.y != pathArray [index].y) {
                float delta = 0;

                if (forward) {
                    delta = forwardSpeed * Time.deltaTime;
                } else {
                    delta = reverseSpeed * Time.deltaTime;
                }

                if (myTransform.y < pathArray [index].y) {
                    float dis = pathArray [index].y - myTransform.y;
                    delta = Mathf.Clamp (delta, 0, dis);
                        pathBlock = VerticalCollision (delta, 1);
                } else {
                    float dis = pathArray [index].y - myTransform.y;
                    delta = Mathf.Clamp (delta, 0, -dis);
                        pathBlock  = VerticalCollision (delta, -1);
                }
            }
        }

        // Depth is recomputed from the new position every frame, then the transform is snapped to
        // pixels.
        myTransform.z = Game.GetGobalDepth (myTransform, floor);
        transform.position = myTransform;
        Game.SnapTransformToPixels(gameObject);
    }

    /// <summary>
    /// Tests a horizontal step of delta along sign, applies it to myTransform only when clear, and
    /// returns true when blocked. Each ray starts at the box centre shifted by the step and reaches
    /// half the box width, covering up to the leading edge after the move. Three rays at the
    /// bottom, middle and top, inset to 95% of half-height, are cast within one depth unit either
    /// side.
    /// </summary>
    private bool HorizontalCollision(float delta, float sign) {
        float xPos = myTransform.x + sign * delta + this.box.offset.x;
        float yPos;
        float xDis = this.box.size.x / 2f;
        float yDis = this.box.size.y / 2f;

        float zUp = myTransform.z - 1.0f;
        float zDown = myTransform.z + 1.0f;

        for (int i = -1; i < 2; i++) {
            yPos = myTransform.y + this.box.offset.y + i * yDis * 0.95f;
            RaycastHit2D[] hits = Physics2D.RaycastAll(new Vector2(xPos, yPos), new Vector2(sign, 0), xDis, mask, zUp, zDown);
            for (int j = 0; j < hits.Length; j++) {
                // Hits on the first child or any of its direct children ride with the platform and
                // are skipped; any other hit blocks the step.
                if (hits[j].collider.gameObject != transform.GetChild(0).gameObject) {
                    if (transform.GetChild(0).gameObject == hits[j].collider.gameObject) {
                        continue;
                    }

                    bool ridesWithPlatform = false;
                    for (int k = 0; k < transform.GetChild(0).childCount; k++) {
                        if (transform.GetChild(0).GetChild(k).gameObject == hits[j].collider.gameObject) {
                            ridesWithPlatform = true;
                            break;
                        }
                    }
                    if (!ridesWithPlatform)
                        return true;
                }
            }

            // Objects on playerMask are probed 0.02 further, so they block slightly before
            // contact.
            hits = Physics2D.RaycastAll(new Vector2(xPos, yPos), new Vector2(sign, 0), xDis + 0.02f, playerMask, zUp, zDown);
            for (int j = 0; j < hits.Length; j++) {
                if (hits[j].collider.gameObject != transform.GetChild(0).gameObject) {
                    if (transform.GetChild(0).gameObject == hits[j].collider.gameObject) {
                        continue;
                    }

                    bool ridesWithPlatform = false;
                    for (int k = 0; k < transform.GetChild(0).childCount; k++) {
                        if (transform.GetChild(0).GetChild(k).gameObject == hits[j].collider.gameObject) {
                            ridesWithPlatform = true;
                            break;
                        }
                    }
                    if (!ridesWithPlatform)
                        return true;
                }
            }
        }

        myTransform.x += delta * sign;
        return false;
    }

    /// <summary>
    /// Vertical counterpart of HorizontalCollision: rays start at the box centre shifted by the
    /// step, run half the box height along sign, and are spread across the left, middle and right
    /// of the box.
    /// </summary>
    private bool VerticalCollision(float delta, float sign) {
        float xPos;
        float yPos = myTransform.y + sign * delta + this.box.offset.y;
        float xDis = this.box.size.x / 2f;
        float yDis = this.box.size.y / 2f;
        float zUp = myTransform.z - 1.0f;
        float zDown = myTransform.z + 1.0f;

        for (int i = -1; i < 2; i++) {
            xPos = myTransform.x + this.box.offset.x + i * xDis * 0.95f;
            RaycastHit2D[] hits = Physics2D.RaycastAll(new Vector2(xPos, yPos), new Vector2(0, sign), yDis, mask, zUp, zDown);
            for (int j = 0; j < hits.Length; j++) {
                if (transform.GetChild(0).gameObject == hits[j].collider.gameObject) {
                    continue;
                }

                bool ridesWithPlatform = false;
                for (int k = 0; k < transform.GetChild(0).childCount; k++) {
                    if (transform.GetChild(0).GetChild(k).gameObject == hits[j].collider.gameObject) {
                        ridesWithPlatform = true;
                        break;
                    }
                }

                if (!ridesWithPlatform)
                    return true;
            }

            hits = Physics2D.RaycastAll(new Vector2(xPos, yPos), new Vector2(0, sign), yDis + 0.02f, playerMask, zUp, zDown);
            for (int j = 0; j < hits.Length; j++) {
                if (transform.GetChild(0).gameObject == hits[j].collider.gameObject) {
                    continue;
                }

                bool ridesWithPlatform = false;
                for (int k = 0; k < transform.GetChild(0).childCount; k++) {
                    if (transform.GetChild(0).GetChild(k).gameObject == hits[j].collider.gameObject) {
                        ridesWithPlatform = true;
                        break;
                    }
                }

                if (!ridesWithPlatform)
                    return true;

            }
        }

        // Reached only when no ray found a blocker; a blocked step leaves the position unchanged
        // for this frame.
        myTransform.y += delta * sign;
        return false;
    }

    private void CheckSound() {
        // Start and stop sounds fire once on each change between moving and not moving; a blocked
        // platform counts as not moving.
        if(run && !pathBlock) {
            if(!isOn) {
                Game.sound.PlaySound(startSound);
                isOn = true;
            }

            if(soundIndex <= 0) {
                soundIndex = Game.sound.PlayLongSound(motionSound);
            } else if(!Game.sound.IsLongPlaying(soundIndex)) {
                soundIndex = Game.sound.PlayLongSound(motionSound);
            }

        } else {
            if (isOn) {
                Game.sound.PlaySound(stopSound);
                isOn = false;
            }

            if(soundIndex > 0) {
                Game.sound.StopLongSound(soundIndex);
                soundIndex = -1;
            }
        }
    }
}
