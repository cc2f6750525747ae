/*
 * A straight-moving enemy that first shows a warning marker at the top edge of the view and only
 * later appears as a rocket. InitInfor resets the warning state and schedules EndWarning by
 * Invoke. EndWarning plays the "Out" trigger and schedules SpawnRocket, which shows the rocket and
 * lets Move run. While isWarning holds, Move does nothing. A sound plays once, on the first frame
 * the rocket is inside the play bounds, and UpdateEnemy removes the enemy once it falls 6 units
 * below the bottom of the view.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyRocketK1 : EnemyMoveStraight
{
    bool isWarning;
    public Animator animator;
    public GameObject objectWarning;
    public float timeWarning = 2;
    public GameObject warningObj;
    public GameObject rocketObj;
    public GameObject shadowRocketObj;
    public int numRocketSpawn = 1;
    public Vector2 directonFlyRocket = Vector2.down;

    float totaltimeAnimEndWarning = 0.5f;
    float posYDestroy;
    bool isOnSoundRocket;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        this.isWarning = true;
        this.isOnSoundRocket = false;
        warningObj.SetActive(true);
        rocketObj.SetActive(false);
        shadowRocketObj.SetActive(false);
        objectWarning.SetActive(true);
        posYDestroy = Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).y;

        Vector3 _DOWN_RIGHT_POINT = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        // Keeps the marker's x and sets its y to the view's top edge minus half the sprite height,
        // so the marker sits just inside the top. objectWarning needs a SpriteRenderer for this
        // line to work.
        objectWarning.transform.position = new Vector2((float)objectWarning.transform.position.x, (float)_DOWN_RIGHT_POINT.y - (objectWarning.GetComponent<SpriteRenderer>().size.y / 2));
        // With timeWarning 2 and totaltimeAnimEndWarning 0.5, EndWarning runs after 1.5 s and
        // SpawnRocket runs 0.5 s later, so the rocket shows 2 s after init.
        Invoke("EndWarning", timeWarning - totaltimeAnimEndWarning);
        
    }

    protected void EndWarning()
    {
        animator.SetTrigger("Out");
        objectWarning.SetActive(false);
        Invoke("SpawnRocket", totaltimeAnimEndWarning);
    }

    protected void SpawnRocket()
    {
        isWarning = false;
        rocketObj.SetActive(true);
        shadowRocketObj.SetActive(true);
    }

    protected override void Move(Vector3 dir)
    {
        if(isWarning==true)
        {
            return;
        }
        base.Move(dir);
        transform.Translate(directonFlyRocket.normalized * moveSpeed * Time.deltaTime);
        if (!isOnSoundRocket)
        {
            // Each failed bound check returns, and the check repeats on the next frame. The bottom
            // bound is raised by 1 unit, so the sound waits until the rocket is clearly inside.
            if (transform.position.y < Singleton<GameManager>.Instance.tranSideBottom.position.y + 1)
            {
                return;
            }
            if (transform.position.y > Singleton<GameManager>.Instance.tranSideTop.position.y)
            {
                return;
            }
            if (transform.position.x < Singleton<GameManager>.Instance.tranSideLeft.position.x)
            {
                return;
            }
            if (transform.position.x > Singleton<GameManager>.Instance.tranSideRight.position.x)
            {
                return;
            }
            isOnSoundRocket = true;
            Singleton<SoundManager>.Instance.PlaySoundCustom("Laser-Ricochet-Enemy");
        }
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        Move(dir);
        if (isCheckEnemyShoot() == true)
        {
            Shoot();
        }
        if (transform.position.y < posYDestroy - 6)
        {
            Singleton<GameController>.Instance.RemoveEnemy(this);
        }
        DamagePerSecond();
    }
}
