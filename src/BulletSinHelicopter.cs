/*
 * An enemy bullet whose visual child g stays hidden for timeHide seconds after each enable and
 * then appears, while the base movement runs from the first frame.
 */
using UnityEngine;

public class BulletSinHelicopter : EnemyBullet
{
    public GameObject g;
    public float timeHide;

    float tmpTime;
    bool isStart;

    void OnEnable()
    {
        isStart = true;
        tmpTime = 0;
        g.SetActive(false);
    }

    public override void UpdateMove()
    {
        ShowBullet();
        base.UpdateMove();
    }

    private void ShowBullet()
    {
        if (isStart)
        {
            // The timer only advances while isStart is true, so the reveal happens once per
            // enable.
            tmpTime += Time.deltaTime;
            if (tmpTime > timeHide)
            {
                g.SetActive(true);
                isStart = false;
                tmpTime = 0;
            }
        }
    }
}
