using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// While its switch allows (always without useSwitch), lightning runs from this node to every
/// lightning rod (tag "LightningRod") of its room. A bolt hits each switch across it with
/// SwitchEvent.Lightning and shocks a player in its way through the bolt's DamagePlayer, which is
/// tagged "Shock", and a crab boss in its way with ShockCrab for the same damage.
/// </summary>
public class SE_LightningNode : MonoBehaviour
{
    public int floor;
    public bool useSwitch;
    public SwitchType switchType;
    public int index;

    public GameObject boltPref;
    public LayerMask switchMask;
    public LayerMask playerMask;
    public LayerMask bossMask;

    List<GameObject> rods = new List<GameObject>();
    List<GameObject> bolts = new List<GameObject>();

    void Start()
    {
        Vector3 pos = transform.position;
        pos.z = Game.GetGobalDepth(pos, floor);
        transform.position = pos;
    }

    void OnDestroy()
    {
        Clear();
    }

    void Update()
    {
        if (useSwitch && !Game.CheckSwitch(switchType, index))
        {
            Clear();
            return;
        }

        if (rods.Count == 0)
        {
            GameObject[] tagged = GameObject.FindGameObjectsWithTag("LightningRod");
            for (int i = 0; i < tagged.Length; i++)
            {
                if (tagged[i].transform.parent == transform.parent)
                {
                    rods.Add(tagged[i]);
                    bolts.Add(null);
                }
            }
        }

        float depth1 = transform.position.z - 1;
        float depth2 = transform.position.z + 1;
        for (int i = 0; i < rods.Count; i++)
        {
            if (rods[i] == null)
            {
                continue;
            }
            // The bolt sits halfway to its rod. One removed by a hit comes back the next frame.
            Vector2 start = transform.position;
            Vector2 line = (Vector2)rods[i].transform.position - start;
            if (bolts[i] == null)
            {
                bolts[i] = Instantiate(boltPref);
                bolts[i].transform.position = transform.position + (Vector3)(line / 2);
                bolts[i].transform.parent = transform;
            }

            RaycastHit2D[] hits = Physics2D.RaycastAll(start, line, line.magnitude, switchMask, depth1, depth2);
            for (int j = 0; j < hits.Length; j++)
            {
                SE_Switch sw = hits[j].collider.GetComponent<SE_Switch>();
                if (sw != null)
                {
                    sw.HitSwitch(SwitchEvent.Lightning);
                }
            }
            RaycastHit2D hit = Physics2D.Raycast(start, line, line.magnitude, playerMask, depth1, depth2);
            if (hit.collider != null)
            {
                Game.player.TakeDamage(hit.point, bolts[i].GetComponent<DamagePlayer>());
            }
            hit = Physics2D.Raycast(start, line, line.magnitude, bossMask, depth1, depth2);
            CrabBoss crab = hit.collider != null ? hit.collider.GetComponent<CrabBoss>() : null;
            if (crab != null)
            {
                crab.ShockCrab(bolts[i].GetComponent<DamagePlayer>().damage);
            }
        }
    }

    void Clear()
    {
        for (int i = 0; i < bolts.Count; i++)
        {
            Destroy(bolts[i]);
        }
        rods.Clear();
        bolts.Clear();
    }
}
