/*
 * Opens and closes two endless-mode panels, a prestart panel and a reward claim panel, building
 * each from its prefab path through the controller on first show and reusing it afterwards. Each
 * show pushes a callback onto the close stack that hides the panel again, and each hide pops that
 * stack. Init must run before the first show.
 */
using UnityEngine;

public class UIEndless : MonoBehaviour
{
    public PrestartEndlessMode prestartEndlessMode { get; set; }
    public ClaimRewardEndlessPanel claimRewardEndless { get; set; }

    UIMainMenuController controller;

    public void Init(UIMainMenuController _controller) {
        controller = _controller;
    }

    public void ShowPrestartEndlessPanel(bool isShow)
    {
        if (isShow)
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10);
            GameManager.Instance.m_objectCloseStack.Push(() =>
            {
                ShowPrestartEndlessPanel(false);
            });
            if (prestartEndlessMode == null)
            {
                // Only the first show creates the panel, so later shows keep its previous state.
                var panel = controller.CreateLayer("UI/UIChooseMap/CanvasPreStartEndless");
                prestartEndlessMode = panel.GetComponent<PrestartEndlessMode>();
            }

            GameManager.Instance.endlessModeController.CheckResetRewardEndlessMode();
            SingletonUICanvas<WaitingCanvas>.Instance.Hide();
        }
        else
        {
            GameManager.Instance.PopStack();
        }
        // Hiding expects the panel to have been shown before, since only the show branch creates
        // it.
        prestartEndlessMode.Show(isShow, false);
    }

    public void ShowClaimRewardPanel(bool isShow, RewardEndlessConfig data = null, int indexEpic = 0)
    {
        if (isShow)
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10);
            GameManager.Instance.m_objectCloseStack.Push(() =>
            {
                ShowClaimRewardPanel(false);
            });
            if (claimRewardEndless == null)
            {
                var panel = controller.CreateLayer("UI/UIChooseMap/CanvasRewardEndless");
                claimRewardEndless = panel.GetComponent<ClaimRewardEndlessPanel>();
            }
            // SetInfo runs before Show, so the panel opens with the given epic index and config.
            claimRewardEndless.SetInfo(indexEpic, data);
            SingletonUICanvas<WaitingCanvas>.Instance.Hide();
        }
        else
        {
            GameManager.Instance.PopStack();
        }
        claimRewardEndless.Show(isShow, false);
    }
}
