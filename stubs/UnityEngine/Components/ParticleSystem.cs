// Stand-in for UnityEngine.ParticleSystem (engine): play state and main-module values are kept; no particles.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
        }
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float f) => new MinMaxCurve(f);
        }
        // Like the engine's, the module is a view onto its particle system.
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxGradient startColor { get => ps.mainStartColor; set => ps.mainStartColor = value; }
        }
        MinMaxGradient mainStartColor = Color.white;
        MinMaxCurve mainStartSize = 1f;
        bool playing;
        /// <summary>
        /// This module exposes only startColor, while Unity's MainModule also carries startSize,
        /// duration, loop and many more settings.
        /// </summary>
        public MainModule main => new MainModule(this);
        public Color startColor { get => mainStartColor.color; set => mainStartColor = value; }
        public float startSize { get => mainStartSize.constant; set => mainStartSize = value; }
        public void Play(bool withChildren = true) { playing = true; ForChildren(withChildren, p => p.playing = true); }
        public void Stop(bool withChildren = true) { playing = false; ForChildren(withChildren, p => p.playing = false); }
        void ForChildren(bool withChildren, Action<ParticleSystem> a)
        {
            if (!withChildren) return;
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) a(p);
        }
    }
}
