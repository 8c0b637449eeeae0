// Stand-in for the Unity engine (UnityEngine.ParticleSystem): no particles, only the play time and its stop action.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopAction
    {
        None = 0,
        Disable = 1,
        Destroy = 2,
    }

    public class ParticleSystem : Component
    {
        // Set in the prefab.
        private float duration = 5f;
        private bool playOnAwake = true;
        private ParticleSystemStopAction stopAction = ParticleSystemStopAction.None;
        private float startSizeX = 1f;
        private float startSizeY = 1f;

        private bool wasActive;
        private float elapsed;

        public ParticleSystem()
        {
            Live<ParticleSystem>.Add(this);
        }

        public bool isPlaying { get; private set; }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public void Play()
        {
            isPlaying = true;
            elapsed = 0f;
        }

        // Stops at the next frame, with the stop action.
        public void Stop()
        {
            elapsed = duration;
        }

        // Each frame: a system whose object became active in the scene plays (playOnAwake); once duration has
        // passed after a play, the stop action deactivates or destroys the object.
        internal static void TickAll(float scaledDt)
        {
            HashSet<ParticleSystem> live = new HashSet<ParticleSystem>(Live<ParticleSystem>.All(), ReferenceEqualityComparer.Instance);
            foreach (ParticleSystem system in Live<ParticleSystem>.Made.ToArray())
            {
                bool active = live.Contains(system);
                if (active && !system.wasActive && system.playOnAwake)
                {
                    system.Play();
                }
                else if (!active)
                {
                    system.isPlaying = false;
                }
                else if (system.isPlaying && (system.elapsed += scaledDt) >= system.duration)
                {
                    system.isPlaying = false;
                    if (system.stopAction == ParticleSystemStopAction.Disable)
                    {
                        system.gameObject.SetActive(false);
                    }
                    else if (system.stopAction == ParticleSystemStopAction.Destroy)
                    {
                        Destroy(system.gameObject);
                    }
                }
                system.wasActive = active;
            }
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public float constant { get; set; }
        }

        // A handle onto its particle system: setting a member writes through.
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve startSizeX
            {
                get { return new MinMaxCurve(system.startSizeX); }
                set { system.startSizeX = value.constant; }
            }

            public MinMaxCurve startSizeY
            {
                get { return new MinMaxCurve(system.startSizeY); }
                set { system.startSizeY = value.constant; }
            }
        }
    }
}
