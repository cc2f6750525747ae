/*
 * Hazard that moves like a straight-moving enemy and uses the map's scroll speed. Depending on its
 * type, it snaps its x to the left screen edge, the right edge or 30% across the screen. It
 * ignores all damage.
 */
using UnityEngine;

public class ElectricFrence : EnemyMoveStraight
{
    public TypeElectricFrence type;

    public enum TypeElectricFrence
    {
        Horizontal_Left,
        Horizontal_Middle,
        Horizontal_Right,
        Vertical
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        // Vertical has no case here, so it keeps the position it was spawned at.
        switch (type)
        {
            case TypeElectricFrence.Horizontal_Left:
                {
                    float x = Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x;
                    transform.position = new Vector3(x, transform.position.y);
                }
                break;
            case TypeElectricFrence.Horizontal_Right:
                {
                    float x = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x;
                    transform.position = new Vector3(x, transform.position.y);
                }
                break;
            case TypeElectricFrence.Horizontal_Middle:
                {
                    // On a 1080-pixel-wide screen, screen x 324 is converted to a world x.
                    float x = Camera.main.ScreenToWorldPoint(new Vector2(0.3f * Screen.width, 0)).x;
                    transform.position = new Vector3(x, transform.position.y);
                }
                break;
        }

        moveSpeed = Singleton<GameController>.Instance.mapController.moveSpeed;
    }

    /// <summary>
    /// Left empty, so hits never reduce this hazard's hp.
    /// </summary>
    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
    }
}
