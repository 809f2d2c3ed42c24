// Stand-in for the Unity engine: a particle system that stores the particles it is given.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private Particle[] particles = new Particle[0];
        private int sheetRowIndex;

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Color color { get; set; }
            public float size { get; set; }
            public float startSize { get; set; }
            public float lifetime { get; set; }
            public float remainingLifetime { get; set; }
            public float startLifetime { get; set; }
        }

        // A view on the system's texture sheet settings: setting a value changes the system.
        public struct TextureSheetAnimationModule
        {
            private readonly ParticleSystem system;

            internal TextureSheetAnimationModule(ParticleSystem system)
            {
                this.system = system;
            }

            public int rowIndex
            {
                get { return system.sheetRowIndex; }
                set { system.sheetRowIndex = value; }
            }
        }

        public TextureSheetAnimationModule textureSheetAnimation
        {
            get { return new TextureSheetAnimationModule(this); }
        }

        public int particleCount
        {
            get { return particles.Length; }
        }

        // Replaces the live particles with the first size entries of the array.
        public void SetParticles(Particle[] source, int size)
        {
            int n = Math.Max(0, Math.Min(size, source == null ? 0 : source.Length));
            particles = new Particle[n];
            if (n > 0)
            {
                Array.Copy(source, particles, n);
            }
        }

        // Copies the live particles into the array; returns how many were copied.
        public int GetParticles(Particle[] target)
        {
            int n = Math.Min(target.Length, particles.Length);
            Array.Copy(particles, target, n);
            return n;
        }

        internal override void CopyEngineState(Component source, Cloner cloner)
        {
            ParticleSystem p = (ParticleSystem)source;
            sheetRowIndex = p.sheetRowIndex;
        }
    }
}
