/*
 * Fills the profile panel from the current profile and player data: collection counts, name,
 * avatar, star total, flag, PvP rank and the honor dropdown. Awake runs Init, which wires the
 * three buttons and then fills each field, and ShowData runs again when the canvas is enabled.
 * InitHonor rebuilds the saved honor id list from claimed progress quests when only one id is
 * stored, then lists each id's localized title. The name and avatar setters also push their value
 * to the top menu panel. The change-avatar layer is created on the first click and reused
 * afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class ProfileController : MonoBehaviour
{
    public Button btnChangeAvatar;
    public Button btnAvatar;
    public Button btnChangeName;

    public Text txtName;
    public Text txtStar;

    public Text txtTotalAircraft;
    public Image avatar;

    public Text txtTotalEquipment;
    public Text txtTotalSatellite;
    public Text txtTotalSlide;

    [SerializeField] private FlagLoader flagLoader;
    [SerializeField] private Image imgRank;
    [SerializeField] private Text txtRank;

    public List<string> listHonor;
    public Dropdown gHonor;

    public UIChangeAvatar uiChangeAvatar { get; set; }

    bool isAvatarFacebook;

    private void Awake()
    {
        Init();
        // isShow starts as true because Awake only runs on an active object. A later Show(true)
        // therefore changes nothing, and Show(false) hides the panel.
        isShow = true;
    }

    public void Init()
    {
        btnChangeAvatar.onClick.AddListener(OnclickChangeAvatar);
        btnAvatar.onClick.AddListener(OnclickChangeAvatar);
        btnChangeName.onClick.AddListener(OnclickChangeName);

        ShowData();
        SetName();
        SetAvatar();
        SetStar();

        SetFlag();
        SetRank();

        InitHonor();
    }

    public void InitHonor()
    {
        List<string> listTmp = new List<string>();
        byte[] listIdHonor = Singleton<PlayerDataManager>.Instance.GetListHonor();

        // A stored list of exactly one id triggers a rebuild. The rebuild starts from the default
        // entry, adds the honor of each claimed progress quest in config order and saves the
        // result.
        if (listIdHonor.Length == 1)
        {
            bool isCompleted = false;
            List<byte> list = new List<byte>();
            list.Add(0);
            for (int i = 0; i < Singleton<GameManager>.Instance.progressQuestDataConfig.listData.Count; i++)
            {
                isCompleted = Singleton<PlayerDataManager>.Instance.IsClamedProgressQuest(Singleton<GameManager>.Instance.progressQuestDataConfig.listData[i].typeQuest);
                if (isCompleted)
                {
                    // Entry 0 is always the default honor, and a claimed quest is stored as its own
                    // honor id, as Profile.SaveListHonor does; ids must stay under 256 to fit in a byte.
                    byte _id = (byte)Singleton<GameManager>.Instance.progressQuestDataConfig.listData[i].typeHonor;
                    list.Add(_id);
                }
            }

            listIdHonor = new byte[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                listIdHonor[i] = list[i];
            }

            Singleton<PlayerDataManager>.Instance.SaveListHonor(listIdHonor);
        }

        // Each stored id indexes listHonor directly, so listHonor needs an entry for every id that
        // can be saved. Dropdown positions follow the order of the saved list.
        for (int i = 0; i < listIdHonor.Length; i++)
        {
            listTmp.Add(Localization.Get(listHonor[listIdHonor[i]]));
        }

        gHonor.ClearOptions();
        gHonor.AddOptions(listTmp);
        // The saved selection is a dropdown position, not an honor id.
        gHonor.value = Singleton<PlayerDataManager>.Instance.GetHonorSelected();
        // The listener is added after value is set, so restoring the saved selection does not call
        // SaveHonorSellected on the first run. Every InitHonor call adds one more listener.
        gHonor.onValueChanged.AddListener(SaveHonorSellected);
    }

    private bool isShow;
    public void Show(bool _isShown)
    {
        // The GameObject is toggled only when the requested state differs from the recorded one.
        if (isShow != _isShown)
        {
            isShow = _isShown;
            gameObject.SetActive(_isShown);
        }
    }

    public void OnEnableCanvas()
    {
        ShowData();
    }

    public void AddHonor(TypeHonor typeHonor)
    {
        // Appends one option built from listHonor's entry at the honor's enum value.
        gHonor.AddOptions(new List<string>() { listHonor[(int)typeHonor] });
    }

    public void SaveHonorSellected(int id)
    {
        Singleton<PlayerDataManager>.Instance.SaveHonorSelected(id);
    }

    public void ShowData()
    {
        txtTotalAircraft.text = Singleton<GameManager>.Instance.profileUser.numShip + "/" + Singleton<GameManager>.Instance.profileUser.totalShip;
        txtTotalEquipment.text = Singleton<GameManager>.Instance.profileUser.numAE + "/" + Singleton<GameManager>.Instance.profileUser.totalEquipment;
        txtTotalSlide.text = Singleton<GameManager>.Instance.profileUser.numSE + "/" + Singleton<GameManager>.Instance.profileUser.totalSlide;
        txtTotalSatellite.text = Singleton<GameManager>.Instance.profileUser.numSatellite + "/" + Singleton<GameManager>.Instance.profileUser.totalSatellite;
    }

    public void SetName()
    {
        txtName.text = Singleton<GameManager>.Instance.profileUser.username;
        Singleton<UIMainMenuController>.Instance.topUIMenuPanel.SetName();
    }

    public void SetAvatar()
    {
        // GetAvatar hands the sprite to SetAvatar_, which updates both this panel and the top menu
        // panel.
        Singleton<GameManager>.Instance.profileUser.GetAvatar(SetAvatar_);
    }

    public void SetAvatar_(Sprite spr)
    {
        avatar.sprite = spr;
        Singleton<UIMainMenuController>.Instance.topUIMenuPanel.SetAvatar_(spr);
    }

    public void SetStar()
    {
        // The maximum is nine stars for each map level, so a MaxLevelMap of 20 shows a maximum of
        // 180.
        txtStar.text = Singleton<GameManager>.Instance.profileUser.totalStar + "/" + Singleton<GameManager>.Instance.dataPlayer.MaxLevelMap * 9;
    }

    public void SetFlag()
    {
        flagLoader.LoadFlag(PlayfabHelper.CountryCode);
    }

    public void SetRank()
    {
        PVPRank pVPRank = Singleton<GameManager>.Instance.profileUser.GetCurrentRank();
        // The rank's enum value indexes rankSprites directly, so the sprite array has to follow
        // the enum order.
        imgRank.sprite = Singleton<PvpSprite>.Instance.rankSprites[(int)pVPRank];
        txtRank.color = PVPRankHelper.getColor(pVPRank);
        txtRank.text = PVPRankHelper.getRankTxt(pVPRank) + " " + PVPRankHelper.getLevelRankTxt(pVPRank);
    }

    private void OnclickChangeAvatar()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        // The first click creates the layer from its resource path, and later clicks show the
        // stored instance again. Either way a close action for that layer is pushed onto the
        // shared close stack.
        if (uiChangeAvatar == null)
        {
            GameObject uiChangeAvatar_ = Singleton<UIMainMenuController>.Instance.CreateLayer("UI/UIProfile/CanvasChangeAvatar");
            uiChangeAvatar = uiChangeAvatar_.GetComponent<UIChangeAvatar>();
        }
        else
        {
            uiChangeAvatar.Show(true,false);
        }

        Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
        {
            uiChangeAvatar.Close();
        });
    }

    public void OnclickChangeName()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<UIMainMenuController>.Instance.optionController.ChangeName();
    }
}
