/*
 * Drives one side of the 1v1 PVP HUD: name, flag, avatar, ship picture, score text, an animated
 * score bar with a light overlay, an HP bar, a row of shield pips, timed item icons and a skull
 * animation for a knocked-out player. setPlayerInfo fills the fixed parts and resets the score to
 * 0, and the other public methods are called as the match updates. Start hides the item icons and
 * the skull, and only runSkullAnim turns the skull back on.
 */
using DG.Tweening;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PVPPlayer1vs1 : MonoBehaviour
{
    /// <summary>
    /// Full pixel width of the score bar; setScoreBar scales it by a ratio.
    /// </summary>
    private int ScoreBarWidth = 564;
    private Vector3 posScale = new Vector3(1.2f, 1.2f, 1.2f);
    [SerializeField] Text Name, ScoreTxt;
    [SerializeField] public Image ScoreBar;
    [SerializeField] Image Avatar, HPBar;
    [SerializeField] GameObject Shield, Magnet, Health, Pow, LevelPlus;
    [SerializeField] FlagLoader flagLoader;
    [SerializeField] Image[] shieldItems;
    [SerializeField] Image LightImg;
    [SerializeField] Animator skullAnim;
    [SerializeField] ElementShipProfile elementShip;

    void Start()
    {
        Shield.SetActive(false);
        Magnet.SetActive(false);
        Health.SetActive(false);
        Pow.SetActive(false);
        LevelPlus.SetActive(false);
        skullAnim.enabled = false;
        skullAnim.gameObject.SetActive(false);
    }

    public void setPlayerInfo(PlayerInfo playerInfo, bool isCompetitor)
    {
        Name.text = playerInfo.name;
        Observable.Timer(TimeSpan.FromSeconds(0.05f)).Subscribe(delegate (long i)
        {
            flagLoader.LoadFlag(playerInfo.countryCode);
        });
        ScoreTxt.text = string.Empty + 0;
        int shipRare = 0;
        // The flag is the reverse of PVPPlayer's: here true means the opponent, whose rarity is
        // derived from ship type and level rather than read from the local profile.
        if (isCompetitor)
        {
            shipRare = Helper.GetRareOldVersion((byte)playerInfo.shipType, playerInfo.shipLevel);
        }
        else
        {
            shipRare = GameManager.Instance.profileUser.GetCurrentRareShip((byte)playerInfo.shipType);
        }
        elementShip.SetLayout(shipRare, (byte)playerInfo.shipType, playerInfo.shipLevel, playerInfo.skin);
        // With no avatar URL, the avatar index is wrapped by the pooled list size, e.g. avatar 7
        // with 5 sprites picks index 2. With a URL, the sprite is set when the loader calls back.
        if (string.IsNullOrEmpty(playerInfo.avatarUrl))
        {
            Avatar.sprite = GameManager.Instance.objectPooler.listAvatar[playerInfo.avatar % GameManager.Instance.objectPooler.listAvatar.Count];

        }
        else
        {
            SpriteLoader.GetSprite(playerInfo.avatarUrl, delegate (Sprite spr)
            {
                Avatar.sprite = spr;
            });
        }
    }

    public void setScore(int score)
    {
        ScoreTxt.text = string.Empty + score;
    }

    public void runSkullAnim(Action done)
    {
		// Empties the HP bar, starts the Skull state and calls done 2.5 seconds later. done may be
		// null.
		SetHp(0f);
		skullAnim.gameObject.SetActive(true);
		skullAnim.enabled = true;
		skullAnim.Play("Skull");
		Observable.Timer(TimeSpan.FromSeconds(2.5)).Subscribe((long i) =>
		{
			done?.Invoke();
		});
	}

    public void setScoreBar(float ratio)
    {
        Vector2 sizedelta = ScoreBar.GetComponent<RectTransform>().sizeDelta;
        // Both bars get the same target width and are tweened there over 0.1 s, e.g. ratio 0.5
        // gives 282 of 564. Only x changes, and the height keeps its current value.
        sizedelta.x = ScoreBarWidth * ratio;
        ScoreBar.GetComponent<RectTransform>().DOSizeDelta(sizedelta, 0.1f);

        Vector2 lightsizedelta = LightImg.rectTransform.sizeDelta;
        lightsizedelta.x = ScoreBarWidth * ratio;
        LightImg.GetComponent<RectTransform>().DOSizeDelta(lightsizedelta, 0.1f);
    }

    public void SetLightActive(bool isActive)
    {
        LightImg.gameObject.SetActive(isActive);
    }

    public void SetHp(float hp)
    {
        this.HPBar.transform.SetLocalScaleX(hp);
    }

    public void SetItem(SkyForce.TypeItem typeItem, float time = 2f)
    {
        GameObject item = null;
        // Each item type sets its own display time in place of the argument: Magnet 10 s, Health 2
        // s, Pow 5 s, LevelPlus 10 s. Shield returns at once because SetNumberShield handles its
        // display.
        switch (typeItem)
        {
            case SkyForce.TypeItem.Shield:
                return;
            case SkyForce.TypeItem.Magnet:
                item = Magnet;
                time = 10;
                break;
            case SkyForce.TypeItem.Health:
                item = Health;
                time = 2;
                break;
            case SkyForce.TypeItem.Pow:
                item = Pow;
                time = 5;
                break;
            case SkyForce.TypeItem.LevelPlus:
                item = LevelPlus;
                time = 10;
                break;
        }
        if (item != null)
        {
            item.SetActive(true);
            item.transform.DOScale(posScale, 0.15f).OnComplete(() => {
                item.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.InSine);
            });
            if (time > 0)
            {
                Observable.Timer(TimeSpan.FromSeconds(time)).Subscribe(delegate (long i)
                {
                    if (item != null)
                    {
                        item.SetActive(false);
                    }
                }).AddTo(gameObject);
            }
        }
    }

    public void DisableShield()
    {
        Shield.SetActive(false);
    }

    void HideAllShield()
    {
        // Resets the first ten pips to the off sprite, so shieldItems needs at least ten entries.
        for (int i = 0; i < 10; i++)
        {
            shieldItems[i].sprite = GameController.Instance.uiController.topUIPanel.sprShieldOff;
        }
    }

    public void SetNumberShield(int n)
    {
        // All pips are cleared first and then the first n are lit, e.g. n = 3 lights pips 0 to 2
        // and leaves 3 to 9 off, so n must not exceed the pip count. A non-zero count also shows
        // and pops the shield icon.
        HideAllShield();
        for (int i = 0; i < n; i++)
        {
            shieldItems[i].sprite = GameController.Instance.uiController.topUIPanel.sprShieldOn;
        }
        if (n == 0)
        {
            Shield.SetActive(false);
        }
        else
        {
            Shield.SetActive(true);
            Shield.transform.DOScale(posScale, 0.15f).OnComplete(() => {
                Shield.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.InSine);
            });
        }
    }
}
