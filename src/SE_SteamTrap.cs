using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A steam vent. After startDelay it jets for duration, rests for restTime, and repeats, optionally
/// only while its switch is on. While jetting it emits particleEmit puffs a second that fly
/// particleSpeed units a second in dir and live particleLife seconds. The child's DamagePlayer
/// collider covers the steam from the nearest live puff to the farthest.
/// </summary>
public class SE_SteamTrap : MonoBehaviour
{
    public int floor;
    public Direction dir;
    public bool useSwitch;
    public SwitchType switchType;
    public int index;
    public float particleSpeed;
    public float particleLife;
    public float particleEmit;
    public float startDelay;
    public float duration;
    public float restTime;

    public float width = 0.12f;

    ParticleSystem steam;
    BoxCollider2D box;
    Vector2 direction;
    List<float> puffs = new List<float>();
    float cTime;
    float emitTime;
    bool jetting;

    void Start()
    {
        Vector3 newPos = transform.position;
        newPos.z = Game.GetGobalDepth(newPos, floor);
        transform.position = newPos;

        if (dir == Direction.Down)
        {
            direction = new Vector2(0, -1);
        }
        else if (dir == Direction.Up)
        {
            direction = new Vector2(0, 1);
        }
        else if (dir == Direction.Left)
        {
            direction = new Vector2(-1, 0);
        }
        else
        {
            direction = new Vector2(1, 0);
        }

        steam = GetComponent<ParticleSystem>();
        box = transform.GetChild(0).GetComponent<BoxCollider2D>();
        box.enabled = false;
        cTime = startDelay;
    }

    void Update()
    {
        // Switched off, the vent waits startDelay again; puffs already out fly on.
        if (useSwitch && !Game.CheckSwitch(switchType, index))
        {
            jetting = false;
            cTime = startDelay;
        }
        else
        {
            cTime -= Time.deltaTime;
            if (cTime <= 0)
            {
                jetting = !jetting;
                cTime += jetting ? duration : restTime;
            }
        }

        // Puffs are kept by age.
        for (int i = puffs.Count - 1; i >= 0; i--)
        {
            puffs[i] += Time.deltaTime;
            if (puffs[i] >= particleLife)
            {
                puffs.RemoveAt(i);
            }
        }
        if (jetting && particleEmit > 0)
        {
            emitTime += Time.deltaTime;
            while (emitTime >= 1f / particleEmit)
            {
                emitTime -= 1f / particleEmit;
                puffs.Add(0f);
            }
        }

        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[puffs.Count];
        float near = particleLife * particleSpeed;
        float reach = 0;
        for (int i = 0; i < puffs.Count; i++)
        {
            float distance = puffs[i] * particleSpeed;
            near = Mathf.Min(near, distance);
            reach = Mathf.Max(reach, distance);
            particles[i].position = transform.position + (Vector3)(direction * distance);
            particles[i].startLifetime = particleLife;
            particles[i].remainingLifetime = particleLife - puffs[i];
        }
        steam.SetParticles(particles, particles.Length);

        box.enabled = puffs.Count > 0;
        box.offset = direction * (near + reach) / 2;
        box.size = new Vector2(Mathf.Abs(direction.x) * (reach - near) + width, Mathf.Abs(direction.y) * (reach - near) + width);
    }
}
