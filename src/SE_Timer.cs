/*
 * Derives one output switch from a set of input switches: Check ANDs the inputs and writes the
 * result, negated when inverse is set, to switchType/index. Update picks when Check runs, giving a
 * live mirror, a latch (stayOn) or a hold of Timer seconds (useTimer), and only the instance under
 * the current room's objects runs. Start hides the sprite and sets an inverse output to its
 * resting value of true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SE_Timer : MonoBehaviour
{

    public bool useTimer;
    public float Timer;

    public bool stayOn;

    public SwitchType switchType;
    public int index;
    public bool inverse;

    public int tempRoomIndex;

    public List<int> indexList = new List<int>();
    public List<bool> invsereList = new List<bool>();

    public List<SwitchType> switchTypeList = new List<SwitchType>();

    public AudioClip slowClock;
    public AudioClip fastClock;

    bool start = false;
    AudioSource audio;

    bool warning = false;

    // Use this for initialization
    void Start()
    {
        GetComponent<SpriteRenderer>().enabled = false;

        audio = GetComponent<AudioSource>();

        if (inverse)
        {
            Game.UpdateSwitch(switchType, index, true);
        }

    }

    float curTime;

    // Update is called once per frame
    void Update()
    {
        // The old room's objects live on through the scroll; only the current room's write.
        if (transform.root != Game.roomManager.currentRoom.roomObjects.transform)
        {
            return;
        }


        if (!stayOn)
        {
            if (!useTimer)
            {
                Check();
            }

            if (useTimer)
            {
                // The output is at rest (equal to inverse), so evaluate now and reset the hold.
                // Once it is active, curTime counts up and Check waits until Timer has passed, so
                // Timer 3 keeps the output active for at least 3 s.
                if (Game.CheckSwitch(switchType, index) == inverse)
                {
                    Check();
                    curTime = 0;
                }
                else
                {
                    if (curTime >= Timer)
                    {
                        Check();
                    }
                    else
                    {
                        curTime += Time.deltaTime;
                    }
                }
            }
        }
        else
        {
            if (!useTimer)
            {
                Check();
            }
        }
    }

    void Check()
    {
        bool allOn = true;

        for (int i = 0; i < indexList.Count; i++)
        {
            // An input fails when its state equals its invsereList entry; the three lists are read
            // in parallel up to indexList.Count, and an empty list counts as all on.
            if (Game.CheckSwitch(switchTypeList[i], indexList[i]) == invsereList[i])
            {
                allOn = false;
            }
        }

        if (stayOn)
        {
            if (allOn)
            {
                if (inverse)
                {
                    Game.UpdateSwitch(switchType, index, !allOn);
                }
                else
                {
                    Game.UpdateSwitch(switchType, index, allOn);
                }
            }
        }

        else
        {
            if (inverse)
            {
                Game.UpdateSwitch(switchType, index, !allOn);
            }
            else
            {
                Game.UpdateSwitch(switchType, index, allOn);
            }
        }



    }
}
