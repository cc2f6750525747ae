/*
 * Sets up one cell of a level grid. SetUpLevel stores the level number and shows either the lock
 * or the select button, adding a star count only for unlocked levels with at least one star.
 * Clicking records the level as the current selection and opens the choose-level panel.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class ElementLevel : MonoBehaviour
{
    public Button btnSelectLevel;
    [SerializeField] private GameObject objLockLevel;
    [SerializeField] private GameObject objParentStar;
    [SerializeField] private Text txtStar;
    [SerializeField] private Text txtLevel;
    private int level;

    private void Start()
    {
        btnSelectLevel.onClick.AddListener(OnClickSelectLevel);
    }

    private void OnClickSelectLevel()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<GameManager>.Instance.profileUser.SetCurrentLevelSelect(level);
        Singleton<UIMainMenuController>.Instance.OpenPanelChooseLevel();
    }

    public void SetUpLevel(bool isUnlockLevel, int numStar, int _level)
    {
        level = _level;
        txtLevel.text = string.Empty + level;
        objLockLevel.SetActive(!isUnlockLevel);
        btnSelectLevel.gameObject.SetActive(isUnlockLevel);
        // The star badge is hidden first so a reused cell does not keep an earlier count.
        objParentStar.SetActive(false);
        if (isUnlockLevel && numStar > 0)
        {
            objParentStar.SetActive(true);
            txtStar.text = "x" + numStar;
        }
    }
}
