/*
 * Boot loading screen. It waits for unused assets to unload, then loads the main menu in the
 * background with activation held back. Meanwhile it animates a fill image toward 0.98, then
 * completes the bar and activates the scene once progress reaches 0.9.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingStartScreen : MonoBehaviour
{
    private AsyncOperation asyncOperation;
    [SerializeField] private Image image;
    Tweener animLoadding;

    // Start is called before the first frame update
    private IEnumerator Start()
    {
        // The main menu load starts only after the unload finishes, so the two operations never
        // overlap.
        var unloader = Resources.UnloadUnusedAssets();
        while (!unloader.isDone)
        {
            yield return null;
        }

        //LoadScene
        asyncOperation = SceneManager.LoadSceneAsync((int)TypeScene.MainMenu);
        asyncOperation.allowSceneActivation = false;

        StartCoroutine(Load(asyncOperation));
    }

    private IEnumerator Load(AsyncOperation ass)
    {
        Fill();
        while (ass.progress < 0.9f) //Chờ đến khi scene được load xong
        {
            // Progress is polled every 1.5 s, the same length as the fill tween.
            yield return new WaitForSeconds(1.5f);
        }

        image.fillAmount = 1f;
        animLoadding.Kill();
        ass.allowSceneActivation = true;
    }

    void Fill()
    {
        // The tween is created on the first call only; its start and end are reset to 0 and 0.98
        // before each play.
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
        animLoadding.Play();
    }
}
