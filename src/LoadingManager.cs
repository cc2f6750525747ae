/*
 * Starts a scene change. It stops this object's coroutines and every DOTween tween, stores the
 * target level and the sync and new-data flags on GameManager, and loads the intermediate
 * LoadingStart scene.
 */
using UnityEngine.SceneManagement;
using DG.Tweening;

[Singleton("LoadingManager", false)]
public class LoadingManager : Singleton<LoadingManager>
{
    public void LoadLevelAsync(int level, bool isSync = false, bool isInitNewData = false)
    {
        StopAllCoroutines();

        // Pausing, killing and clearing DOTween removes all tweens and their cache, so none carry
        // over into the next scene.
        DOTween.PauseAll();
        DOTween.KillAll();
        DOTween.Clear();

        Singleton<SoundManager>.Instance.StopSpecialSound();
        Singleton<GameManager>.Instance.SetCurrentScene(level);
        SceneManager.LoadSceneAsync((int)TypeScene.LoadingStart);
        Singleton<GameManager>.Instance.isSyncData = isSync;
        Singleton<GameManager>.Instance.isInitNewData = isInitNewData;
    }
}
