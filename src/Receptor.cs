/*
 * Receives beams and re-emits them turned a quarter turn. Hit records an incoming beam in one of
 * four slots by its direction. After startDelay, Update spawns a beam of the same type, which
 * stays while hits keep arriving and is removed once stopDelay passes without one.
 */
using UnityEngine;

/// <summary>
/// State for one incoming direction: both countdowns, the direction the beam arrived from, its type
/// and the spawned beam, if any.
/// </summary>
internal class BeamDirect{
	public float	startTimer;
	public float 	stopTimer;
	public Vector2	hitDirection;
	public bool		contact;
	public BeamType beamType;
	public GameObject beam;
}

public class Receptor : MonoBehaviour {
	public int					floor;
	public float				startDelay;
	public float				stopDelay;
	private BeamDirect[]		beams;

	public GameObject			eyeBeamPref;
	public GameObject			redBeamPref;
	public GameObject 			blueBeamPref;

	// Use this for initialization
	void Start () {
		Vector3 pos = transform.position;
		pos.z = Game.GetGobalDepth (pos, floor);
		transform.position = pos;

		// Slots by incoming direction: 0 for +x, 1 for -x, 2 for +y, 3 for -y.
		beams = new BeamDirect[4];

		beams [0] = new BeamDirect ();
		beams [1] = new BeamDirect ();
		beams [2] = new BeamDirect ();
		beams [3] = new BeamDirect ();
	}
	
	// Update is called once per frame
	void Update () {
		for (int i = 0; i < beams.Length; i++) {
			if (!beams [i].contact) {
				continue;
			}

			// startTimer is set only on the first hit and counts down even if no more hits come,
			// so a single Hit is enough to spawn a beam after startDelay.
			if (beams [i].startTimer < 0) {
				if (beams [i].beam == null) {
					if (beams [i].beamType == BeamType.Red) {
						beams [i].beam = Instantiate (redBeamPref);
					} else if (beams [i].beamType == BeamType.Blue) {
						beams [i].beam = Instantiate (blueBeamPref);
                    }else {
						beams [i].beam = Instantiate (eyeBeamPref);
					}
					BeamControl beamControl = beams [i].beam.GetComponent<BeamControl> ();

					beamControl.redirect = true;
					Vector3 beamPos = Vector3.zero;
					// The output is the incoming direction rotated 90 degrees counterclockwise: +x
					// turns to up, -x to down, +y to left and -y to right, each with its own
					// offset from the receptor.
					if (beams [i].hitDirection.x > 0) {
						beamPos.y = 0.24f;
						beamControl.direction = new Vector2 (0, 1);
					} else if (beams [i].hitDirection.x < 0) {
						beamPos.y = -0.16f;
						beamControl.direction = new Vector2 (0, -1);
					} else if (beams [i].hitDirection.y > 0) {
						beamPos.x = -0.24f;
						beamControl.direction = new Vector2 (-1, 0);
					} else if (beams [i].hitDirection.y < 0) {
						beamPos.x = 0.24f;
						beamControl.direction = new Vector2 (1, 0);
					}

					beamControl.beamType = beams [i].beamType;
					beamControl.floor = floor;
					beams [i].beam.transform.position = transform.position + beamPos;
					// Parented to the receptor's parent rather than to the receptor itself.
					beams [i].beam.transform.parent = transform.parent;
				} else if (beams [i].stopTimer < 0) {
					Destroy (beams [i].beam);
					beams [i].contact = false;
				} else {
					beams [i].stopTimer -= Time.deltaTime;
				}
			} else {
				beams [i].startTimer -= Time.deltaTime;
			}
		}
	}

	public void Hit(Vector2 dir, BeamType type){
		if (dir.x > 0) {
            // A horizontal hit is accepted only while neither vertical slot is active, and
            // vertical hits are refused while either horizontal slot is. Hits from opposite sides
            // of one axis can run together.
            if (!beams[2].contact && !beams[3].contact) {
                // Direction and type are latched on the first hit; later hits only extend the stop
                // countdown.
                if (!beams[0].contact) {
                    beams[0].startTimer = startDelay;
                    beams[0].contact = true;
                    beams[0].hitDirection = dir;
                    beams[0].beamType = type;
                }
                
                beams[0].stopTimer = stopDelay;
            }
		} else if (dir.x < 0) {
            if (!beams[2].contact && !beams[3].contact) {
                if (!beams[1].contact) {
                    Debug.Log("Start");
                    beams[1].startTimer = startDelay;
                    beams[1].contact = true;
                    beams[1].hitDirection = dir;
                    beams[1].beamType = type;
                }
                
                beams[1].stopTimer = stopDelay;
            }
		} else if (dir.y > 0) {
            if (!beams[0].contact && !beams[1].contact) {
                if (!beams[2].contact) {
                    beams[2].startTimer = startDelay;
                    beams[2].contact = true;
                    beams[2].hitDirection = dir;
                    beams[2].beamType = type;
                }
                
                beams[2].stopTimer = stopDelay;
            }
		} else if (dir.y < 0) {
			if (!beams [0].contact && !beams [1].contact) {
				if (!beams [3].contact) {
					beams [3].startTimer = startDelay;
					beams [3].contact = true;
					beams [3].hitDirection = dir;
					beams [3].beamType = type;
				}

				beams [3].stopTimer = stopDelay;
			}
		}
	}

	private void OnDestroy(){
		// beams is still null if the object is destroyed before Start runs.
		if (beams != null) {
			for (int i = 0; i < beams.Length; i++) {
				if (beams [i] != null && beams [i].beam != null)
					Destroy (beams [i].beam);
			}
		}
	}
}
