using UnityEngine;

/// <summary>
/// Makes one collider GameObject per collision tile. pos is the tile's top-left corner. The
/// collision value picks the layer (valueLayers[value]: wall, low wall, deep water, pit, cape
/// block); the tile picks the shape.
/// </summary>
public class ColliderObject : MonoBehaviour
{
    public int[] valueLayers;
    public int doorBlockLayer;
    public int enemyBlockLayer;

    // Shapes in tiles as (x, y, width, height) from the tile's top-left corner, y downward: full,
    // top, bottom, left and right halves, the four quarters, then the four quarter-wide edges.
    private static readonly Rect[] shapes = {
        new Rect(0, 0, 1, 1),
        new Rect(0, 0, 1, 0.5f), new Rect(0, 0.5f, 1, 0.5f), new Rect(0, 0, 0.5f, 1), new Rect(0.5f, 0, 0.5f, 1),
        new Rect(0, 0, 0.5f, 0.5f), new Rect(0.5f, 0, 0.5f, 0.5f), new Rect(0, 0.5f, 0.5f, 0.5f), new Rect(0.5f, 0.5f, 0.5f, 0.5f),
        new Rect(0, 0, 1, 0.25f), new Rect(0, 0.75f, 1, 0.25f), new Rect(0, 0, 0.25f, 1), new Rect(0.75f, 0, 0.25f, 1)
    };

    public GameObject CreateCollider(int tile, Vector3 pos, int value)
    {
        return Create("Collider", valueLayers[value], shapes[tile], pos);
    }

    public GameObject CreateBlockDoor(Vector3 pos)
    {
        return Create("Door Block", doorBlockLayer, shapes[0], pos);
    }

    public GameObject CreateBlockEnemy(Vector3 pos)
    {
        return Create("Enemy Block", enemyBlockLayer, shapes[0], pos);
    }

    private GameObject Create(string name, int layer, Rect shape, Vector3 pos)
    {
        GameObject obj = new GameObject(name);
        obj.layer = layer;
        obj.transform.position = pos;
        BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
        box.size = new Vector2(shape.width * Game.tileWidth, shape.height * Game.tileWidth);
        box.offset = new Vector2((shape.x + shape.width / 2) * Game.tileWidth, -(shape.y + shape.height / 2) * Game.tileWidth);
        return obj;
    }
}
