/*
 * Pause screen. Creating it pauses the game, and its Update moves a three-entry cursor (resume,
 * save, quit) and acts on the choice. Resume restores play and destroys the screen; save calls
 * Game.SaveGame and leaves the screen open.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseControl : MonoBehaviour {
	public AudioClip		saveSound;
	public AudioClip		moveSound;

	public Text				resumeText;
	public Text				saveText;
	public Text				quitText;

	public Image			arrow1;
	public Image			arrow2;
	public Image 			arrow3;

	private int 			index = 0;
	/// <summary>
	/// Set on the first frame a direction is held and cleared only when no direction is held, so
	/// each press moves the cursor one step.
	/// </summary>
	private bool			axisUsed;
	private AudioSource		audio;

	// Use this for initialization
	void Start () {
		Game.gameState = GameState.Pause;
		Time.timeScale = 0;
		Game.sound.PauseBGM ();
		index = 0;

		arrow1.enabled = true;
		arrow2.enabled = false;
		arrow3.enabled = false;

		audio = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		Debug.Log (Game.gameState);
		// All arrows are hidden each frame, and only the one at index is shown again below.
		arrow1.enabled = false;
		arrow2.enabled = false;
		arrow3.enabled = false;

		if (!axisUsed && MyInput.GetUp()) {
			if (moveSound != null) {
				audio.PlayOneShot (moveSound);
			}
			axisUsed = true;
			index--;
			// The cursor wraps: up from 0 goes to 2, and down from 2 goes to 0.
			if (index < 0)
				index = 2;
		} else if (!axisUsed && MyInput.GetDown()) {
			if (moveSound != null) {
				audio.PlayOneShot (moveSound);
			}
			axisUsed = true;
			index++;
			if (index > 2)
				index = 0;
		} else if (MyInput.NoDirection()) {
			axisUsed = false;
		}

		if (index == 0) {
			arrow1.enabled = true;
			if (SelectButton ()) {
				Game.gameState = GameState.Play;
				Time.timeScale = 1;
				Game.sound.ResumeBGM ();
				Destroy (gameObject);
			}
		} else if (index == 1) {
			arrow2.enabled = true;
			if (SelectButton ()) {
				Game.SaveGame ();
				if (saveSound != null) {
					audio.PlayOneShot (saveSound);
				}
			}
		} else if (index == 2) {
			arrow3.enabled = true;
			if (SelectButton ()) { 
				Application.Quit ();
			}
		}
	}

	private bool SelectButton(){
		// Either Pause or Submit confirms, so pressing Pause on the resume entry also closes the
		// screen.
		if(Input.GetButtonDown("Pause") || Input.GetButtonDown("Submit")){
			return true;
		}
		return false;
	}
}
