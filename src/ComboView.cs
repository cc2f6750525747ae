/*
 * Drives the in-game combo banner: a fading canvas group with a kill counter, plus a set of rating
 * labels, each paired with a voice line. ActiveShowCombo fades the banner in or out. When showing,
 * it resets the title to the combo text and the counter to x1. SetTextCombo updates the counter,
 * and ShowTextCombo swaps the visible rating label and replays the animation. The fades use
 * DOTween's independent update, so they run even when time scale is zero.
 */
using DG.Tweening;
using SkyForce;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ComboView : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> listTextCombo;
    [SerializeField]
    private Animation aniCombo;
    [SerializeField]
    private Text txtCountEnemyDie;
    [SerializeField]
    private Text txtCombo;
    [SerializeField]
    private GameObject icon;
    [SerializeField]
    private GameObject gFX;
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private SpriteRenderer txtCoin;
    [SerializeField] private Vector2 pvp1vs1Pos = new Vector2(-86.5f, -310f);
    private bool isActive;
    private const string TextCombo = "Combo!!";

    private void Start()
    {
        // The banner starts hidden with every rating label off.
        DisableAllCombo();
        ActiveShowCombo(false);

        if (Singleton<GameManager>.Instance.profileUser.IsPlayingPvp1vs1OrWar())
        {
            canvasGroup.GetComponent<RectTransform>().anchoredPosition = pvp1vs1Pos;
        }
    }

    public void ShowTextCombo(int type)
    {
        DisableAllCombo();
        // type indexes listTextCombo directly, so it must be within the list's range.
        listTextCombo[type].SetActive(true);
        RunAniCombo();
        // The sounds map 0 Cool, 1 Great, 2 Excellent, 3 Perfect and 4 Incredible. Any other type
        // shows its label with no sound.
        switch (type)
        {
            case 0:
                Singleton<SoundManager>.Instance.PlayFxSoundTxtCombo("Cool");
                break;

            case 1:
                Singleton<SoundManager>.Instance.PlayFxSoundTxtCombo("Great");
                break;

            case 3:
                Singleton<SoundManager>.Instance.PlayFxSoundTxtCombo("Perfect");
                break;

            case 2:
                Singleton<SoundManager>.Instance.PlayFxSoundTxtCombo("Excellent");
                break;

            case 4:
                Singleton<SoundManager>.Instance.PlayFxSoundTxtCombo("Incredible");
                break;
        }
    }

    private void DisableAllCombo()
    {
        for (int i = 0; i < listTextCombo.Count; i++)
        {
            if (listTextCombo[i].activeSelf)
            {
                listTextCombo[i].SetActive(false);
            }
        }
    }

    public void RunAniCombo()
    {
        aniCombo.Play();
    }

    public void ActiveShowCombo(bool _isActive)
    {
        if (!_isActive)
        {
            // Hiding always runs the fade and clears the flag, even if the banner is already
            // hidden.
            RunAniComboAppear(false);
            isActive = false;
            gFX.SetActive(false);
        }
        else
        {
            // Showing while already shown returns here, so the counter is not reset to x1 in the
            // middle of a combo.
            if (isActive)
            {
                return;
            }
            RunAniComboAppear(true);
            gFX.SetActive(true);
            txtCombo.text = TextCombo;
            SetTextCombo(1);
            isActive = true;
        }
    }

    public void SetTextCombo(int count)
    {
        txtCountEnemyDie.text = "x" + count;
    }

    private void RunAniComboAppear(bool isAppear)
    {
        if (isAppear)
        {
            // The combo animation replays only after the 0.1 second fade-in completes.
            canvasGroup.DOFade(1f, 0.1f).SetUpdate(true).OnComplete(() => RunAniCombo());
        }
        else
        {
            canvasGroup.DOFade(0f, 0.1f).SetUpdate(true);
        }
    }
}
