/*
 * Pressure plate that writes its pressed state to a Room switch every frame; it is pressed while a
 * forcing switch is on or while a scan finds a non-flying object on it. Changes found by the scan
 * play the hit sound; only the instance under the current room's objects runs.
 */
using UnityEngine;

public class SE_WeightSwitch : MonoBehaviour
{
    public int roomIndex;
    public bool useForceSwitch;
    public SwitchType forceSwitch;
    public int forceSwitchIndex;
    bool on;

    public LayerMask mask;
    public int floor;

    public Sprite onSprite;
    public Sprite offSprite;

    public AudioClip buttonHit;

    SpriteRenderer sr;

    float timer = .25f;

    // Use this for initialization
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        Vector3 pos = transform.position;
        pos.z = Game.GetFloorDepth(floor);
        transform.position = pos;
    }

    // Update is called once per frame
    void Update()
    {
        // The old room's objects live on through the scroll; only the current room's write.
        if (transform.root != Game.roomManager.currentRoom.roomObjects.transform)
        {
            return;
        }
        if (useForceSwitch && Game.CheckSwitch(forceSwitch, forceSwitchIndex))
        {
            on = true;
        }
        else
        {

            bool wasOn = on;

            WeightCheck();


            if (wasOn != on)
            {
                Game.sound.PlaySound(buttonHit);
            }

        }

        if (on)
        {
            sr.sprite = onSprite;

        }
        else
        {
            sr.sprite = offSprite;

        }

        Game.UpdateSwitch(SwitchType.Room, roomIndex, on);
    }

    void WeightCheck()
    {

        // The timer debounces: for 0.25 s after Start or after a detection, scans are skipped and
        // on keeps its value, so the plate stays pressed at least that long; when nothing is
        // found, the timer stays negative and the scan runs every frame.
        if (timer < 0)
        {
            on = false;
            RaycastHit2D hit;
            float x = transform.position.x - .07f;
            float y;
            float z = transform.position.z - 1;
            float z2 = transform.position.z + 1;

            Rect boundingBox = new Rect(x, transform.position.y - .07f, .14f, .14f);

            //left
            for (int i = -1; i < 2; i++)
            {
                y = transform.position.y + (i * .07f);
                hit = Physics2D.Raycast(new Vector2(x, y), Vector2.right, .14f, mask, z, z2);
                if (hit.collider != null && boundingBox.Contains(hit.transform.position))
                {
                    EnemyControl enemy = hit.collider.gameObject.GetComponent<EnemyControl>();
                    if (enemy != null && enemy.isFlying)
                    {
                        continue;
                    }

                    on = true;
                    timer = .25f;
                    break;
                }

            }
        }
        else
        {
            timer -= Time.deltaTime;
        }





    }
}
