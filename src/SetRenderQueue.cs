using UnityEngine;

/// <summary>
/// Simple component which lets you override the material render queue using the Unity inspector.
/// </summary>
[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
    [SerializeField]
    protected int[] m_queues = new int[]{3000};

    /// <summary>
    /// Pairs materials with queue values by position, and extras on either side are ignored.
    /// Reading materials gives this renderer its own instances.
    /// </summary>
    protected void Awake()
    {
        var materials = GetComponent<SpriteRenderer>().materials;
        for(var i = 0; i < materials.Length && i < m_queues.Length; ++i)
            materials[i].renderQueue = m_queues[i];
    }

    /// <summary>
    /// Writes the same value into every paired queue entry as well as the material, so a later
    /// Awake would reapply it.
    /// </summary>
    public void SetQueueValue(int value)
    {
        var materials = GetComponent<SpriteRenderer>().materials;
        for (var i = 0; i < materials.Length && i < m_queues.Length; ++i)
        {
            m_queues[i] = value;
            materials[i].renderQueue = value;
        }
    }
}
