/*
 * Draws a particle line from start to end, with one point about every 0.03 units, snapped by
 * Game.SnapTransformToPixels. Every flashTime seconds the texture sheet row toggles between 0 and
 * 1 and the line is rebuilt.
 */
using UnityEngine;

/// <summary>
/// Test behaviour that draws a flashing pixel line with particles
/// </summary>
public class Test1 : MonoBehaviour
{
    private ParticleSystem particleSystem;
    private ParticleSystem.TextureSheetAnimationModule ani;
    private ParticleSystem.Particle[] pixels;
    private Vector3[] vectors;
    private float timer;
    private int index;
    private float flashTime = 0.5f;

    private Vector3 start = new Vector3(0.0f, 0.0f, -20.0f);
    private Vector3 end = new Vector3(1.0f, 1.5f, -20.0f);
    void Start()
    {
        particleSystem = GetComponent<ParticleSystem>();
        // The module is a handle onto the particle system, so assigning rowIndex later changes the
        // live system.
        ani = particleSystem.textureSheetAnimation;
        GenerateMainLine();
    }

    // Update is called once per frame
    void Update()
    {
        // timer starts at 0, so the first Update flips to row 1 at once.
        if (timer <= 0)
        {
            timer = flashTime;
            if (index == 0)
            {
                index = 1;
            }
            else
            {
                index = 0;
            }
            ani.rowIndex = index;
            GenerateMainLine();
        }
        else
        {
            timer -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Replaces every particle in the system with one 0.04-sized particle per position.
    /// </summary>
    public void SetPoints(Vector3[] positions)
    {
        pixels = new ParticleSystem.Particle[positions.Length];
        for (int i = 0; i < positions.Length; i++)
        {
            pixels[i].position = positions[i];
            pixels[i].startSize = 0.04f;
            pixels[i].startLifetime = 1.0f;
            pixels[i].lifetime = 1.0f;
        }
        particleSystem.SetParticles(pixels, positions.Length);
    }

    private void GenerateMainLine()
    {
        // The point count follows the longer axis. For example, (0,0) to (1,1.5) gives 33 and 50
        // steps, so 50 points spaced (0.02,0.03) apart.
        Vector2 dif = new Vector2(Mathf.Abs(start.x - end.x), Mathf.Abs(start.y - end.y));
        int amount_x = (int)(dif.x / 0.03f);
        int amount_y = (int)(dif.y / 0.03f);
        int amount = Mathf.Max(amount_x, amount_y);
        Debug.Log(amount);
        float curr_x = 0;
        float curr_y = 0;

        // With coincident ends, amount is 0 and an empty particle set is applied.
        Vector3[] pts = new Vector3[amount];
        for (int i = 0; i < amount; i++)
        {
            pts[i] = new Vector3(start.x + curr_x, start.y + curr_y, start.z);
            curr_x += dif.x / amount;
            curr_y += dif.y / amount;
            pts[i] = Game.SnapTransformToPixels(pts[i]);
        }
        SetPoints(pts);
    }
}
