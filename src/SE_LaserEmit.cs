/*
 * Fixed laser emitter that keeps one beam alive in its facing direction, optionally only while a
 * switch is in the wanted state. Start sets the depth and the sprite's orientation. Update removes
 * the beam when switched off and recreates it whenever it is missing.
 */
using UnityEngine;

public class SE_LaserEmit : MonoBehaviour {
	public Direction 	dir;
	public bool 		useSwitch;
	public BeamType		beamType;
	public SwitchType 	switchType;
	public int			index;
	public bool			inverse;
	public int 			floor;

	public Sprite		down;
	public Sprite		up;

	public GameObject	eyeBeamPref;
	public GameObject	redBeamPref;
	public GameObject   blueBeamPref;
	private GameObject	beam;

	// Use this for initialization
	void Start () {
		Vector3 pos = transform.position;
		pos.z = Game.GetGobalDepth (pos, floor);
		transform.position = pos;

		SpriteRenderer sr = GetComponent<SpriteRenderer> ();

		// Left uses the sprite as is; Right mirrors it, and Up and Down swap in their own sprites.
		if (dir == Direction.Right) {
			sr.flipX = true;
		} else if (dir == Direction.Down) {
			sr.sprite = down;
		} else if (dir == Direction.Up) {
			sr.sprite = up;
		}
	}

	private void OnDestroy(){
		Destroy (beam);
	}
	
	// Update is called once per frame
	private void Update () {
		// With inverse false the beam runs while the switch is set; with inverse true it runs
		// while the switch is clear.
		if (useSwitch && Game.CheckSwitch (switchType, index) == inverse) {
			if (beam != null) {
				Destroy (beam);
			}

			return;
		}

		// A beam destroyed elsewhere is recreated on the next frame.
		if (beam == null) {
			if (beamType == BeamType.Red) {
				beam = Instantiate (redBeamPref);
			}else if (beamType == BeamType.Blue) {
				beam = Instantiate (blueBeamPref);
			} else {
				beam = Instantiate (eyeBeamPref);
			}

            BeamControl beamControl = beam.GetComponent<BeamControl>();
            Vector3 dis = Vector3.zero;
            if (dir == Direction.Down) {
                dis.y = -0.21f;
                beamControl.direction = new Vector2(0, -1);
            } else if (dir == Direction.Up) {
                dis.y = 0.24f;
                beamControl.direction = new Vector2(0, 1);
            } else if (dir == Direction.Right) {
                dis.x = 0.24f;
                beamControl.direction = new Vector2(1, 0);
            } else if (dir == Direction.Left) {
                dis.x = -0.24f;
                beamControl.direction = new Vector2(-1, 0);
            }

            beamControl.beamType = beamType;
            beamControl.floor = floor;
            beam.transform.position = transform.position + dis;
            // Parented to the emitter, so it follows the emitter's transform.
            beam.transform.parent = transform;
		}
	}
}
