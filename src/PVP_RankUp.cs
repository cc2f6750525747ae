/*
 * Shows a rank-up panel for one PVP rank and pays out that rank's reward when the claim button is
 * pressed. SetRank has to run before a claim: it stores the rank and the received flag, then fills
 * the gift, sprite, label and color from tables indexed by the rank's integer value. An unclaimed
 * reward plays the gift effect, credits six currencies and calls claimAction half a second later;
 * an already received one calls claimAction at once.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using SkyForce;
using DarkTonic.MasterAudio;

[Singleton("Pvp/PVP_RankUp")]
public class PVP_RankUp : SingletonUICanvas<PVP_RankUp> {
    [SerializeField]
    private Button claimButton;

    /// <summary>
    /// Static, so one callback is shared by every instance; a null value is skipped on both claim
    /// paths.
    /// </summary>
    public static System.Action claimAction;

    public PVP_Gift gifts;
    public Image rankImg;
    public Text rankTxt;
    public PVPRank rank;
    /// <summary>
    /// Set only by SetRank; when true, a claim skips the gift effect and all credits.
    /// </summary>
    private bool isReceivedGift;

    private void Start() {
        this.gifts.setReceivedGift(false);
        Helper.AddListenerWithSound(this.claimButton, this.OnClaimButtonClick);
    }

    private void OnClaimButtonClick() {
        if (!this.isReceivedGift) {
            // Play received Gift Effect
            this.gifts.runReceivedGiftEffect(delegate {
                // The rank's integer value indexes the reward list, so every rank value must fall
                // within its bounds.
                var rewardItem = ServerConfig.PvpConfig.rewardList[(int)this.rank];
                Singleton<GameManager>.Instance.profileUser.AddCoin(rewardItem.nCoin, "RankReward");
                Singleton<GameManager>.Instance.profileUser.AddDiamond(rewardItem.nDiamond, "RankReward");
                Singleton<GameManager>.Instance.profileUser.AddGas(rewardItem.nGas);
                Singleton<GameManager>.Instance.profileUser.AddMaterialGear(rewardItem.nGear);
                Singleton<GameManager>.Instance.profileUser.AddNut(rewardItem.nNut);
                Singleton<GameManager>.Instance.profileUser.AddPvpMedal(rewardItem.nMedal);

                // claimAction runs 0.5 s after the credits, on a UniRx timer.
                Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(delegate(long i) {
                    if (claimAction != null) {
                        claimAction();
                    }
                });
            });
        } else {
            if (claimAction != null) {
                claimAction();
            }
        }
    }

    public void SetRank(PVPRank rank, bool isReceivedGift) {
        this.rank = rank;
        this.isReceivedGift = isReceivedGift;
        this.gifts.SetReward(ServerConfig.PvpConfig.rewardList[(int)rank]);
        this.gifts.setReceivedGift(isReceivedGift);

        this.rankImg.sprite = Singleton<PvpSprite>.Instance.rankSprites[(int)rank];
        this.rankTxt.text = PVPRankHelper.getRankTxt(rank) + " " + PVPRankHelper.getLevelRankTxt(rank);
        this.rankTxt.color = PVPRankHelper.getColor(rank);
    }

    public override void OnEnableCanvas() {
    }
}
