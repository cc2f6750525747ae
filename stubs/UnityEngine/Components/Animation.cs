// Stand-in for UnityEngine Animator/Animation and their clips (engine): parameters and the played state are kept; nothing animates.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        // Runtime parameter values are not part of a prefab, so clones start from defaults.
        [NonSerialized] readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        [NonSerialized] readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        [NonSerialized] readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        [NonSerialized] readonly HashSet<int> triggers = new HashSet<int>();
        [NonSerialized] readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        // A prefab's animator has a controller; here it starts as one without clips.
        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();
        public float speed { get; set; } = 1f;
        internal string currentState { get; private set; }

        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
            return (int)h;
        }
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => currentState = stateName;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        /// <summary>
        /// Triggers stay set here; in Unity a transition that uses a trigger resets it.
        /// </summary>
        public void SetTrigger(int id) => triggers.Add(id);
        public void SetBool(string name, bool value) => bools[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => bools[id] = value;
        public bool GetBool(string name) => bools.TryGetValue(StringToHash(name), out var v) && v;
        public void SetInteger(string name, int value) => ints[StringToHash(name)] = value;
        public void SetFloat(string name, float value) => floats[StringToHash(name)] = value;
        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;
        // Back to the default values, as after the controller is rebound.
        public void Rebind() { floats.Clear(); ints.Clear(); bools.Clear(); triggers.Clear(); layerWeights.Clear(); currentState = null; }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        public string playing { get; private set; }
        public bool isPlaying => playing != null;
        /// <summary>
        /// With no clip, Play() still returns true and sets playing to an empty name, and isPlaying
        /// never turns false here; Unity returns false when there is no clip or no state of that
        /// name, and isPlaying ends with the clip.
        /// </summary>
        public bool Play() { playing = clip != null ? clip.name : ""; return true; }
        public bool Play(string animation) { playing = animation; return true; }
    }
}
