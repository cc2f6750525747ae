/*
 * Flips a card to reveal a score. openCard squashes the card's X scale to zero in 0.1 s, swaps the
 * question mark for "+score" at that midpoint, scales back to one in 0.1 s, then calls
 * completedAction, which must not be null.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[Singleton("Pvp/PVP_LuckyCard")]
public class PVP_LuckyCard : SingletonUICanvas<PVP_LuckyCard>
{
    public GameObject Card;
    public GameObject questionMark;

    public Text Score;

    public void openCard(int score ,System.Action completedAction){

        Card.transform.DOScaleX(0, 0.1f).SetEase(Ease.OutSine).OnComplete(() =>
        {
            questionMark.SetActive(false);
            Score.gameObject.SetActive(true);
            Score.text = "+" + score; 
            Card.transform.DOScaleX(1, 0.1f).SetEase(Ease.InSine).OnComplete(() =>
            {
                  completedAction();
            }
            );
        }
        );
    }

        
}
