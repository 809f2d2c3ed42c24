/*
 * Plain holder that pairs a lightning source object and target object with a timer value.
 */
using UnityEngine;

public class LightningData
{
    public GameObject source;
    public GameObject target;
    public float timer;

    public LightningData(GameObject Source, GameObject Target, float Timer)
    {
        source = Source;
        target = Target;
        timer = Timer;
    }
}
