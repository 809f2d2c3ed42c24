using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An enemy wave: when (triggerSwitch, index) turns on, the room spawns spawnList. The Room switch
/// tempSwitchIndex is on while the wave lives (e.g. to hold switch doors shut) and the Room switch
/// finishedSwitchIndex turns on once every enemy of it is gone. One wave per room visit.
/// </summary>
public class SE_TrapSpawn : MonoBehaviour
{
    public SwitchType triggerSwitch;
    public int index;
    public int tempSwitchIndex;
    public int finishedSwitchIndex;
    public List<EnemyType> spawnList;

    List<GameObject> wave;
    bool finished;

    void Update()
    {
        if (finished)
        {
            return;
        }

        if (wave == null)
        {
            if (Game.CheckSwitch(triggerSwitch, index))
            {
                wave = Game.roomManager.SpawnEnemies(spawnList);
                Game.UpdateSwitch(SwitchType.Room, tempSwitchIndex, true);
            }
            return;
        }

        // Dead enemies destroy themselves at the end of their death animation.
        for (int i = 0; i < wave.Count; i++)
        {
            if (wave[i] != null)
            {
                return;
            }
        }
        finished = true;
        Game.UpdateSwitch(SwitchType.Room, tempSwitchIndex, false);
        Game.UpdateSwitch(SwitchType.Room, finishedSwitchIndex, true);
    }
}
