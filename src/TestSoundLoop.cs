/*
 * Loops a section of the AudioSource's playback. When playback passes the end point, it jumps back
 * to the loop start plus the overshoot. The check is done in samples or in seconds depending on
 * useSample.
 */
using UnityEngine;

public class TestSoundLoop : MonoBehaviour
{
    //sample output of 1 sec = 44100
    //220501 to 816160 is loop
    public AudioClip clip;
    private AudioSource audio;
    public float offset = 5.0f;
    public float endTime = 18.507f;

    public bool useSample = true;
    /// <summary>
    /// At 44100 samples per second, these equal about 5.0 s and 18.507 s, matching offset and
    /// endTime.
    /// </summary>
    public int offsetSample = 220501;
    public int endTimeSample = 816160;
    void Start()
    {
        audio = GetComponent<AudioSource>();
        audio.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (useSample)
        {
            if (audio.timeSamples >= endTimeSample)
            {
                // Carrying the overshoot keeps the loop seamless. For example, reaching 816500
                // jumps to 220841.
                int time_diff = audio.timeSamples - endTimeSample;
                audio.timeSamples = offsetSample + time_diff;
                audio.Play();
            }
        }
        else
        {
            if (audio.time >= endTime)
            {
                float time_diff = audio.time - endTime;
                audio.time = offset + time_diff;
                audio.Play();
            }
        }
        Debug.Log(audio.time + "::" + audio.timeSamples);
    }
}
