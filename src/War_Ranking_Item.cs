/*
 * Renders one leaderboard row. SetData stores a PlayFab entry and fills the background, rank badge
 * or number, avatar, name and score, then loads the country flag after a short delay.
 * UpdateIconPoint picks the score icon for the category. Sprites come from the War_Ranking reached
 * through the UIRanking singleton, so that panel must exist. The Button on the same object
 * forwards clicks to onClick, which the owner replaces on each bind.
 */
using PlayFab.ClientModels;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UniRx;
using EnhancedUI.EnhancedScroller;

public class War_Ranking_Item : EnhancedScrollerCellView
{
    public Image imgTopRank;
    public Image imgTopLightRank;
    public Image imgBgRank;
    public Image imgAvatar;
    public Image imgPoint;
    public Text txtOrder;

    public Text txtName;
    public Text txtPoint;

    public FlagLoader flagLoader;

    /// <summary>
    /// isMe is true for the pinned own row, which keeps its background and may fall back to the
    /// local avatar.
    /// </summary>
    public bool isMe = false;

    public Action onClick;

    private PlayerLeaderboardEntry entry;
    private string countryCode;

    void Start()
    {
        var button = gameObject.GetComponent<Button>();
        if (button != null) {
            // The listener is added once and reads onClick at click time, so reassigning onClick
            // for recycled cells takes effect.
            button.onClick.AddListener(() => {
                if (onClick != null) onClick();
            });
        }
    }

    public void SetData(PlayerLeaderboardEntry entry, bool isMe = false)
    {
        this.entry = entry;
        this.isMe = isMe;

        // A missing profile, an empty location list or a null code all end in the catch and become
        // "unknown".
        try
        {
            this.countryCode = entry.Profile.Locations[0].CountryCode.ToString().ToLower();
        }
        catch (Exception)
        {
            this.countryCode = "unknown";
        }
        updateTextureBg();
        updateTextureOrder();
        updateAvatar();
        updateName();
        updatePvpPoint();

        // The delayed call reads countryCode when it fires, so if the cell is rebound within 0.05
        // s it loads the latest entry's flag.
        Observable.Timer(TimeSpan.FromSeconds(0.05f)).Subscribe(i => {
            updateFlag();
        });
    }

    public void UpdateIconPoint(TypeRank typeRank)
    {
        // NONE leaves the current icon in place.
        if (typeRank == TypeRank.NONE) {
            return;
        }
        imgPoint.sprite = Singleton<UIRanking>.Instance.panelRanking.sprPoint[(int)typeRank];
        imgPoint.SetNativeSize();
    }

    public void ResetFlag()
    {
        flagLoader.LoadFlag("unknown");
    }

    /// <summary>
    /// Cập nhật texture xếp hạng của item
    /// </summary>
    private void updateTextureBg()
    {
        // Positions 0–2 get their own background and every other position uses index 3. The own
        // row keeps its existing background.
        if (!isMe) {
            if (entry.Position >= 0 && entry.Position <= 2) {
                imgBgRank.sprite = Singleton<UIRanking>.Instance.panelRanking.sprBgRank[entry.Position];
            } else {
                imgBgRank.sprite = Singleton<UIRanking>.Instance.panelRanking.sprBgRank[3];
            }
        }
    }
    
    /// <summary>
    /// Lấy texture của item
    /// </summary>
    private void updateTextureOrder()
    {
        // Positions are zero-based. 0–2 show the top badges with no number, and others show
        // Position+1, so position 9 shows "10".
        if (entry.Position < 3) {
            txtOrder.text = string.Empty;
            imgTopRank.gameObject.SetActive(true);
            imgTopLightRank.gameObject.SetActive(true);
            imgTopRank.sprite = Singleton<UIRanking>.Instance.panelRanking.sprTopRank[entry.Position];
            imgTopLightRank.sprite = Singleton<UIRanking>.Instance.panelRanking.sprTopLightRank[entry.Position];
           
        } else {
            imgTopRank.gameObject.SetActive(false);
            imgTopLightRank.gameObject.SetActive(false);


            txtOrder.text = string.Empty + (entry.Position + 1);
        }
    }

    /// <summary>
    /// Cap hình đại diện  của người chơi
    /// </summary>
    private void updateAvatar()
    {
        // With no avatar URL, only the own row falls back to the local avatar. Other rows leave
        // imgAvatar as it was.
        if (entry.Profile == null || string.IsNullOrEmpty(entry.Profile.AvatarUrl)) {
            if (isMe) {
                Singleton<GameManager>.Instance.profileUser.GetAvatar(s => {
                    imgAvatar.sprite = s;
                });
            }
        } else if (entry.Profile.AvatarUrl.StartsWith("avatar")) {
            // Uses the same "avatar" scheme as SpriteLoader: -1 is the player's own avatar, and
            // other numbers wrap over the pooled list.
            int index = int.Parse(entry.Profile.AvatarUrl.Substring(6));
            if (index == -1) {
                Singleton<GameManager>.Instance.profileUser.GetAvatar(s => {
                    imgAvatar.sprite = s;
                });
            } else {
                List<Sprite> listAvatar = Singleton<GameManager>.Instance.objectPooler.listAvatar;
                imgAvatar.sprite = listAvatar[index % listAvatar.Count];
            }
        } else {
            // Other URLs go through SpriteLoader's shared cache, and the sprite is set when the
            // load completes.
            SpriteLoader.GetSprite(entry.Profile.AvatarUrl, avatar => {
                imgAvatar.sprite = avatar;
            });
        }
    }

    /// <summary>
    /// Cập nhật tên của người chơi
    /// </summary>
    private void updateName()
    {
        this.txtName.text = entry.DisplayName;
    }

    /// <summary>
    /// Cập nhật điểm của người chơi
    /// </summary>
    private void updatePvpPoint()
    {
        // The raw statistic value is shown as a plain integer.
        this.txtPoint.text = string.Empty + entry.StatValue;
    }

    /// <summary>
    /// Cập nhật cờ của người chơi
    /// </summary>
    private void updateFlag()
    {
        this.flagLoader.LoadFlag(countryCode);
    }
}
