/*
 * Displays one boss level card in three states taken from a play count stored per boss type: below
 * 0 is locked, 0 to 2 is playable with "n/3" progress, and 3 or more is completed. Init must run
 * before use to attach the button handlers and get the Canvas; Setup then picks the sprite by
 * index from the lobby's enabled or disabled lists. Selecting a playable card stores the boss type
 * as the current level and opens the boss pre-start screen, while the locked card's notice button
 * shows the unlock condition.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class ElementLevelBoss : MonoBehaviour
{
    [SerializeField] private Button btnSelectLevel;
    [SerializeField] private Button btnNotiUnlock;
    [SerializeField] private GameObject objLockLevel;
    [SerializeField] private Image imgAvatar;
    [SerializeField] private Text txtNumberPlayLevelBoss;
    [SerializeField] private GameObject objLock;
    [SerializeField] private GameObject objTick;
    [SerializeField] private Animation animationAvatar;
    public Canvas canvas;

    public TypeBoss typeLevelBoss;
    int countPlayLevel;
    bool isUnlock;
    bool isCompleted;

    public void Init()
    {
        btnSelectLevel.onClick.AddListener(OnClickBtnSelectLevelBoss);
        btnNotiUnlock.onClick.AddListener(OnClickBtnNotiUnlock);
        // The result is null when no Canvas component is present, which is why ActiveCanvas checks
        // it.
        canvas = this.GetComponent<Canvas>();
    }

    public void Setup(int index)
    {
        ActiveCanvas(true);
        countPlayLevel = Singleton<PlayerDataManager>.Instance.GetLevelBoss((int)typeLevelBoss);
        // Examples: -1 gives locked, 2 gives playable with "2/3", and 3 gives completed.
        isUnlock = countPlayLevel >= 0 ? true : false;
        isCompleted = countPlayLevel >= 3 ? true : false;
        if (isUnlock && !isCompleted)
        {
            objLockLevel.SetActive(false);
            btnSelectLevel.interactable = true;

            objLock.SetActive(false);
            objTick.SetActive(false);
            imgAvatar.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listSprModeBossEnable[index];
            txtNumberPlayLevelBoss.text = string.Format("{0}/3", countPlayLevel);
            animationAvatar.enabled = true;
        }
        else if (!isUnlock)
        {
            objLockLevel.SetActive(true);
            btnSelectLevel.interactable = false;
            btnNotiUnlock.interactable = true;

            objLock.SetActive(true);
            objTick.SetActive(false);
            imgAvatar.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listSprModeBossDisable[index];
            txtNumberPlayLevelBoss.text = "0/3";
            animationAvatar.enabled = false;
        }
        else
        {
            objLockLevel.SetActive(true);
            btnSelectLevel.interactable = false;
            // A completed card disables both buttons, so neither selection nor the unlock notice
            // responds.
            btnNotiUnlock.interactable = false;

            objLock.SetActive(false);
            objTick.SetActive(true);
            imgAvatar.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listSprModeBossDisable[index];
            txtNumberPlayLevelBoss.text = "3/3";
            animationAvatar.enabled = false;
        }
    }

    void OnClickBtnSelectLevelBoss()
    {
        Singleton<GameManager>.Instance.profileUser.SetCurrentLevelSelect((int)typeLevelBoss);
        Singleton<UIMainMenuController>.Instance.ShowPreStartModeBoss(true);
    }

    void OnClickBtnNotiUnlock()
    {
        string mess = Localization.Get(Singleton<GameManager>.Instance.txtCollection.dictContentPopup[TypeContentPopup.ConditionUnlockLevelBoss]);
        // The boss type's integer value fills the {0} placeholder of the localized condition text.
        string newMess = string.Format(mess, (int)typeLevelBoss);
        DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.ConditionUnlockLevelBoss, newMess, TypeButtonPopup.Blue);
    }

    public void ActiveCanvas(bool isActive)
    {
        if (canvas != null)
        {
            canvas.enabled = isActive;
        }
    }
}
