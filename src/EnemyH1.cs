/*
 * Station enemy that the player repairs instead of destroying; HP is overridden to ignore damage.
 * While the station is not fixed, CheckPlayer measures the ship's distance each update. Staying
 * close fills a progress bar over timeHelp seconds and draws a line to the ship, while leaving
 * resets progress. SetFinish then swaps in the fixed sprites, grants a coin item, score, coin, a
 * daily quest step and the repair mission count, and sets isDie. The visibility of startionTarget
 * serves as the state flag, so SetBegin and Repairing change sprites, animator and sound only on a
 * transition.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using SkyForce;

public class EnemyH1 : EnemyMoveStraight
{
    public Sprite sprStation1Fixed;
    public Sprite sprStation2Fixed;
    public Sprite sprStation1Start;
    public Sprite sprStation2Start;
    public SpriteRenderer renderStation1;
    public SpriteRenderer renderStation2;
    public GameObject startionTarget;
    public Image imgProgress;
    public Animation ani;
    [SerializeField]
    private GameObject objFoamFX;

    private float tmpTimeHelp;
    private bool isFixed = false;
    [SerializeField]
    private LineRenderer lineRenderer;
    [SerializeField]
    private Animator animatorHelp;
    [SerializeField]
    private GameObject gHelp;
    /// <summary>
    /// Seconds the ship must stay in range to finish the repair.
    /// </summary>
    private float timeHelp = 2;
    /// <summary>
    /// Compared with a squared distance, so the ship must be within about 1.73 units, the square
    /// root of 3.
    /// </summary>
    private float distanceHelp = 3;

    private void SetPosLine(Vector3 pos)
    {
        if(!lineRenderer.gameObject.activeSelf)
        {
            lineRenderer.gameObject.SetActive(true);
        }
        // The line runs from the renderer's own position to the given point; Repairing passes the
        // ship position.
        lineRenderer.SetPosition(0, lineRenderer.transform.position);
        lineRenderer.SetPosition(1, pos);
    }

    private void ResetLine()
    {
        lineRenderer.gameObject.SetActive(false);
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        lineRenderer.sortingLayerID = -1971184983;
        tmpTimeHelp = 0;
        SetBegin();
        ani.enabled = false;
        isFixed = false;
        gHelp.SetActive(true);
        int zone = Helper.currentZoneIgnoreStar();
        if(zone == 0)
        {
            objFoamFX.SetActive(true);
        }
        else
        {
            objFoamFX.SetActive(false);
        }
        
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);
        if(!isFixed)
        {
            CheckPlayer();
        }

    }

    private void CheckPlayer()
    {
        // Progress counts only while the ship object is active and in range: 1 second of 2 shows
        // half the bar.
        if (Check(transform.position, Singleton<GameController>.Instance.shipController.shipData.transformShip.position) < distanceHelp && Singleton<GameController>.Instance.shipController.gameObject.activeSelf)
        {
            tmpTimeHelp += Time.deltaTime;
            if (tmpTimeHelp > timeHelp)
            {
                SetFinish();
            }
            else
            {
                Repairing();
                setProgress(tmpTimeHelp / timeHelp);
            }
            
        }
        else
        {
            // Leaving range discards all progress, so the repair has to be done in one stay.
            tmpTimeHelp = 0;
            SetBegin();
        }
    }

    /// <summary>
    /// Squared 2D distance; z is ignored.
    /// </summary>
    private float Check(Vector3 a, Vector3 b)
    {
        return (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y);
    }

    /// <summary>
    /// Empty, so the station never takes damage or dies from hits.
    /// </summary>
    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        
    }


    public void SetFinish()
    {
        Singleton<GameController>.Instance.itemController.SpawnItem(TypeItem.Coin, transform.position);
        // With isFixed set, UpdateEnemy stops calling CheckPlayer, so the finish runs once.
        isFixed = true;
        renderStation1.sprite = sprStation1Fixed;
        renderStation2.sprite = sprStation2Fixed;
        startionTarget.SetActive(false);
        ani.enabled = true;
        RestProgress();
        gHelp.SetActive(false);
        Singleton<GameController>.Instance.shipController.shipData.gConversation.SetActive(true);


        //add score
        Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(score);

        //add coin
        Singleton<GameController>.Instance.AddCoin(coin);

        isDie = true;

        Singleton<GameManager>.Instance.profileUser.UpdateDailyQuest(SkyForce.TypeDailyQuest.Destination, 1);
        Singleton<GameController>.Instance.data.numStationsRepared++;
        Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Repair_All_BaseStation, Singleton<GameController>.Instance.data.numStationsRepared);

        Singleton<SoundManager>.Instance.StopSpecialSound();
        Singleton<SoundManager>.Instance.PlayFxSound("equip");
    }

    /// <summary>
    /// Returns to the waiting look only when startionTarget is hidden, which happens after
    /// Repairing has started or after a previous SetFinish. InitInfor therefore restores the start
    /// sprites when a previous finish hid the target.
    /// </summary>
    public void SetBegin()
    {
        if(!startionTarget.activeSelf)
        {
            renderStation1.sprite = sprStation1Start;
            renderStation2.sprite = sprStation2Start;
            startionTarget.SetActive(true);
            RestProgress();
            ResetLine();
            if(animatorHelp.gameObject.activeInHierarchy)
            {
                animatorHelp.SetBool("IsReparing", false);
            }
            Singleton<SoundManager>.Instance.StopSpecialSound();
        }
    }

    /// <summary>
    /// The first call after waiting hides the target and starts the animator and the looping sound.
    /// Every call redraws the line to the ship.
    /// </summary>
    private void Repairing()
    {
        if(startionTarget.activeSelf)
        {
            startionTarget.SetActive(false);
            if (animatorHelp.gameObject.activeInHierarchy)
            {
                animatorHelp.SetBool("IsReparing", true);
            }
            Singleton<SoundManager>.Instance.PlaySpecialSound("station", true);
        }

        SetPosLine(Singleton<GameController>.Instance.shipController.shipData.transformShip.position);
    }

    private void setProgress(float progress)
    {
        imgProgress.fillAmount = progress;
    }

    private void RestProgress()
    {
        imgProgress.fillAmount = 0;
        ResetLine();
    }
}
