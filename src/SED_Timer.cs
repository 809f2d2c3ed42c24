/*
 * Event data for a timer: optional duration, stay-on flag, one switch target and three lists. The
 * lists have no initializer here, so they stay null until assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class SED_Timer : EventData
{
    public bool useTimer;
    public float Timer;
    public bool stayOn;

    public SwitchType switchType;
    public int index;

    public int tempRoomIndex;

    public bool inverse;

    public List<int> indexList;
    public List<bool> inverseList;
    public List<SwitchType> switchTypeList;
}
