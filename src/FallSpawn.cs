using UnityEngine;

/// <summary>
/// Class <c>FallSpawn </c> Causes an enemy to spawn from the sky
/// </summary>
public class FallSpawn : MonoBehaviour
{
    /// <variable> moveSpeed </variable> The speed that the projectile falls<summary>
    public float moveSpeed;

    /// <variable> enemyToSpawn </variable> The enemy that is to be spawned<summary>
    public GameObject enemyToSpawn;

    /// <variable> drop </variable> The child object representing the falling projectile<summary>
    private GameObject drop;
    
    /// <variable> fallSound </variable> The audio clip for when the enemy falls<summary>
    public AudioClip fallSound;
    
    /// <variable> delay </variable> The amount of delay from creation to falling<summary>
    public float delay;
    
    /// <variable> start </variable> Whether the falling action has started yet<summary>
    private bool start;
    
    /// <variable> floor </variable> The floor level the fall occurs<summary>
    public int floor;

    // Start is called before the first frame update
    void Start()
    {
        // The first child is the falling drop, hidden until the delay runs out.
        drop = transform.GetChild(0).gameObject;
        drop.GetComponent<SpriteRenderer>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }else if(!start)
        {
            drop.GetComponent<SpriteRenderer>().enabled = true;
            start = true;
            Game.sound.PlaySound(fallSound);
        }
        // The drop falls from wherever it was placed until it passes below this object's y.
        float y = drop.transform.position.y;
        y -= moveSpeed * Time.deltaTime;
        if(y < transform.position.y)
        {
            // The enemy appears at this object's position, not at the drop's.
            GameObject spawn = GameObject.Instantiate(enemyToSpawn);
            spawn.transform.position = transform.position;
            EnemyControl spawnControl = spawn.GetComponent<EnemyControl>();
            // The enemy is marked as a trap spawn on this floor, listed in bossSpawnList and
            // tagged "Clear".
            spawnControl.trapSpawn = true;
            spawnControl.floor = floor;
            Game.bossSpawnList.Add(spawn);
            spawn.tag = "Clear";
            // Destroy takes effect after this frame, so the drop position below is still written
            // once.
            Object.Destroy(gameObject);
        }
        drop.transform.position = new Vector3(drop.transform.position.x, y, -11);

    }
}
