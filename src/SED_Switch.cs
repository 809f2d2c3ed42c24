/*
 * Event data for a switch: hit type, target switch, inverse and toggle flags, optional timer and
 * puzzle switch. The two lists start empty rather than null, so they can be added to at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class SED_Switch : EventData
{
    public SwitchEvent switchHitType;

    public SwitchType switchType;
    public int index;
    public bool inverse;
    public bool toggle;

    public bool useTimer;
    public float duration;

    public bool usePuzzleSwitch;

    public SwitchType puzzelSwitch;
    public int puzzleIndex;

    public List<SwitchType> switchTypeList = new List<SwitchType>();
    public List<int> indexList = new List<int>();
}
