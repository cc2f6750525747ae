// Stand-in for the Spine Unity runtime (renderer): skeleton components that keep their animation state and bones, with no drawing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SpineAnimation : SpineAttributeBase
    {
        public SpineAnimation(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false)
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
            this.includeNone = includeNone;
            this.fallbackToTextField = fallbackToTextField;
        }
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        private Spine.AnimationState _state;

        public Spine.AnimationState state
        {
            get { return _state ?? (_state = new Spine.AnimationState()); }
        }

        private void Update()
        {
            if (_state != null) _state.Update();
        }
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        private Spine.AnimationState _state;

        public Spine.AnimationState AnimationState
        {
            get { return _state ?? (_state = new Spine.AnimationState()); }
        }

        private void Update()
        {
            if (_state != null) _state.Update();
        }
    }

    public class SkeletonAnimator : MonoBehaviour
    {
    }

    public class SkeletonUtility : MonoBehaviour
    {
        private readonly List<SkeletonUtilityConstraint> constraints = new List<SkeletonUtilityConstraint>();

        public void RegisterConstraint(SkeletonUtilityConstraint constraint)
        {
            constraints.Add(constraint);
        }

        public void UnregisterConstraint(SkeletonUtilityConstraint constraint)
        {
            constraints.Remove(constraint);
        }

        private void LateUpdate()
        {
            foreach (SkeletonUtilityConstraint c in constraints.ToArray())
                if (c && c.enabled) c.DoUpdate();
        }
    }

    // Follow would move the transform with its skeleton bone; with no skeleton data the transform keeps the position set on it in either mode.
    public class SkeletonUtilityBone : MonoBehaviour
    {
        public enum Mode { Follow, Override }

        public Mode mode;
        public bool rotation = true;
    }
}
