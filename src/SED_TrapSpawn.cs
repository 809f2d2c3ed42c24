/*
 * Event data listing the enemy types to spawn, with switch indexes. spawnList has no initializer.
 */
using UnityEngine;
using System.Collections.Generic;

public class SED_TrapSpawn : EventData
{
    public SwitchType switchType;
    public int index;

    public int tempSwitchIndex;
    public int finishedSwitchIndex;

    public List<EnemyType> spawnList;
}
