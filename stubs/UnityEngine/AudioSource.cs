// Stand-in for the Unity engine: plays a clip for its length in unscaled time (nothing is heard).
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private float volumeValue = 1f;
        private float position;
        private bool playing;
        private bool paused;
        private bool seeked;
        private AudioClip clipValue;

        // A new clip stops the source.
        public AudioClip clip
        {
            get { return clipValue; }
            set
            {
                if (value != clipValue)
                {
                    Stop();
                }
                clipValue = value;
            }
        }

        public bool loop { get; set; }

        public float volume
        {
            get { return volumeValue; }
            set { volumeValue = Mathf.Clamp(value, 0f, 1f); }
        }

        public bool isPlaying
        {
            get { return playing && !paused; }
        }

        // Playback position in seconds; setting it seeks.
        public float time
        {
            get { return position; }
            set
            {
                position = clip == null ? 0f : Mathf.Clamp(value, 0f, clip.length);
                seeked = true;
            }
        }

        // Playback position in samples of the clip (time * frequency).
        public int timeSamples
        {
            // Samples are counted at a fixed 44100 per second for every clip, whereas Unity uses
            // each clip's own frequency.
            get { return clip == null ? 0 : (int)Math.Round(position * AudioClip.frequency); }
            set { time = clip == null ? 0f : (float)value / AudioClip.frequency; }
        }

        // Starts playing from the start, or from the position last set through time/timeSamples.
        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            if (!seeked)
            {
                position = 0f;
            }
            seeked = false;
            playing = true;
            paused = false;
            Host.LogSound(clip);
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            position = 0f;
        }

        public void Pause()
        {
            if (playing)
            {
                paused = true;
            }
        }

        public void UnPause()
        {
            paused = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>
        /// This stub only logs the clip, ignores volumeScale and leaves the source's position and
        /// playing state unchanged, whereas Unity plays the clip over whatever the source is
        /// already playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                return;
            }
            Host.LogSound(clip);
        }

        // Advances a playing clip by the unscaled frame time.
        internal void Advance(float dt)
        {
            if (!playing || paused || clip == null)
            {
                return;
            }
            position += dt;
            if (position >= clip.length)
            {
                if (loop && clip.length > 0f)
                {
                    position %= clip.length;
                }
                else
                {
                    playing = false;
                    position = 0f;
                }
            }
        }

        internal override void CopyEngineState(Component source, Cloner cloner)
        {
            base.CopyEngineState(source, cloner);
            AudioSource s = (AudioSource)source;
            clipValue = s.clipValue;
            loop = s.loop;
            volumeValue = s.volumeValue;
        }
    }
}
