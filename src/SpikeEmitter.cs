using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Class <c>SpikeEmitter</c> contains the behavior for an emitter
/// of spikes.
/// </summary>
public class SpikeEmitter : MonoBehaviour
{
    /// <variable> collisionMask </variable> The set of collidable surfaces
    public LayerMask collisionMask;

    /// <variable> spikePref> The Spike prefab </summary>
    public GameObject spikePref;

    /// <variable> dir </variable> The direction the spikes travel
    private Vector2 dir;

    /// <variable> speed </variable> The speed of the spikes
    private float speed;

    /// <variable> spawnRate </variable> The time between spawned spikes
    private float spawnRate;

    /// <variable> maxDistance </variable> The maximum distance spikes travel
    private float maxDistance;

    /// <variable> minSpikeRange </variable> The minimum distance before spikes spawn
    private float minSpikeRange;

    /// <variable> maxSpikeRange </variable> The maximum distance before spikes stop spawning
    private float maxSpikeRange;

    /// <variable> time </variable> The remaining time between spikes
    private float time;

    /// <variable> distance </variable> The travel distance of the emitter
    private float distance;

    /// <variable> myTransform </variable> The position of the object
    private Vector3 myTransform;

    /// <variable> killBlocks </variable> Whether the emitter is removed when it hits a block
    private bool killBlocks;

    /// <variable> type </variable> Which of the two spike types is spawned next
    private bool type = true;

    /// <variable> floor </variable> The floor the spike emitter was created on
    private int floor;
    

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Call this right after Instantiate, before the first Update. time starts at spawnRate, so no
    /// spike appears before one interval has passed.
    /// </summary>
    public void Init(Vector2 Direction, float Speed, float SpawnRate, float MaxDistance, float MinSpikeRange, float MaxSpikeRange, bool KillBlocks, int Floor)
    {
        floor = Floor;
        dir = Direction;
        speed = Speed;
        spawnRate = SpawnRate;
        maxDistance = MaxDistance;
        minSpikeRange = MinSpikeRange;
        maxSpikeRange = MaxSpikeRange;
        time = spawnRate;
        killBlocks = KillBlocks;
    }

    // Update is called once per frame
    void Update()
    {
        // Spikes only appear while the travelled distance is within [minSpikeRange,
        // maxSpikeRange]. The timer keeps running down outside that band, so the first spike can
        // appear on the frame the band is entered. The timer is not decreased on a spawning frame.
        if (time <= 0 && distance >= minSpikeRange && distance <= maxSpikeRange)
        {
            time = spawnRate;
            GameObject newSpike = GameObject.Instantiate(spikePref);
            // Each spike takes its depth from the emitter's current position and floor.
            newSpike.transform.position = new Vector3(transform.position.x, transform.position.y, Game.GetGobalDepth(transform.position, floor));
            Animator ani = newSpike.GetComponent<Animator>();
            if (type)
            {
                ani.SetInteger("type", 1);
            }
            else
            {
                ani.SetInteger("type", 2);
            }
            // Spike types alternate 1, 2, 1, 2, starting with 1.
            type = !type;
        }
        else
        {
            time -= Time.deltaTime;
        }
        myTransform = transform.position;
        float dx = dir.x * Time.deltaTime * speed;
        float dy = dir.y * Time.deltaTime * speed;
        // Each frame adds the step length. With a unit dir this is speed × deltaTime, for example
        // 2 × 0.02 = 0.04.
        distance += Mathf.Sqrt(dx * dx + dy * dy);
        if (distance >= maxDistance)
        {
            // Destroy takes effect at the end of the frame, so the move below still happens this
            // frame.
            Destroy(gameObject);
        }
        myTransform.x += dx;
        myTransform.y += dy;
        // The block test uses the position from before this frame's step, while myTransform holds
        // the new one.
        if (killBlocks && Game.IsHitBlock(transform.position, collisionMask, 0.1f, 0.1f))
        {
            Destroy(gameObject);
        }
        transform.position = myTransform;
        
    }
}
