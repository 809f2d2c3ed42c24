/*
 * Base type for enemy behaviours: Init receives the controller, and Run advances the behaviour.
 */
using UnityEngine;

public abstract class EnemyBehavior : MonoBehaviour
{
    public abstract void Init(EnemyControl E);
    public abstract void Run();

}
