/*
 * Shows the four-player result screen. ShowResult opens the canvas, raises the top bar, and after
 * a short timer fills each PVP1vs3ResultItem row from the matching entry of the result data. The
 * back and quick play buttons and the Android back key forward to static actions assigned
 * elsewhere.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UniRx;

[Singleton("Pvp/PVP_Result1vs3")]
public class PVP_Result1vs3 : SingletonUICanvasAutoClose<PVP_Result1vs3>
{
    public static Action backButtonClick;
    public static Action quickPlayButtonClick;

    [SerializeField]
    private Button backButton;

    [SerializeField]
    private Button quickPlayButton;

    [SerializeField]
    private PVP1vs3ResultItem[] resultItem;

    // Use this for initialization
    void Start()
    {
        backButton.onClick.AddListener(() =>
        {
            if (backButtonClick != null)
            {
                backButtonClick();

            }
        });
        quickPlayButton.onClick.AddListener(() =>
        {
            if (quickPlayButtonClick != null)
            {
                quickPlayButtonClick();
            }
        });
        this.OnBackAndroid = () =>
        {
            backButtonClick();
        };
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowResult(PVPResult1vs3Data data)
    {
        Show(true);
        this.ShowTopBar();
        Observable.Timer(TimeSpan.FromSeconds(0.01)).Subscribe(l =>
        {

            // Exactly four rows are filled, so both resultItem and data.items need at least four
            // entries; row i shows items[i].
            for (int i = 0; i < 4; i++)
            {
                resultItem[i].setInfo(data.items[i]);
            }
        });
    }

    private void ShowTopBar()
    {
        Singleton<GameController>.Instance.uiController.ShowUiTopInfo(true);
        // Sorting order 20 raises the top bar the same way the one-on-one result screen does.
        Singleton<GameController>.Instance.uiController.uiTopInfo.GetComponent<Canvas>().sortingOrder = 20;
    }
}
