using UnityEngine;

/// <summary>
/// A laser kept alive by an emitter or a receptor. Each frame it runs from its position in
/// direction up to the first thing on stopMask: a wall ends it, a switch takes a hitType hit and a
/// receptor is fed the beam. Its own collider, stretched over that length, hurts the player.
/// </summary>
public class BeamControl : MonoBehaviour
{
    public bool redirect;
    public Vector2 direction;
    public BeamType beamType;
    public int floor;

    public LayerMask stopMask;
    public SwitchEvent hitType = SwitchEvent.LargeBeam;
    public float maxLength = 3f;
    public float width = 0.06f;

    BoxCollider2D box;

    void Start()
    {
        box = GetComponent<BoxCollider2D>();
    }

    void Update()
    {
        Vector3 pos = transform.position;
        pos.z = Game.GetGobalDepth(pos, floor);
        transform.position = pos;
        float depth1 = pos.z - 1;
        float depth2 = pos.z + 1;

        float length = maxLength;
        RaycastHit2D[] hits = Physics2D.RaycastAll(pos, direction, maxLength, stopMask, depth1, depth2);
        for (int i = 0; i < hits.Length; i++)
        {
            Receptor receptor = hits[i].collider.GetComponent<Receptor>();
            // A redirected beam starts on the edge of the receptor that sent it and passes over
            // that one.
            if (redirect && receptor != null && hits[i].distance == 0)
            {
                continue;
            }
            length = hits[i].distance;
            if (receptor != null)
            {
                receptor.Hit(direction, beamType);
            }
            SE_Switch sw = hits[i].collider.GetComponent<SE_Switch>();
            if (sw != null)
            {
                sw.HitSwitch(hitType);
            }
            break;
        }

        box.offset = direction * length / 2;
        box.size = new Vector2(Mathf.Abs(direction.x) * length + width, Mathf.Abs(direction.y) * length + width);
    }
}
