// Stand-in for UnityEngine.AnimationCurve (engine): the serialized field type only; nothing here evaluates a curve.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
    }
}
