/*
 * Stage values for L1 enemies; L1_1IdleAction casts RandomStageL1's result to this type and acts
 * only on the three attack values.
 */
namespace SkyForce
{
		public enum L1_Stage 
		{
			StartMove,
			Idle,
			Attack_Move,
			Attack_Explosion,
			Attack_Shoot,
		}
}
