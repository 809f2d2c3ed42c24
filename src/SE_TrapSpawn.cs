using System.Collections.Generic;
using UnityEngine;

public class SE_TrapSpawn : MonoBehaviour
{
    public SwitchType triggerSwitch;
    public int index;
    public int tempSwitchIndex;
    public int finishedSwitchIndex;
    public List<EnemyType> spawnList;
}
