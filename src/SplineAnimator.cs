/*
 * Moves this object along a spline by adding scaled time to a parameter, wrapping it into 0..1 by
 * the chosen WrapMode, and can turn a separate transform to face the motion. Init resets the state
 * and picks the owner type: enemy, or battle-break object. CompletePath runs its cleanup once
 * through the GameController: it removes the enemy, or returns the battle-break object to the
 * pool.
 */
using UnityEngine;

public class SplineAnimator : UbhMonoBehaviour
{
	public Spline spline;
    public Transform rotatiomEnemy;
	public float speed;
	protected WrapMode wrapMode;
	[SerializeField] protected float passedTime;
    protected Vector3 target;
	protected EnemyController enemy;

	protected bool isComplete;
	
	protected SkyForce.TypeBattleBreak typeBreak = SkyForce.TypeBattleBreak.None;
	protected bool isPoolBattleBreak;

	protected float rotationZ;

	public virtual void Init(WrapMode type, Transform rotation,bool isEnemy = true, SkyForce.TypeBattleBreak _typeBreak = SkyForce.TypeBattleBreak.None)
	{
		this.passedTime = 0;
		this.wrapMode = type;
		this.isComplete = false;

		if(isEnemy)
		{
			this.enemy = GetComponent<EnemyController>();
		}
		else
		{
			//battleBreak
			this.typeBreak = _typeBreak;
			this.isPoolBattleBreak = false;
		}

        this.rotatiomEnemy = rotation;
    }

	public virtual void UpdateSpline()
	{
		if(isComplete) return;

		passedTime += Time.deltaTime * speed;
        target = spline.GetPositionOnSpline(WrapValue(passedTime, 0f, 1f, wrapMode), this);
		
		// A zero vector means no position, so the object stays where it is for that frame.
		if(target != Vector3.zero)
		{
            if (this.rotatiomEnemy != null)
            {
                // Angle from the current position to the new target plus 90 degrees, worked out
                // before the move below. For example, moving straight down (dx 0, dy -1) gives -90
                // + 90 = 0.
                rotationZ = Mathf.Atan2(target.y - transform.position.y, target.x - transform.position.x) * Mathf.Rad2Deg + 90;
                this.rotatiomEnemy.rotation = Quaternion.Euler(0, 0, rotationZ);
            }

            transform.position = target;
		}
	}

	public virtual void CompletePath()
	{
		if(isComplete) return;

		isComplete = true;

		if(this.enemy != null)
		{
			Singleton<GameController>.Instance.RemoveEnemy(this.enemy, true);
		}

		if(this.typeBreak != SkyForce.TypeBattleBreak.None)
		{
			// Stops a second return of the same object to the pool. The flag is cleared only in
			// Init for non-enemy owners.
			if(!isPoolBattleBreak)
			{
				isPoolBattleBreak = true;
				Singleton<GameController>.Instance.poolController.DestroyBattleBreak(this.typeBreak, GetComponent<BattleBreakeMove>());
				Singleton<GameController>.Instance.RemoveBattleBreakMove(GetComponent<BattleBreakeMove>());
			}
		}
	}

	/// <summary>
	/// With v = 1.25 on 0..1, Loop gives 0.25, PingPong gives 0.75 and Once gives 1. Any other mode
	/// returns v unchanged.
	/// </summary>
	protected float WrapValue(float v, float start, float end, WrapMode wMode)
    {
        // Repeat
        if (wMode == WrapMode.Loop || wMode == WrapMode.Default)
            return Mathf.Repeat (v, end - start) + start;
        // PingPong
        if (wMode == WrapMode.PingPong)
            return Mathf.PingPong (v, end - start) + start;
        // Clamp - Once
        if (wMode == WrapMode.Once || wMode == WrapMode.ClampForever)
            return Mathf.Clamp (v, start, end);

        return v;
    }
}
