/*
 * Wraps a Spine SkeletonAnimation with named clips on separate tracks. Start, prepare-shoot and
 * shoot share track 0, while trail and light loop on tracks 2 and 3 when their names are set. When
 * the one-shot prepare-shoot clip completes, OnCompleted switches track 0 to the looping shoot
 * clip.
 */
using System;
using UnityEngine;
using Spine.Unity;
using Spine;

public class AnimationShipLobby : MonoBehaviour
{
	[SpineAnimation("", "", true, false)]
	public string ANI_START;
	[SpineAnimation("", "", true, false)]

	public string ANI_PREPARE_SHOOT;
	[SpineAnimation("", "", true, false)]

	public string ANI_SHOOT;
	[SpineAnimation("", "", true, false)]

	public string ANI_TRAIL;
	[SpineAnimation("", "", true, false)]

	public string ANI_LIGHT;

	public SkeletonAnimation skeletonAnimation;

	public BaseBulletController baseBulletController;

	public void Start()
	{
		// Subscribes before the prepare clip can run, so its completion triggers the shoot loop.
		skeletonAnimation.state.Complete += OnCompleted;
		if (!string.IsNullOrEmpty(ANI_TRAIL))
			skeletonAnimation.state.SetAnimation(2, ANI_TRAIL, true);
		if (!string.IsNullOrEmpty(ANI_LIGHT))
			skeletonAnimation.state.SetAnimation(3, ANI_LIGHT, true);
	}
	public void InitAnim()
    {

    }

	public void UpdateAnim()
	{
		SetAnimation(ANI_SHOOT, true);
		// Any exception while re-subscribing or setting the extra tracks is logged instead of
		// thrown.
		try
		{
			skeletonAnimation.state.Complete += OnCompleted;
			if (!string.IsNullOrEmpty(ANI_TRAIL))
				skeletonAnimation.state.SetAnimation(2, ANI_TRAIL, true);
			if (!string.IsNullOrEmpty(ANI_LIGHT))
				skeletonAnimation.state.SetAnimation(3, ANI_LIGHT, true);
		}
		catch (Exception e)
		{
			Debug.LogError(e.ToString());
		}
	}

	void OnCompleted(TrackEntry entry)
	{
		// Matches by clip name, so only the prepare clip's completion leads into shooting.
		if (entry.animation.name.Equals(ANI_PREPARE_SHOOT))
		{
			SetAnimation(ANI_SHOOT, true);
		}
	}

	private void SetAnimation(string name, bool loop)
	{
		// All the single-clip helpers below replace whatever plays on track 0.
		skeletonAnimation.state.SetAnimation(0, name, loop);
	}

	public void SetAnimShoot()
	{
		SetAnimation(ANI_SHOOT, true);
	}

	public void SetAnimationPrapareShoot()
	{
		SetAnimation(ANI_PREPARE_SHOOT, false);
	}

	public void SetAnimStart()
	{
		SetAnimation(ANI_START, false);
	}
}
