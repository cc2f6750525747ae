/*
 * Singleton scene UI that hooks up the tap-to-start button in Start. Tapping switches the state
 * machine to InGame and hides the button. Replay reloads the GamePlay scene, and both ShowUIWin
 * and ShowUILose activate the win controller object.
 */
using SkyForce;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIIngame : Singleton<UIIngame>
{
    public Button btTapToStart;
    public UIWinController uiWinController;

    private void Start()
    {
        InitUI();
    }
    public void InitUI()
    {
        btTapToStart.onClick.AddListener(TapToStart);

        uiWinController.Init();
    }

    public void TapToStart()
    {
        Singleton<GameController>.Instance.fsmController.ChangeState(GameState.InGame);
        btTapToStart.gameObject.SetActive(false);
    }
    public void Replay()
    {
        SceneManager.LoadScene("GamePlay");
    }
    public void ShowUIWin()
    {
        uiWinController.gameObject.SetActive(true);
    }
    public void ShowUILose()
    {
        uiWinController.gameObject.SetActive(true);
    }
}
