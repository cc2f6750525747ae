/*
 * One slot in the online-reward panel. It shows one reward type: the minutes of play it needs, the
 * amount it gives, and one of three visual states. The panel calls SetInfo with the seconds played
 * online. SetInfo picks the state from the saved claimed flag and that threshold. Clicking claim
 * grants the reward pack, saves it as claimed, flies an icon to the top menu and locks the slot
 * into its claimed look.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class ElementOnlineReward : MonoBehaviour
{
    /// <summary>
    /// Cast to byte, this value indexes the lobby time list, the reward packs, the sprite lists and
    /// the saved claimed flags, so those lists must share one order.
    /// </summary>
    public TypeItemOnlineReward typeItemOnlineReward;

    [SerializeField] private Button btnClaim;
    [SerializeField] private GameObject objBtnClaimed;
    [SerializeField] private GameObject objBtnToClaim;

    [SerializeField] private Image icon;
    [SerializeField] private Image bg;

    [SerializeField] private GameObject objTick;
    [SerializeField] private GameObject objLight;
    [SerializeField] private GameObject objBound;

    [SerializeField] private Text txtCount;
    [SerializeField] private Text txtTime;

    /// <summary>
    /// Required play time for this reward, in minutes, read once in Init.
    /// </summary>
    private int time;

    void Awake()
    {
        // Runs in Awake, so time and the labels are ready before the panel's first SetInfo call.
        Init();
    }

    // Start is called before the first frame update
    void Start()
    {
        btnClaim.onClick.AddListener(OnClickBtnClaim);
    }

    void Init()
    {
        time = Singleton<UIMainMenuController>.Instance.dataLobby.listTimeRewarded[(byte)typeItemOnlineReward];
        
        // Pads one-digit minutes: 5 gives "00:05:00", while 12 gives "00:12:00".
        if (time < 10)
        {
            txtTime.text = string.Format("00:0{0}:00", time);
        }
        else
        {
            txtTime.text = string.Format("00:{0}:00", time);
        }

        txtCount.text = string.Format("x{0}", Singleton<GameManager>.Instance.iapConfig.onlineReward.listRewardPack[(byte)typeItemOnlineReward].amount);
    }

    /// <summary>
    /// A saved claim always wins. Otherwise the minute threshold is converted to seconds and
    /// compared with currentTimeOnline.
    /// </summary>
    public void SetInfo(int currentTimeOnline)
    {
        bool isClaimed = Singleton<PlayerDataManager>.Instance.GetClaimedOnlineReward((byte)typeItemOnlineReward);
        if (isClaimed)
        {
            SetInfoClaimed();
            return;
        }

        // Example: time 5 needs 300 seconds. At 250 seconds the slot stays in the waiting look. At
        // 300 or more the claim button appears.
        if (time * 60 > currentTimeOnline)
        {
            SetInfoToClaim();
        }
        else
        {
            SetInfoPrepareToClaim();
        }
    }

    /// <summary>
    /// Final state: no buttons, only the claimed label, a tick, the disabled icon and the claimed
    /// background.
    /// </summary>
    void SetInfoClaimed()
    {
        btnClaim.gameObject.SetActive(false);
        objBtnToClaim.SetActive(false);
        objBtnClaimed.SetActive(true);

        objTick.SetActive(true);
        objLight.SetActive(false);
        objBound.SetActive(false);

        icon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listSpriteItemDisableOnlineReward[(byte)typeItemOnlineReward];
        bg.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.sprBgClaimed;
    }

    /// <summary>
    /// Waiting state: the reward is not yet earned. The non-clickable label is shown with the
    /// enabled icon, without glow or border.
    /// </summary>
    void SetInfoToClaim()
    {
        btnClaim.gameObject.SetActive(false);
        objBtnToClaim.SetActive(true);
        objBtnClaimed.SetActive(false);

        objTick.SetActive(false);
        objLight.SetActive(false);
        objBound.SetActive(false);

        icon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listSpriteItemEnableOnlineReward[(byte)typeItemOnlineReward];
        bg.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.sprBgClaim;
    }

    /// <summary>
    /// Earned but unclaimed: the real claim button, light and border are shown so the slot stands
    /// out.
    /// </summary>
    void SetInfoPrepareToClaim()
    {
        btnClaim.gameObject.SetActive(true);
        objBtnToClaim.SetActive(false);
        objBtnClaimed.SetActive(false);

        objTick.SetActive(false);
        objLight.SetActive(true);
        objBound.SetActive(true);

        icon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listSpriteItemEnableOnlineReward[(byte)typeItemOnlineReward];
        bg.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.sprBgClaim;
    }

    /// <summary>
    /// The reward is granted and the claimed flag saved before any animation, so the claim is
    /// stored even if the animation does nothing.
    /// </summary>
    void OnClickBtnClaim()
    {
        Singleton<GameManager>.Instance.iapController.SetRewardPurchase(Singleton<GameManager>.Instance.iapConfig.onlineReward.listRewardPack[(byte)typeItemOnlineReward], "online_reward");
        Singleton<PlayerDataManager>.Instance.SaveClaimedOnlineReward((byte)typeItemOnlineReward, true);

        // Maps each reward type to its flying-icon type; unlisted types get no animation.
        switch (typeItemOnlineReward)
        {
            case TypeItemOnlineReward.Nut:
                MoveItemClaim(TypeMoveItem.Nut);
                break;
            case TypeItemOnlineReward.Gas:
                MoveItemClaim(TypeMoveItem.Gas);
                break;
            case TypeItemOnlineReward.Gear:
                MoveItemClaim(TypeMoveItem.Gear);
                break;
            case TypeItemOnlineReward.Coin:
                MoveItemClaim(TypeMoveItem.Coin);
                break;
            case TypeItemOnlineReward.Diamond:
                MoveItemClaim(TypeMoveItem.Diamond);
                break;
            default:
                break;
        }

        // Switching to the claimed look hides btnClaim, so the slot cannot be claimed a second
        // time.
        SetInfoClaimed();


    }

    /// <summary>
    /// Coin and Diamond fly to their currency icons in the top menu. Nut, Gas and Gear fly to the
    /// avatar position. Enegry has no animation.
    /// </summary>
    void MoveItemClaim(TypeMoveItem type)
    {
        switch (type)
        {
            case TypeMoveItem.Coin:
                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, icon.gameObject.transform.position, Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconCoin(), 0));
                break;
            case TypeMoveItem.Diamond:
                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Diamond, icon.gameObject.transform.position, Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconDiamond(), 0));
                break;
            case TypeMoveItem.Enegry:
                break;
            case TypeMoveItem.Nut:
                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Nut, icon.gameObject.transform.position, Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
                break;
            case TypeMoveItem.Gas:
                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Gas, icon.gameObject.transform.position, Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
                break;
            case TypeMoveItem.Gear:
                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Gear, icon.gameObject.transform.position, Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
                break;
            default:
                break;
        }
    }
}
