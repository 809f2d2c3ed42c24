using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hittable switch that writes a shared switch value, and optionally the same value to several
/// extra listeners.
/// </summary>
public class SE_Button : MonoBehaviour {
    public int floor;
    public SwitchType switchType = SwitchType.Room;  //type of switch that is listening (room, forge, item, etc)
    public int index;
    public bool inverse;
    public bool toggle;

    public AudioClip hitSound;

    //List to add more switches that are listening for the same switch 
    public List<SwitchType> switchTypeList;
    public List<int> indexList;

    bool isOn;

    Animator ani;

	// Use this for initialization
	void Start ()
    {
        Vector3 position = transform.position;
        position.z = Game.GetGobalDepth(position, floor);
        transform.position = position;
        ani = GetComponent<Animator>();
        if (Game.CheckSwitch(switchType, index) != inverse)
        {
            isOn = true;
        }
        ani.SetBool("on", isOn);
    }
	
	// Update is called once per frame
	void Update () {
        // isOn mirrors the shared switch every frame, inverted when inverse is set. A change made
        // elsewhere therefore shows here, and HitSwitch starts from the current switch state.
        if (Game.CheckSwitch(switchType, index) != inverse)
        {
            isOn = true;
        }
        else
        {
            isOn = false;
        }
        ani.SetBool("on", isOn);
    }

    public void HitSwitch()
    {
        // A toggle flips on every hit. A non-toggle acts only on its first hit while off; once on,
        // further hits change nothing and play no sound.
        if (toggle)
        {
            isOn = !isOn;
            if (inverse)
                Game.UpdateSwitch(switchType, index, !isOn);
            else
                Game.UpdateSwitch(switchType, index, isOn);
            // Each extra listener receives the same value as the main switch, inverted when
            // inverse is set. indexList must be at least as long as switchTypeList.
            for (int i = 0; i < switchTypeList.Count; i++)
            {
                if (inverse)
                    Game.UpdateSwitch(switchTypeList[i], indexList[i], !isOn);
                else
                    Game.UpdateSwitch(switchTypeList[i], indexList[i], isOn);
            }
            Game.sound.PlaySound(hitSound);
        }
        else if(!isOn)
        {
            isOn = true;
            if (inverse)
                Game.UpdateSwitch(switchType, index, !isOn);
            else
                Game.UpdateSwitch(switchType, index, isOn);
            for (int i = 0; i < switchTypeList.Count; i++)
            {
                if (inverse)
                    Game.UpdateSwitch(switchTypeList[i], indexList[i], !isOn);
                else
                    Game.UpdateSwitch(switchTypeList[i], indexList[i], isOn);
            }
            Game.sound.PlaySound(hitSound);
        }

      

        ani.SetBool("on", isOn);

    }
}
