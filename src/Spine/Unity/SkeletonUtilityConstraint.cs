/*
 * Base for constraints on a SkeletonUtilityBone object; while enabled, each one is registered with
 * the nearest SkeletonUtility on this object or its parents, and subclasses supply DoUpdate.
 */
using UnityEngine;

namespace Spine.Unity {
	[RequireComponent(typeof(SkeletonUtilityBone))]
	[ExecuteInEditMode]
	public abstract class SkeletonUtilityConstraint : MonoBehaviour {
		protected SkeletonUtilityBone utilBone;
		protected SkeletonUtility skeletonUtility;

		public abstract void DoUpdate ();

		protected virtual void OnEnable () {
			utilBone = GetComponent<SkeletonUtilityBone>();
			skeletonUtility = transform.GetComponentInParent<SkeletonUtility>();
			skeletonUtility.RegisterConstraint(this);
		}
		
		protected virtual void OnDisable () {
			// Uses the SkeletonUtility found in OnEnable, so the hierarchy must not change while
			// the component is enabled.
			skeletonUtility.UnregisterConstraint(this);
		}
	}
}
