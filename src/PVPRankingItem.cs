/*
 * Fills one leaderboard row of an EnhancedScroller list from a PlayFab leaderboard entry. SetData
 * caches the entry and the me flag and derives rank and country. It then runs the update methods,
 * which read those fields to set the background, order badge, avatar, rank icon, name and points;
 * the flag follows 0.05 s later. The scroller reuses cells, so SetData is called again with each
 * new entry.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PVPRankingItem : EnhancedUI.EnhancedScroller.EnhancedScrollerCellView
{
    public Sprite rank1, rank2, rank3;
    public Sprite light1, light2, light3;
    public Sprite bgTop, bgMe, bgNormal;
    public Image bg;
    public Text orderTxt;
    public Image rankImg;
    public Image avatar;
    public Text name;
    public Text pvpPoint;
    public Image topImg;
    public Image topLight;
    public FlagLoader flagLoader;

    private PlayFab.ClientModels.PlayerLeaderboardEntry entry;
    public SkyForce.PVPRank rank;
    public string countryCode;
    public bool isMe;

    public System.Action onClick;

    void Start()
    {
        // The listener reads onClick at click time, so the callback can be assigned or swapped
        // after Start.
        Button btn = gameObject.GetComponent<Button>();
        if (btn != null) { 
            btn.onClick.AddListener(() => {
                if (onClick != null) {
                    onClick();
                }
            });
        }
    }

    public void SetData(PlayFab.ClientModels.PlayerLeaderboardEntry entry, bool isMe = false)
    {
        this.entry = entry;
        this.isMe = isMe;

        //Get the rank from Pvp Point
        rank = Helper.GetRank(entry.StatValue);
        // A missing profile, an empty location list or a null code throws here and falls back to
        // "unknown", the same key ResetFlag loads.
        try
        {
            countryCode = entry.Profile.Locations[0].CountryCode.ToString().ToLower();
        }
        catch (System.Exception)
        {
            countryCode = "unknown";
        }

        updateTextureBg();
        updateTextureOrder();
        updateAvatar();
        updateRankImg();
        updateName();
        updatePvpPoint();
        Observable.Timer(System.TimeSpan.FromSeconds(0.05f)).Subscribe(delegate (long i)
        {
            updateFlag();
        });
    }

    public void ResetFlag()
    {
        flagLoader.LoadFlag("unknown");
    }

    void updateTextureBg()
    {
        // The local player's background wins over the top-three ones. Positions 0 to 2 index the
        // ranking reward screen's spriteBGRank.
        if (isMe)
        {
            bg.sprite = bgMe;
        }
        else if (entry.Position >= 0 && entry.Position <= 2)
        {
            bg.sprite = SingletonUICanvas<PVP_RankingReward>.Instance.spriteBGRank[entry.Position];
        }
        else
        {
            bg.sprite = bgNormal;
        }
    }

    void updateTextureOrder()
    {
        // Position is zero-based. The first three rows show medal and light images instead of a
        // number, and other rows show Position + 1, e.g. Position 9 displays 10.
        if (entry.Position == 0)
        {
            orderTxt.text = string.Empty;
            topImg.gameObject.SetActive(true);
            topLight.gameObject.SetActive(true);
            topImg.sprite = rank1;
            topLight.sprite = light1;
        }
        else if (entry.Position == 1)
        {
            orderTxt.text = string.Empty;
            topImg.gameObject.SetActive(true);
            topLight.gameObject.SetActive(true);
            topImg.sprite = rank2;
            topLight.sprite = light2;
        }
        else if (entry.Position == 2)
        {
            orderTxt.text = string.Empty;
            topImg.gameObject.SetActive(true);
            topLight.gameObject.SetActive(true);
            topImg.sprite = rank3;
            topLight.sprite = light3;
        }
        else
        {
            topImg.gameObject.SetActive(false);
            topLight.gameObject.SetActive(false);
            orderTxt.text = string.Empty + (entry.Position + 1);
        }
    }

    void updateAvatar()
    {
        // Without a profile avatar URL, only the local player gets a sprite, taken from their own
        // profile. An "avatar" prefix marks a built-in avatar: the six-letter prefix is cut off
        // and the rest is parsed, so "avatar7" picks pooled sprite 7 wrapped by list size and
        // "avatar-1" falls back to the local profile avatar. Any other value is loaded as a remote
        // sprite.
        if (entry.Profile == null || string.IsNullOrEmpty(entry.Profile.AvatarUrl))
        {
            if (isMe)
            {
                GameManager.Instance.profileUser.GetAvatar((spr) =>
                {
                    avatar.sprite = spr;
                });
            }
        }
        else if (entry.Profile.AvatarUrl.StartsWith("avatar"))
        {
            int ava = int.Parse(entry.Profile.AvatarUrl.Substring(6));
            if (ava == -1)
            {
                GameManager.Instance.profileUser.GetAvatar((spr) =>
                {
                    avatar.sprite = spr;
                });
            }
            else
            {
                System.Collections.Generic.List<Sprite> listAvatar = GameManager.Instance.objectPooler.listAvatar;
                avatar.sprite = listAvatar[ava % listAvatar.Count];
            }
        }
        else
        {
            SpriteLoader.GetSprite(entry.Profile.AvatarUrl, delegate (Sprite spr)
            {
                avatar.sprite = spr;
            });
        }
    }

    void updateRankImg()
    {
        // The rank enum value is used directly as the index into rankSprites.
        rankImg.sprite = PvpSprite.Instance.rankSprites[(int)rank];
    }

    void updateName()
    {
        name.text = entry.DisplayName;
    }

    void updatePvpPoint()
    {
        pvpPoint.text = string.Empty + entry.StatValue;
    }

    void updateFlag()
    {
        flagLoader.LoadFlag(countryCode);
    }
}
