// Stand-in for the Unity engine: a blank (silent) audio clip with a name and a length.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        private float clipLength;
        private int clipFrequency;

        private AudioClip()
        {
        }

        public float length
        {
            get { return clipLength; }
        }

        public int frequency
        {
            get { return clipFrequency; }
        }

        public int samples
        {
            get { return (int)Math.Round(clipLength * clipFrequency); }
        }

        public int channels
        {
            get { return 1; }
        }

        // For asset builders: a silent clip of the given length in seconds.
        public static AudioClip Create(string name, float length)
        {
            return Create(name, length, 44100);
        }

        public static AudioClip Create(string name, float length, int frequency)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.clipLength = length;
            c.clipFrequency = frequency;
            return c;
        }
    }
}
