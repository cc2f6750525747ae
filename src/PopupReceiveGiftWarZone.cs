/*
 * Grants the gifts of a war-zone reward popup. Claim walks the base panel's listGift, adds coins
 * or war medals to the profile and starts a fly-to animation for each. It then records the reward
 * index as claimed and refreshes the matching lobby element before closing. Init must supply the
 * lobby first, because Claim indexes its listGiftWarZone by idGift.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupReceiveGiftWarZone : PanelGiftDailyQuest
{
    private War_Lobby warController;
    public void Init(War_Lobby war)
    {
        warController = war; 
    }
    public override void Claim()
    {
        for (int i = 0; i < listGift.Count; i++)
        {
            switch (listGift[i].typeGift)
            {
                case SkyForce.TypeGift.Coin:
                    Singleton<GameManager>.Instance.profileUser.AddCoin(listGift[i].quantity, "Reward_war_zone");
                    StartCoroutine(Helper.RunAniMoveItem(SkyForce.TypeMoveItem.Coin, Vector3.zero,
                    Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconCoin()));
                    break;

                case SkyForce.TypeGift.PvP_War:
                    Singleton<GameManager>.Instance.profileUser.AddWarMedal(listGift[i].quantity);
                    // The lobby UI is refreshed so the new medal total shows at once.
                    SingletonUICanvas<War_Lobby>.Instance.updateUI();
                    StartCoroutine(Helper.RunAniMoveItem(SkyForce.TypeMoveItem.PvPWarMedail, Vector3.zero,
                   Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar()));
                    break;
            }
        }
        // Must come before ReloadLayout, since SetLayout reads this flag to choose the greyed,
        // non-interactive state.
        Singleton<PlayerDataManager>.Instance.SetClaimedWarZoneReward(idGift, true);
        warController.listGiftWarZone[idGift].ReloadLayout();
        Close();
    }
}
