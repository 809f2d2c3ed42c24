/*
 * Drives the menu canvas. An Animator on the same object shows and hides the menu and slides
 * between three views, and Update forwards input to the item or map sub-controller of the active
 * view. Input is ignored while transit is true. Only SetItemMenu, SetMapMenu or SetToolMenu clear
 * it, and a slide or close sets it again. CloseMenu restores time scale and the Play state, and
 * GameOver spawns an overlay that Update removes on Submit.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuControl : MonoBehaviour {
	private enum MenuState{
		Open,
		Close,
		SlideRight,
		SlideLeft,
	}

	private enum MenuType{
		Item,
		Map,
		Tool,
	}

	public Image 			GameOverPref;
	private Image 			gameOver;

	/// <summary>
	/// View index handed to the Animator by Open: 0 item, 1 map, 2 tool, as set by SetItemMenu,
	/// SetMapMenu and SetToolMenu.
	/// </summary>
	private int				view;

	public Image 			itemMenu;
	public Image 			mapMenu;
	public Image 			toolMenu;

	public float 			speed;

	private ItemMenu		itemControl;
	private MapControl		mapControl;
	private MenuType 		menuType;

	public AudioClip		openMenuSound;
	public AudioClip		closeMenuSound;
	public AudioClip		slideMenuSound;
	public AudioClip		cursorSetSound;
	public AudioClip 		cursorMoveSound;

	private Animator 		ani;

	/// <summary>
	/// Starts true, so no menu input is read until one of the Set...Menu methods runs.
	/// </summary>
	private bool 			transit = true;

	// Use this for initialization
	void Start () {
		ani = GetComponent<Animator> ();

		itemControl = itemMenu.GetComponent<ItemMenu> ();
		mapControl = mapMenu.GetComponent<MapControl> ();

		itemControl.Init (cursorMoveSound, cursorSetSound);
		mapControl.Init (cursorMoveSound, cursorSetSound);

		// The reference height comes from the screen height. With 1080 the remainder is 0, so
		// ratio is 1.08 and the reference is 288 x 216. With 720 the remainder 72 gives 1.08 +
		// 0.09 = 1.17 and 288 x 234.
		float ratio = Screen.height % 108;
		ratio /= 16f * 50;
		ratio += 1.08f;
		CanvasScaler cs = GetComponent<CanvasScaler> ();
		cs.referenceResolution = new Vector2 (288f, ratio * 200f);
		Debug.Log ("Start");
	}

	public void GameOver(){
		Game.sound.RollOffBGM ();
		gameOver = Instantiate (GameOverPref);
		Vector2 pos = new Vector2 (Game.player.transform.position.x - Camera.main.transform.position.x,
			Game.player.transform.position.y - Camera.main.transform.position.y);
		// Screen.width / 288 is integer division, so a 1000-pixel-wide screen scales the offset by
		// 100 * 3 = 300 before it is centred on the screen.
		pos *= 100 * (Screen.width / 288);
		pos.x += Screen.width / 2;
		pos.y += Screen.height / 2;
		gameOver.transform.SetParent (transform, false);
		gameOver.transform.GetChild (1).transform.position = pos;
	}

	public void Open(){
		Game.sound.MenuVolume ();
		ani.SetBool ("enable", true);
		// Reopens on the last view set, not always the item view.
		ani.SetInteger ("view", view);
		Game.sound.PlaySound (openMenuSound);
		itemControl.Init (cursorMoveSound, cursorSetSound);
	}

	public void OpenItem(ItemType itemType){
		ani.SetBool ("enable", true);
		ani.SetInteger ("view", 0);
		Game.sound.PlaySound (openMenuSound);
		itemControl.Init (cursorMoveSound, cursorSetSound);
		if (itemType == ItemType.ManifestorItem) {
			itemControl.OpenItemPlate (ItemType.ManifestorItem);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// "Submit" on the game-over screen removes it and restarts at the start room.
		if (gameOver != null && Input.GetButtonDown ("Submit")) {
			Destroy (gameOver.gameObject);
			Game.roomManager.Restart ();
		}
		if (transit) {
			return;
		}

		// The tool view has no sub-controller, so only slide and close input act there.
		if(menuType == MenuType.Item){
			itemControl.RunMenu ();
		}else if(menuType == MenuType.Map){
			mapControl.RunMenu ();
		}

		if (Input.GetButtonDown("Right")) {
			ani.SetTrigger ("slideRight");
			transit = true;
			Game.sound.PlaySound (slideMenuSound);
		} else if (Input.GetButtonDown("Left")) {
			ani.SetTrigger ("slideLeft");
			transit = true;
			Game.sound.PlaySound (slideMenuSound);
		}else if (Input.GetButtonDown ("Menu") && !itemControl.PlateOpen ()) {
			ani.SetBool ("enable", false);
			transit = true;
			Game.sound.PlaySound (closeMenuSound);
			Game.sound.MenuCloseVolume ();
		}
	}

	public void SetItemMenu(){
		menuType = MenuType.Item;
		transit = false;
		view = 0;
	}

	public void OpenChest(){
		mapControl.OpenChest (Game.roomManager.currentRoom);
	}

	public void OpenChest(Room room){
		mapControl.OpenChest (room);
	}

	public void SetToolMenu(){
		menuType = MenuType.Tool;
		transit = false;
		view = 2;
	}

	public void SetMapMenu(){
		menuType = MenuType.Map;
		transit = false;
		view = 1;
	}

	public void CloseMenu(){
		transit = true;
		// Resumes normal time and play and clears the map highlight; the Animator is left
		// untouched here.
		Time.timeScale = 1;
		Game.gameState = GameState.Play;
		mapControl.ResetMapFlash ();
	}

	private void SetupMenu(){
		mapControl.UpdateMap ();
	}
}
