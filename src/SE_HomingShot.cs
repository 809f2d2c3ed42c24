using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A turret that fires shots homing on the player: the first delay seconds after it is allowed
/// to, then every timer seconds when useTimer is set. With useRoomSwitch it is allowed only while
/// Room switch index is on, and starts over when the switch turns on again.
/// </summary>
public class SE_HomingShot : MonoBehaviour
{
    public bool useRoomSwitch;
    public int index;
    public bool useTimer;
    public float timer;
    public float delay;

    // A Projectile with its DamagePlayer.
    public GameObject shotPref;

    List<Projectile> shots = new List<Projectile>();
    float cTime;
    bool fired;
    int floor;

    void Start()
    {
        // No floor is given; EventList placed the turret at its floor's depth.
        floor = Mathf.RoundToInt(transform.position.z / Game.DepthMultipler);
        cTime = delay;
    }

    void Update()
    {
        // Every live shot turns towards the player each frame.
        shots.RemoveAll(s => s == null);
        for (int i = 0; i < shots.Count; i++)
        {
            shots[i].DirectionNoRotate = Game.player.transform.position - shots[i].transform.position;
        }

        if (useRoomSwitch && !Game.CheckSwitch(SwitchType.Room, index))
        {
            cTime = delay;
            fired = false;
            return;
        }
        if (fired && !useTimer)
        {
            return;
        }
        if (cTime > 0)
        {
            cTime -= Time.deltaTime;
            return;
        }

        cTime = timer;
        fired = true;
        Projectile p = Instantiate(shotPref).GetComponent<Projectile>();
        p.floor = floor;
        p.transform.position = transform.position;
        p.DirectionNoRotate = Game.player.transform.position - transform.position;
        shots.Add(p);
    }
}
