/*
 * Swaps a tile's sprite each frame from the room manager's shared frameTime rather than a timer of
 * its own. Init must run before Start, which shows the first sprite.
 */
using UnityEngine;

public class AnimatedTileObject : MonoBehaviour {
    private Sprite[] spriteList;
    private int frameRate;
    private int frames;
    private SpriteRenderer sr;

    public void Init(Sprite[] SpriteList, int FrameRate, int Frames) {
        spriteList = SpriteList;
        frameRate = FrameRate;
        frames = Frames;
    }

    // Use this for initialization
    void Start () {
        sr = GetComponent<SpriteRenderer>();
        sr.sprite = spriteList[0];
    }

    // Update is called once per frame
    void Update () {
        // With frameRate 8 each frame lasts 0.125 s, so frameTime 0.4 gives index 3, which is then
        // wrapped by frames.
        int index = (int)Mathf.Floor(Game.roomManager.frameTime / (1f / frameRate));
        index = index % frames;
        sr.sprite = spriteList[index];
    }
}
