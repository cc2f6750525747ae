/*
 * Makes an L2_1 part orbit its parent's position at speedRotate degrees per second, with a shadow
 * kept at a fixed local offset. Its UpdateEnemy only moves, so it never approaches the player or
 * attacks.
 */
using UnityEngine;

public class PartEnemyL2_2 : PartEnemyL2_1
{
    [SerializeField]
    Transform shadow;
    /// <summary>
    /// A separate field from the base class's private speedRotate; it sets the orbit speed only.
    /// </summary>
    [SerializeField]
    float speedRotate = 20;

    float offsetX = 0.8f;
    float offsetY = 0.7f;
    Vector3 tmp = Vector3.zero;

    public override void InitPartEnemy(EnemyController enemy)
    {
        base.InitPartEnemy(enemy);
        shadow.gameObject.SetActive(true);
    }

    protected override void Move(Vector3 dir)
    {
        base.Move(dir);
        // The angle is in degrees, so at 20 per second one full orbit takes 18 seconds.
        this.transform.RotateAround(enemyController.transform.position, Vector3.forward, Time.deltaTime * speedRotate);
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        Move(dir);
        // Places the shadow 0.8 units left of and 0.7 units below the part's local position.
        tmp.x = transform.localPosition.x - offsetX;
        tmp.y = transform.localPosition.y - offsetY;
        shadow.localPosition = tmp;
    }

    protected override void Die()
    {
        shadow.gameObject.SetActive(false);
        base.Die();
    }
}
