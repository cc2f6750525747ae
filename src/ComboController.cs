/*
 * Counts enemy kills into a combo. Each SetNumberEnemyDie call adds kills, shows the counter,
 * restarts the idle timer and shows a combo text and score at milestones. Update only ticks after
 * SetCheckCombo(true) has been called. After timeResetCombo seconds with no kill, it clears the
 * count, the flag and the view, so the flag must be set again before timing restarts.
 */
using UnityEngine;

public class ComboController : MonoBehaviour
{
    [SerializeField] ComboView comboView;
    GameController gameController;
    int numberEnemyDie;
    bool isStartCheckCombo;
    float time;

    public void Init(GameController _controller)
    {
        gameController = _controller;
    }

    private void Update()
    {
        if (!GetCheckCombo())
            return;
        time += Time.deltaTime;
        // time goes back to zero on every kill, so this fires only after a stretch with no kills.
        if (time > Singleton<GameManager>.Instance.dataPlayer.timeResetCombo)
            RestEnemyDie();
    }

    void ShowCombo()
    {
        int numEnemyDied = GetNumberEnemyDie();
        // Tiers 0 to 4 show at exactly 10, 20, 30, 40 and 50 kills, then tier 4 again at 60, 70
        // and so on. Only exact counts match, so a jump from 8 to 11 shows nothing.
        if (numEnemyDied > 50)
        {
            if ((numEnemyDied - 50) % 10 == 0)
            {
                comboView.ShowTextCombo(4);
                gameController.uiController.topUIPanel.ShowScore(Singleton<GameManager>.Instance.dataPlayer.listScoreCombo[4]);
            }
        }
        else
        {
            switch (numEnemyDied)
            {
                case 10:
                    comboView.ShowTextCombo(0);
                    gameController.uiController.topUIPanel.ShowScore(Singleton<GameManager>.Instance.dataPlayer.listScoreCombo[0]);
                    break;
                case 20:
                    comboView.ShowTextCombo(1);
                    gameController.uiController.topUIPanel.ShowScore(Singleton<GameManager>.Instance.dataPlayer.listScoreCombo[1]);
                    break;
                case 30:
                    comboView.ShowTextCombo(2);
                    gameController.uiController.topUIPanel.ShowScore(Singleton<GameManager>.Instance.dataPlayer.listScoreCombo[2]);
                    break;
                case 40:
                    comboView.ShowTextCombo(3);
                    gameController.uiController.topUIPanel.ShowScore(Singleton<GameManager>.Instance.dataPlayer.listScoreCombo[3]);
                    break;
                case 50:
                    comboView.ShowTextCombo(4);
                    gameController.uiController.topUIPanel.ShowScore(Singleton<GameManager>.Instance.dataPlayer.listScoreCombo[4]);
                    break;
            }
        }
    }

    public int GetNumberEnemyDie()
    {
        return numberEnemyDie;
    }

    public void SetNumberEnemyDie(int count)
    {
        numberEnemyDie += count;
        ShowCombo();
        comboView.ActiveShowCombo(true);
        comboView.SetTextCombo(numberEnemyDie);
        time = 0;
    }

    void RestEnemyDie()
    {
        numberEnemyDie = 0;
        isStartCheckCombo = false;
        comboView.ActiveShowCombo(false);
        time = 0;
    }

    public void SetCheckCombo(bool isCheck)
    {
        isStartCheckCombo = isCheck;
    }

    bool GetCheckCombo()
    {
        return isStartCheckCombo;
    }
}
