// Replacement for DOTween (DG.Tweening): DOTweenAnimation, the component whose tween is set in the inspector (callers only hold it in a field).
namespace DG.Tweening
{
    public class DOTweenAnimation : UnityEngine.MonoBehaviour { }
}
