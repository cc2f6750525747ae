/*
 * Represents one difficulty option of a boss level, compared against the stored progress of the
 * currently selected level. Setup marks this option as current when the progress equals its enum
 * value, completed when the progress is greater and locked when it is smaller, and stores that
 * result in statusLevelMobeBoss. A click highlights only this option and loads its rewards in the
 * pre-start panel. For the current option it then shows play and records the mode; for a locked
 * one it hides play and shows a localized unlock hint.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class ElementSelectMode : MonoBehaviour
{
    [SerializeField] private Button btnSelect;
    [SerializeField] private GameObject objSelected;
    [SerializeField] private GameObject objLock;
    [SerializeField] private GameObject objCompleted;
    [SerializeField] private Text txtCount;
    [SerializeField] private TypeMode type;
    [SerializeField] private StatusLevelMobeBoss statusLevelMobeBoss;

    private void Start()
    {
        btnSelect.onClick.AddListener(OnClickBtnSelect);
    }

    public void Selected(bool isActive)
    {
        objSelected.SetActive(isActive);
    }

    public void Setup()
    {
        int level = Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(); ;
        // The current level select is used as the boss index, and the returned progress number is
        // compared with TypeMode values.
        int numberLevel = Singleton<PlayerDataManager>.Instance.GetLevelBoss(level);

        // Example: with progress 1, the option whose enum value is 1 is current, value 0 is
        // completed and value 2 is locked.
        if (numberLevel == (int)type)
        {
            objSelected.SetActive(true);
            objLock.SetActive(false);
            objCompleted.SetActive(false);
            btnSelect.interactable = true;
            // The matching option also records itself as the selected mode, so a mode is set
            // without any click.
            Singleton<GameManager>.Instance.profileUser.SetCurrentModeSelect(numberLevel);
            txtCount.text = "0" + "/" + 1;
            statusLevelMobeBoss = StatusLevelMobeBoss.UNLOCK;
        }
        else if (numberLevel > (int)type)
        {
            objSelected.SetActive(false);
            objLock.SetActive(false);
            objCompleted.SetActive(true); ;
            btnSelect.interactable = false;
            txtCount.text = 1 + "/" + 1;
            statusLevelMobeBoss = StatusLevelMobeBoss.COMPLETE;
        }
        else
        {
            objSelected.SetActive(false);
            objLock.SetActive(true);
            objCompleted.SetActive(false);
            // Locked options stay clickable so that a click can show the unlock hint.
            btnSelect.interactable = true;
            txtCount.text = 0 + "/" + 1;
            statusLevelMobeBoss = StatusLevelMobeBoss.LOCK;
        }
    }

    void OnClickBtnSelect()
    {
        // Other options' highlights are cleared before this one is set.
        Singleton<UIMainMenuController>.Instance.preStartModeBoss.HideSellected();
        objSelected.SetActive(true);
        Singleton<UIMainMenuController>.Instance.preStartModeBoss.SetUpReward((int)type);
        // Completed options are non-interactable, so clicks do not reach here for them; only
        // UNLOCK and LOCK change the play button.
        switch (statusLevelMobeBoss)
        {
            case StatusLevelMobeBoss.UNLOCK:
                Singleton<UIMainMenuController>.Instance.preStartModeBoss.btnPlay.gameObject.SetActive(true);
                Singleton<UIMainMenuController>.Instance.preStartModeBoss.txtUnlockMode.gameObject.SetActive(false);
                Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
                Singleton<GameManager>.Instance.profileUser.SetCurrentModeSelect((int)type);
                break;
            case StatusLevelMobeBoss.LOCK:
                Singleton<UIMainMenuController>.Instance.preStartModeBoss.btnPlay.gameObject.SetActive(false);
                Singleton<UIMainMenuController>.Instance.preStartModeBoss.txtUnlockMode.gameObject.SetActive(true);
                if (statusLevelMobeBoss == StatusLevelMobeBoss.LOCK)
                {
                    // A Normal option shows the Unlock_ModeEasy text and any other type shows
                    // Unlock_ModeNormal; OnLocalize applies the new key immediately.
                    if (type == TypeMode.Normal)
                    {
                        Singleton<UIMainMenuController>.Instance.preStartModeBoss.txtUnlockMode.key = Singleton<GameManager>.Instance.txtCollection.dictContentPopup[TypeContentPopup.Unlock_ModeEasy];
                        Singleton<UIMainMenuController>.Instance.preStartModeBoss.txtUnlockMode.OnLocalize();
                    }
                    else
                    {
                        Singleton<UIMainMenuController>.Instance.preStartModeBoss.txtUnlockMode.key = Singleton<GameManager>.Instance.txtCollection.dictContentPopup[TypeContentPopup.Unlock_ModeNormal];
                        Singleton<UIMainMenuController>.Instance.preStartModeBoss.txtUnlockMode.OnLocalize();
                    }
                }
                break;
            default:
                break;
        }
    }
}
