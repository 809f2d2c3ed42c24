using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The map page: a marker on each grid cell of every visited room, red on the player's room. The
/// room where a chest was opened flashes until the menu closes. The map draws one pixel per tile,
/// so a cell is Room.SizeX by Room.SizeY, with row 0 at the top.
/// </summary>
public class MapControl : MonoBehaviour
{
    public Image markerPref;
    public float flashTime = 0.25f;

    private List<Marker> markers = new List<Marker>();
    private Room flashRoom;
    private float flashTimer;

    /// <summary>
    /// The map has no cursor, so the cursor sounds are not kept.
    /// </summary>
    public void Init(AudioClip cursorMove, AudioClip cursorSet)
    {
    }

    public void RunMenu()
    {
        if (flashRoom == null)
        {
            return;
        }
        // The menu runs at timeScale 0, so the flash counts unscaled time.
        flashTimer -= Time.unscaledDeltaTime;
        if (flashTimer <= 0)
        {
            flashTimer = flashTime;
            for (int i = 0; i < markers.Count; i++)
            {
                if (Game.roomManager.roomArray[markers[i].y, markers[i].x] == flashRoom)
                {
                    markers[i].image.enabled = !markers[i].image.enabled;
                }
            }
        }
    }

    public void OpenChest(Room room)
    {
        flashRoom = room;
        flashTimer = 0;
    }

    public void ResetMapFlash()
    {
        flashRoom = null;
        for (int i = 0; i < markers.Count; i++)
        {
            markers[i].image.enabled = true;
        }
    }

    /// <summary>
    /// Rebuilds the markers from the rooms' visited flags and the current room.
    /// </summary>
    public void UpdateMap()
    {
        for (int i = 0; i < markers.Count; i++)
        {
            Destroy(markers[i].image.gameObject);
        }
        markers.Clear();

        Room[,] rooms = Game.roomManager.roomArray;
        for (int row = 0; row < rooms.GetLength(0); row++)
        {
            for (int col = 0; col < rooms.GetLength(1); col++)
            {
                Room room = rooms[row, col];
                if (room != null && room.visited)
                {
                    Marker marker = new Marker(col, row, room == Game.roomManager.currentRoom);
                    marker.image = Instantiate(markerPref);
                    marker.image.transform.SetParent(transform, false);
                    marker.image.transform.localPosition = new Vector3(col * Room.SizeX, -row * Room.SizeY, 0);
                    if (marker.red)
                    {
                        marker.image.color = Color.red;
                    }
                    markers.Add(marker);
                }
            }
        }
    }
}
