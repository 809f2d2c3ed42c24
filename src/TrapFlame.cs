/*
 * Places the flame at its floor's depth and destroys it once its accumulated frame time reaches
 * duration; a duration of 0 or below destroys it on the first Update.
 */
using UnityEngine;

public class TrapFlame : MonoBehaviour
{
    public float duration;
    public int floor;
    float curTime;

    // Use this for initialization
    void Start()
    {
        Vector3 newPos = transform.position;
        newPos.z = Game.GetGobalDepth(newPos, floor);
        transform.position = newPos;

        curTime = 0f;
    }


    // Update is called once per frame
    void Update()
    {
        if (curTime >= duration)
        {
            Destroy(gameObject);
        }
        else
        {
            curTime += Time.deltaTime;
        }
    }
}
