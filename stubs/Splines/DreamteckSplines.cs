// Replacement for the Dreamteck.Splines names used by EnemyMoveFollowPath: the same animator as the project's SplineAnimator.
namespace Dreamteck.Splines
{
    public class SplineAnimator : global::SplineAnimator
    {
    }
}
