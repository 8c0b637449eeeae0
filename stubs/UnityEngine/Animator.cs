// Stand-in for the Unity engine (UnityEngine.Animator): triggers play only their animation events, on scaled time.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private static readonly List<Animator> playing = new List<Animator>();

        // Set in the prefab: "Attack: 0.2 StartEffectAlpha, 0.5 ShotCenterBullet; On: 0.5 SpaceShipOn", each event a
        // time in seconds after the trigger and the method then sent to the object.
        private string clips = "";

        private List<KeyValuePair<float, string>> events;
        private int next;
        private float elapsed;

        // Replaces the events still pending with those of the trigger's clip.
        public void SetTrigger(string name)
        {
            events = new List<KeyValuePair<float, string>>();
            foreach (string clip in clips.Split(';'))
            {
                string[] parts = clip.Split(':');
                if (parts[0].Trim() != name || parts.Length < 2)
                {
                    continue;
                }
                foreach (string item in parts[1].Split(',', StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] pair = item.Trim().Split(' ', 2);
                    events.Add(new KeyValuePair<float, string>(float.Parse(pair[0], CultureInfo.InvariantCulture), pair[1].Trim()));
                }
            }
            events.Sort((a, b) => a.Key.CompareTo(b.Key));
            next = 0;
            elapsed = 0f;
            if (!playing.Contains(this))
            {
                playing.Add(this);
            }
        }

        // Each frame: sends the events whose time has come; an animator that is destroyed, disabled or inactive
        // drops its pending events.
        internal static void TickAll(float scaledDt)
        {
            foreach (Animator animator in playing.ToArray())
            {
                if (animator == null || !animator.enabled || !animator.gameObject.activeInHierarchy)
                {
                    playing.Remove(animator);
                    continue;
                }
                List<KeyValuePair<float, string>> clip = animator.events;
                animator.elapsed += scaledDt;
                while (animator.events == clip && animator.next < clip.Count && clip[animator.next].Key <= animator.elapsed)
                {
                    animator.gameObject.SendMessage(clip[animator.next++].Value);
                }
                if (animator.next >= animator.events.Count)
                {
                    playing.Remove(animator);
                }
            }
        }
    }
}
