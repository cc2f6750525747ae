/*
 * Decides when each tutorial step appears and highlights its target object. Each public check
 * first returns early unless isReal is set. It then asks a private check that reads the reached
 * level and done flags from PlayerDataManager. When that check returns false, ShowTutorial points
 * the view's camera, moves the overlay and gives the target object its own sorted Canvas and
 * GraphicRaycaster so it can draw and take input apart from its parent. Showing sets
 * GameManager.isNoBack and hiding clears it. SetDoneTutorial stores a step's flag and logs it.
 */
using SkyForce;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class TutorialController : MonoBehaviour
{
    public TutorialView tutorialView;
    /// <summary>
    /// These flags are kept in memory only through their getters and setters. They are never
    /// written to PlayerDataManager and none of the checks read them.
    /// </summary>
    private bool isRunTutorialCompleteLevel1;
    private bool isRunTutorialCompleteLevel2;
    private bool isRunTutUpgrade;
    Canvas canavs;
    GraphicRaycaster graphicRaycaster;
    public bool isReal;

    public void Init()
    {

    }

    /// <summary>
    /// RemoveCanvas runs first so the previous target's added components are destroyed before
    /// another object is lifted. The hide path also runs it, so the highlighted object goes back to
    /// its parent's sorting.
    /// </summary>
    public void ShowTutorial(bool isShow = false, Camera mainCamera = null, Vector3 posTut = default, GameObject obj = null, Vector3 rotationHand = default, Vector3 localScale = default)
    {
        if (isShow)
        {
            RemoveCanvas();
            tutorialView.SetUpCanvas(mainCamera);
            tutorialView.SetPositionTutorial(posTut, rotationHand, localScale);
            AddCanvas(obj);
            Singleton<GameManager>.Instance.isNoBack = true;
        }
        else
        {
            RemoveCanvas();
            Singleton<GameManager>.Instance.isNoBack = false;
        }
        tutorialView.Show(isShow);
    }

    /// <summary>
    /// overrideSorting makes this nested canvas use its own sortingLayerID and sortingOrder instead
    /// of the parent's. The added GraphicRaycaster lets UI clicks reach the object while it is
    /// lifted. obj must not be null.
    /// </summary>
    public void AddCanvas(GameObject obj)
    {
        canavs = obj.AddComponent<Canvas>();
        canavs.overrideSorting = true;
        canavs.sortingLayerID = 387524377;
        canavs.sortingOrder = 1;
        graphicRaycaster = obj.AddComponent<GraphicRaycaster>();
    }

    /// <summary>
    /// Only the most recently added Canvas/GraphicRaycaster pair is tracked. Calling AddCanvas
    /// twice without a removal leaves the first pair in place.
    /// </summary>
    public void RemoveCanvas()
    {
        if (canavs != null)
        {
            Destroy(graphicRaycaster);
            Destroy(canavs);
        }
    }

    public void CheckShowTutorialStartGame(Camera mainCamera, Vector3 posTut, GameObject obj, Vector3 rotationHand, Vector3 localScale)
    {
        if (!isReal) return;
        if (CheckRunStartTutorial() == false)
        {
            ShowTutorial(true, mainCamera, posTut, obj, rotationHand, localScale);
        }
    }

    /// <summary>
    /// The sense is inverted: false means the tutorial is due. For example, with level reached 1
    /// and flag 0 unset it returns false and the tutorial shows. At level 2 it returns true and the
    /// tutorial is skipped.
    /// </summary>
    private bool CheckRunStartTutorial()
    {
        if (Singleton<PlayerDataManager>.Instance.GetLevelReached() == 1 && Singleton<PlayerDataManager>.Instance.GetDoneTutorial(0) == false)
        {
            return false;
        }
        return true;
    }

    public bool IsRunTutorialCompleteLvl2()
    {
        return isRunTutorialCompleteLevel2;
    }

    public void SaveDoneTutorialCompleteLvl2(bool isDone)
    {
        isRunTutorialCompleteLevel2 = isDone;
    }

    public void CheckShowTutorialCompleteLvl2(Camera mainCamera, Vector3 posTut, GameObject obj, Vector3 rotationHand, Vector3 localScale)
    {
        // Hides any current tutorial before the isReal and due checks, so a leftover overlay is
        // cleared even when nothing new is shown.
        ShowTutorial(false, null, Vector3.zero, null, Vector3.zero, Vector3.zero);
        if (!isReal) return;
        if (CheckRunTutorialCompleteLevel2() == false)
        {
            ShowTutorial(true, mainCamera, posTut, obj, rotationHand, localScale);
        }
    }

    private bool CheckRunTutorialCompleteLevel2()
    {
        // The step is due only at level 2 when flag 1 (the upgrade step) is done and flag 2 is
        // not, so it follows the upgrade tutorial.
        if (Singleton<PlayerDataManager>.Instance.GetLevelReached() == 2 && Singleton<PlayerDataManager>.Instance.GetDoneTutorial(2) == false && Singleton<PlayerDataManager>.Instance.GetDoneTutorial(1))
        {
            return false;
        }
        return true;
    }

    public bool IsRunTutUpgradeAircraft()
    {
        return isRunTutUpgrade;
    }

    public void SaveDoneTutUpgradeAircraft(bool isDone)
    {
        isRunTutUpgrade = isDone;
    }

    /// <summary>
    /// Returns true only when the tutorial was actually shown, so the caller can branch on it.
    /// </summary>
    public bool CheckShowTutUpgradeAircraft(Camera mainCamera, Vector3 posTut, GameObject obj, Vector3 rotationHand, Vector3 localScale)
    {
        if (!isReal) return false;
        if (CheckRunTutUpgradeAircraft() == false)
        {
            ShowTutorial(true, mainCamera, posTut, obj, rotationHand, localScale);
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool CheckRunTutUpgradeAircraft()
    {
        // Due at level 2 while flag 1 is unset. It shares its level with the level-2 completion
        // step, which waits for this flag.
        if (Singleton<PlayerDataManager>.Instance.GetLevelReached() == 2 && Singleton<PlayerDataManager>.Instance.GetDoneTutorial(1) == false)
        {
            return false;
        }
        return true;
    }

    public bool CheckShowTutEquipAE(Camera mainCamera, Vector3 posTut, GameObject obj, Vector3 rotationHand, Vector3 localScale)
    {
        if (!isReal) return false;
        if (CheckRunTutEquipAE() == false)
        {
            ShowTutorial(true, mainCamera, posTut, obj, rotationHand, localScale);
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool CheckRunTutEquipAE()
    {
        // Due only at level 3 while flag 3 is unset.
        if (Singleton<PlayerDataManager>.Instance.GetLevelReached() == 3 && Singleton<PlayerDataManager>.Instance.GetDoneTutorial(3) == false)
        {
            return false;
        }
        return true;
    }

    public void SetDoneTutorial(TypeTutorial type)
    {
        // The enum's integer value is used as the flag index, the same index that the checks read
        // as 0 to 3.
        Singleton<PlayerDataManager>.Instance.SaveDoneTutorial((int)type, true);
        Analytics.LogTutorial(type.ToString());
    }

    public bool CheckDoneAllTutorials()
    {
        // True only when flags 0 through 3 are all set.
        if (Singleton<PlayerDataManager>.Instance.GetDoneTutorial(2) && Singleton<PlayerDataManager>.Instance.GetDoneTutorial(3) && Singleton<PlayerDataManager>.Instance.GetDoneTutorial(0) && Singleton<PlayerDataManager>.Instance.GetDoneTutorial(1))
        {
            return true;
        }
        return false;
    }
}
