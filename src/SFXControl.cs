/*
 * Component whose private PlayPoofSound just forwards to Game.sound.PlayPoofSound.
 */
using UnityEngine;

public class SFXControl : MonoBehaviour
{
    private void PlayPoofSound()
    {
        Game.sound.PlayPoofSound();
    }
}
