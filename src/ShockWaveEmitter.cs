using UnityEngine;

/// <summary>
/// Class <c>ShockWaveEmitter</c> is a spawner who activates spike emitters
/// and cloud emitters.
/// </summary>
public class ShockWaveEmitter : MonoBehaviour
{
    /// <variable> spikeEmitter> The Spike Emitter prefab </summary>
    public GameObject spikeEmitter;

    /// <variable> minAngle </variable> The angle of the left most emitter
    public float minAngle;


    /// <variable> maxAngle </variable> The angle of the right most emitter
    public float maxAngle;


    /// <variable> spawnCount </variable> The amount of Spike Emitters spawned
    public int spawnCount;

    /// <variable> speed </variable> The speed of the spikes
    public float speed;

    /// <variable> distance </variable> The maximum distance a spike travels
    public float distance;

    /// <variable> spawnTime </variable> The amount of time between spike creation
    public float spawnTime;

    /// <variable> minSpikeRange </variable> The minimum distance before spike creation begins
    public float minSpikeRange;


    /// <variable> maxSpikeRange </variable> The maximum distance before spike creation ends
    public float maxSpikeRange;



    /// <variable> cloudPref </variable> The cloud emitter prefab<summary>
    public GameObject cloudPref;


    /// <variable> cloudCount </variable> The amount of Cloud Emitters spawned
    public int cloudCount;

    /// <variable> cloudSpeed </variable> The speed of the Cloud Emitter
    public float cloudSpeed;

    /// <variable> cloudDistance </variable> The maximum distance a cloud travels
    public float cloudDistance;

    /// <variable> killBlocks </variable> Whether the emitters are removed when they hit blocks
    public bool killBlocks;

    /// <variable> floor </variable> The floor for which the spike is created
    public int floor;

    // Start is called before the first frame update
    void Start()
    {
        float angle = minAngle;
        // Emitters sit at minAngle up to maxAngle. For example, 0 to 180 with 5 emitters gives 0,
        // 45, 90, 135 and 180 degrees. A count of 1 gives one emitter at minAngle.
        float increment = (maxAngle - minAngle) / (spawnCount - 1);
        for (int i = 0; i < spawnCount; i++)
        {
            // Degrees are converted to radians for a unit direction vector.
            float theta = (angle) * Mathf.PI / 180;
            SpikeEmitter em = GameObject.Instantiate(spikeEmitter).GetComponent<SpikeEmitter>();
            em.transform.position = transform.position;
            // Init must run before the emitter's first Update, which has not happened yet at this
            // point.
            em.Init(new Vector2(Mathf.Cos(theta), Mathf.Sin(theta)), speed, spawnTime, distance, minSpikeRange, maxSpikeRange, killBlocks, floor);
            angle += increment;
        }
        angle = minAngle;
        // Clouds use the same spacing rule with cloudCount.
        increment = (maxAngle - minAngle) / (cloudCount - 1);
        for (int i = 0; i < cloudCount; i++)
        {
            float theta = (angle) * Mathf.PI / 180;
            Cloud em = GameObject.Instantiate(cloudPref).GetComponent<Cloud>();
            em.transform.position = transform.position;
            em.Init(new Vector2(Mathf.Cos(theta), Mathf.Sin(theta)), cloudSpeed, cloudDistance, killBlocks, floor); ;
            angle += increment;
        }
        // This is a one-shot spawner: everything is created in Start and the object then removes
        // itself.
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
