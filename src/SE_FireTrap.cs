using UnityEngine;

/// <summary>
/// A row of flames tileWidth tiles long, starting on the trap's tile and running right. After
/// startDelay it burns for runTime, stays off for offTime, and repeats. With useSwitch it only
/// runs while its switch is on, and starts over from startDelay when the switch turns on again.
/// </summary>
public class SE_FireTrap : MonoBehaviour
{
    public int floor;
    public float runTime;
    public float offTime;
    public int tileWidth;
    public bool useSwitch;
    public SwitchType switchType;
    public int index;
    public float startDelay;

    // A TrapFlame with its hurting collider.
    public GameObject flamePref;
    public AudioClip fireSound;

    float timer;

    void Start()
    {
        Vector3 newPos = transform.position;
        newPos.z = Game.GetFloorDepth(floor);
        transform.position = newPos;

        timer = startDelay;
    }

    void Update()
    {
        if (useSwitch && !Game.CheckSwitch(switchType, index))
        {
            timer = startDelay;
            return;
        }

        if (timer > 0)
        {
            timer -= Time.deltaTime;
            return;
        }

        // The flames remove themselves after runTime, so the next burst comes offTime later.
        timer = runTime + offTime;
        Game.sound.PlaySound(fireSound);
        for (int i = 0; i < tileWidth; i++)
        {
            TrapFlame flame = Instantiate(flamePref).GetComponent<TrapFlame>();
            flame.duration = runTime;
            flame.floor = floor;
            flame.transform.position = transform.position + new Vector3(i * Game.tileWidth, 0, 0);
            flame.transform.parent = transform;
        }
    }
}
