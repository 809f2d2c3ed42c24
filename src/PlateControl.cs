/*
 * Shows a description plate for one item. index picks the sprite, title and pages of text; Open
 * shows the first page, and Run pages forward on Submit and closes on Cancel. isOpen lets other
 * code see that a plate is up.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlateControl : MonoBehaviour {
	[HideInInspector]
	public bool 	isOpen;

	private Image	image;
	private Text	title;
	private Text 	str;

	/// <summary>
	/// Current page of the chosen string array, reset to 0 on each Open.
	/// </summary>
	private int		pageIndex = 0;
	[HideInInspector]
	public int		index;

	public Sprite	manifestorPlateSprite;
	public Sprite 	spreaderPlateSprite;
	public Sprite 	bombPlateSprite;
	public Sprite 	crossbowPlateSprite;
	public Sprite 	daggerPlateSprite;

	[TextArea(3, 10)]
	public string[]	manifestorPlateStr;
	[TextArea(3, 10)]
	public string[]	spreaderPlateStr;
	[TextArea(3, 10)]
	public string[]	bombPlateStr;
	[TextArea(3, 10)]
	public string[]	crossbowPlateStr;
	[TextArea(3, 10)]
	public string[]	daggerPlateStr;

	// Use this for initialization
	void Start () {
		image = GetComponent<Image> ();
		// Child 0 holds the body text and child 1 the title.
		str = transform.GetChild (0).GetComponent<Text>();
		title = transform.GetChild (1).GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Open(){
		isOpen = true;
		image.enabled = true;
		title.enabled = true;
		str.enabled = true;
		pageIndex = 0;

		// Only index values 0, 8, 16, 23 and 29 select content; any other value leaves the
		// previous sprite and text in place. Page 0 is read directly, so each array needs at least
		// one entry.
		if(index == 0) {
			image.sprite = daggerPlateSprite;
			str.text = daggerPlateStr [0];
			title.text = "Dawnthorn";
		}

		if(index == 8){
			image.sprite = spreaderPlateSprite;
			str.text = spreaderPlateStr [0];
			title.text = "Spreader";
		}else if(index == 16){
			image.sprite = manifestorPlateSprite;
			str.text = manifestorPlateStr [0];
			title.text = "Manifestor";
		}else if(index == 23){
			image.sprite = bombPlateSprite;
			str.text = bombPlateStr [0];
			title.text = "Bomb";
		}else if(index == 29){
			image.sprite = crossbowPlateSprite;
			str.text = crossbowPlateStr [0];
			title.text = "Crossbow";
		}
	}

	public void Close(){
		isOpen = false;
		image.enabled = false;
		title.enabled = false;
		str.enabled = false;
	}

	public void Run(){
		if (Input.GetButtonDown ("Cancel")) {
			Close ();
		} else if (Input.GetButtonDown ("Submit")) {
			pageIndex++;

			if(index == 0){
				// Pages advance but never wrap or go back: with three pages, Submit presses give
				// pages 1, 2, 2, 2.
				pageIndex = Mathf.Clamp (pageIndex, 0, daggerPlateStr.Length - 1);
				str.text = daggerPlateStr [pageIndex];
			}

			if(index == 8){
				pageIndex = Mathf.Clamp (pageIndex, 0, spreaderPlateStr.Length - 1);
				str.text = spreaderPlateStr [pageIndex];
			}else if(index == 16){
				pageIndex = Mathf.Clamp (pageIndex, 0, manifestorPlateStr.Length - 1);
				str.text = manifestorPlateStr [pageIndex];
			}else if(index == 23){
				pageIndex = Mathf.Clamp (pageIndex, 0, bombPlateStr.Length - 1);
				str.text = bombPlateStr [pageIndex];
			}else if(index == 29){
				pageIndex = Mathf.Clamp (pageIndex, 0, crossbowPlateStr.Length - 1);
				str.text = crossbowPlateStr [pageIndex];
			}
		}
	}
}
