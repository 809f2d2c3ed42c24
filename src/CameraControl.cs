using UnityEngine;

/// <summary>
/// Holds Camera.main (its child) over the current room. Locked, it follows the player inside the
/// room's bounds; unlocked, only RoomTransit moves it. A screen is 18 by 14 tiles.
/// </summary>
public class CameraControl : MonoBehaviour
{
    public bool snap = true;

    private bool locked;
    private float shakeTime;
    private float shakeMagnitude;
    private float shakeSpeed;
    private float shakeClock;

    [HideInInspector]
    public float fade;
    public float fadeSpeed = 2f;
    // A black screen over the camera; its alpha follows fade.
    [HideInInspector]
    public SpriteRenderer fadeOverlay;

    public static float ScreenWidth
    {
        get { return 18 * Game.tileWidth; }
    }
    public static float ScreenHeight
    {
        get { return 14 * Game.tileWidth; }
    }

    private void Awake()
    {
        fadeOverlay = new GameObject("_Fade").AddComponent<SpriteRenderer>();
        fadeOverlay.sprite = Sprite.Create(new Texture2D(288, 224), new Rect(0, 0, 288, 224), new Vector2(0.5f, 0.5f));
        fadeOverlay.color = Color.clear;
        fadeOverlay.transform.parent = Camera.main.transform;
        fadeOverlay.transform.localPosition = new Vector3(0, 0, 1);
    }

    public void LockCamera()
    {
        locked = true;
    }

    public void UnlockCamera()
    {
        locked = false;
    }

    public void TeleportCamera(Vector3 pos)
    {
        transform.position = RoomClamp(pos);
    }

    public void MoveCamera(Vector3 target)
    {
        transform.position = new Vector3(target.x, target.y, transform.position.z);
    }

    /// <summary>
    /// Shakes for time seconds, up to magnitude either way, speed shakes a second.
    /// </summary>
    public void StartShake(float time, float magnitude, float speed)
    {
        shakeTime = time;
        shakeMagnitude = magnitude;
        shakeSpeed = speed;
        shakeClock = 0;
    }

    public void FadeIn()
    {
        fade = 1;
    }

    /// <summary>
    /// The camera's centre for a point: the point itself, kept half a screen inside the room.
    /// </summary>
    private Vector3 RoomClamp(Vector3 pos)
    {
        RoomManager rm = Game.roomManager;
        float x = pos.x;
        float y = pos.y;
        if (rm != null && rm.currentRoom != null && rm.currentRoom.roomObjects != null)
        {
            x = Mathf.Clamp(x, rm.LeftBounds + ScreenWidth / 2, Mathf.Max(rm.LeftBounds + ScreenWidth / 2, rm.RightBounds - ScreenWidth / 2));
            y = Mathf.Clamp(y, Mathf.Min(rm.UpperBounds - ScreenHeight / 2, rm.LowerBounds + ScreenHeight / 2), rm.UpperBounds - ScreenHeight / 2);
        }
        return new Vector3(x, y, transform.position.z);
    }

    private void LateUpdate()
    {
        if (locked && Game.player != null)
        {
            transform.position = RoomClamp(Game.player.transform.position);
        }
        if (snap)
        {
            transform.position = Game.SnapTransformToPixels(transform.position);
        }

        Vector3 shake = Vector3.zero;
        if (shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            shakeClock += Time.deltaTime;
            shake = new Vector3(Mathf.Sin(shakeClock * shakeSpeed * 2 * Mathf.PI) * shakeMagnitude, 0, 0);
        }
        if (Camera.main != null)
        {
            Camera.main.transform.position = transform.position + shake;
        }

        fadeOverlay.color = new Color(0, 0, 0, fade);
        if (fade > 0)
        {
            fade = Mathf.Clamp(fade - Time.unscaledDeltaTime * fadeSpeed, 0, 1);
        }
    }
}
