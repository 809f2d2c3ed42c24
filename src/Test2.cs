/*
 * Shows a cloud of particles. SetPoints builds one white particle of size 0.1 per position and
 * marks the set as changed. The next Update pushes it to the particle system once. Start seeds 100
 * points at (0,0,-20).
 */
using UnityEngine;

/// <summary>
/// Test behaviour that shows a set of particle points
/// </summary>
public class Test2 : MonoBehaviour
{
    private ParticleSystem particleSystem;
    private ParticleSystem.Particle[] cloud;
    private bool bPointsUpdated = false;
    private Vector3[] vectors;
    void Start()
    {
        particleSystem = GetComponent<ParticleSystem>();
        vectors = new Vector3[100];
        for (int i = 0; i < 100; i++)
        {
            vectors[i] = new Vector3(0, 0, -20);
        }
        SetPoints(vectors);
    }

    // Update is called once per frame
    void Update()
    {
        // Applying in Update lets SetPoints be called at any time, and each new set is pushed only
        // once.
        if (bPointsUpdated)
        {
            particleSystem.SetParticles(cloud, cloud.Length);
            bPointsUpdated = false;
        }
    }

    public void SetPoints(Vector3[] positions)
    {
        cloud = new ParticleSystem.Particle[positions.Length];
        for (int i = 0; i < positions.Length; i++)
        {
            cloud[i].position = positions[i];
            cloud[i].color = Color.white;
            cloud[i].size = 0.1f;
        }
        bPointsUpdated = true;
    }
}
