/*
 * Generic loading screen. It may first push data to the cloud, then unloads unused assets and
 * forces a garbage collection. Next it loads the scene stored on GameManager in the background,
 * with activation held back. A reusable DOTween fill bar runs during the load, and the scene is
 * activated once loading reaches its ready point.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingScreen : MonoBehaviour
{
    private AsyncOperation asyncOperation;
    [SerializeField] private Image image;
    private Tweener animLoadding;

    // Start is called before the first frame update
    private IEnumerator Start()
    {
        Singleton<GameManager>.Instance.actionEndPop = null;
        DOTween.ClearCachedTweens();
        if (Singleton<GameManager>.Instance.isSyncData)
        {
            // The flag is cleared before syncing, so the cloud sync runs once per loading pass.
            Singleton<GameManager>.Instance.isSyncData = false;
            yield return new WaitForSeconds(0.1f);
            PlayfabHelper.SyncDataToCloud();
        }
        var unloader = Resources.UnloadUnusedAssets();
        while (!unloader.isDone)
        {
            yield return null;
        }

        GC.Collect();
        //LoadScene
        asyncOperation = SceneManager.LoadSceneAsync((int)Singleton<GameManager>.Instance.GetCurrentScene());
        // With activation held back, progress stops at 0.9 until Load sets it to true.
        asyncOperation.allowSceneActivation = false;
        StartCoroutine(Load(asyncOperation));
    }

    private IEnumerator Load(AsyncOperation ass)
    {
        Fill();
        //Chờ đến khi scene được load xong
        while (ass.progress < 0.9f)
        {
            // Progress is checked only every 1.6 s, so activation can lag up to that long after
            // the load becomes ready.
            yield return new WaitForSeconds(1.6f);
        }

        // The tween is killed before the fill is forced to 1, so its setter cannot overwrite the
        // full bar.
        animLoadding.Kill();
        image.fillAmount = 1f;
        ass.allowSceneActivation = true;
    }

    private void Fill()
    {
        // The tween is created once and reused. Start and end are reset on each call, and
        // auto-kill is off so it survives reaching 0.98.
        animLoadding ??= DOTween.To(
            () => image.fillAmount,
            x =>
            {
                if (image != null)
                {
                    image.fillAmount = x;
                }
            },
            0.98f, 1.5f).SetUpdate(false);

        animLoadding.ChangeStartValue(0);
        animLoadding.ChangeEndValue(0.98f);
        animLoadding.SetAutoKill(false);
        animLoadding.Play();
    }
}
