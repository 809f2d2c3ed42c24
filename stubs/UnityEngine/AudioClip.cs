// Stand-in for the Unity engine: a blank (silent) audio clip with a name and a length.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Samples a second of every blank clip.
        internal const int frequency = 44100;

        private float clipLength;

        private AudioClip()
        {
        }

        public float length
        {
            get { return clipLength; }
        }

        // For asset builders: a silent clip of the given length in seconds.
        public static AudioClip Create(string name, float length)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.clipLength = length;
            return c;
        }
    }
}
