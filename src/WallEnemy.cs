/*
 * Places a wall at the left edge, right edge or middle of the screen, scrolling with the map and
 * taking no damage. Side walls move their animation child back and forth every T seconds, while
 * the middle wall stays still. The wall is removed once it is 2 units below the bottom marker.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class WallEnemy : ElectricFrence
{
    protected float timer;

    [SerializeField]
    protected GameObject animation;

    private bool isOscillating;

    /// <summary>
    /// Sign of the next tween target: -1 for a left wall and 1 for a right wall, flipped after each
    /// tween.
    /// </summary>
    private int isLeft;
    
    public float T = 5;

	[SerializeField]
    protected float timeOscillate = 4;
    
    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);

        switch (type)
        {
            case TypeElectricFrence.Horizontal_Left:
                var widthL = Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x;
                transform.position = new Vector3(widthL, transform.position.y);
                // Insets the animation 1.1 units toward the screen center from the edge where the
                // wall sits.
                animation.transform.localPosition = new Vector3(1.1f, 0, 0);
                isLeft = -1;
                break;
            
            case TypeElectricFrence.Horizontal_Right:
                var widthR = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x;
                transform.position = new Vector3(widthR, transform.position.y);
                animation.transform.localPosition = new Vector3(-1.1f, 0, 0);
                isLeft = 1;
                break;
            
            case TypeElectricFrence.Horizontal_Middle:
                var widthM = Camera.main.ScreenToWorldPoint(new Vector2(0.5f * Screen.width, 0)).x;
                transform.position = new Vector3(widthM, transform.position.y);
                break;
        }

        // Scrolls at the map's speed so the wall keeps its place on the background.
        moveSpeed = Singleton<GameController>.Instance.mapController.moveSpeed;
        
        isOscillating = false;
    }

    protected override void Shoot()
    {
        if (type == TypeElectricFrence.Horizontal_Middle) return;
        // The timer does not run while a tween plays, so one cycle takes T plus timeOscillate
        // seconds.
        if (isOscillating) return;
        timer += Time.deltaTime;

        if (timer >= T)
        {
            // For a left wall, the animation goes to x = -2 (2 times -1), then back to 1.1, and
            // repeats; for a right wall it goes to 2, then to -1.1. Each pass pushes the animation
            // 2 units outward past the edge and then back to its inset start.
            float dis = 1.1f;

            if (type == TypeElectricFrence.Horizontal_Left)
            {
                if (isLeft < 0)
                    dis = 2f;
            }
            else
            {
                if (isLeft > 0)
                    dis = 2f;
            }
            
            
            
            animation.transform.DOLocalMoveX(dis*isLeft, timeOscillate).OnComplete(()=>
            {
                isOscillating = false;
            });
            timer = 0;
            isOscillating = true;
            isLeft *= -1;
        }
    }

    /// <summary>
    /// Left empty, so the wall cannot be damaged or destroyed by attacks.
    /// </summary>
    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        Move(dir);
        Shoot();
        
        if (transform.position.y < Singleton<GameManager>.Instance.tranSideBottom.position.y - 2f)
        {
            Singleton<GameController>.Instance.RemoveEnemy(this);
        }
    }
}
