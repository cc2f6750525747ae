/// <summary>
/// Groups several small enums for boss and enemy attack phases, movement steps and bullet kinds;
/// all are numbered implicitly except TypeAttackSpider, whose explicit values run from zero to six.
/// </summary>
public enum StateAttackQ1
{
    Move_Start,
    Hand1_Attack,
    Hand2_Attack,
    Hand3_Attack,
    Gun_Small_Attack,
    Body_Attack,
}

public enum TypeAttackSpider
{
    Gird_Electric = 0,
    Gun_Bomb = 1,
    Gun_Laze = 2,
    Gun_Poison = 3,
    Gun_Rocket = 4,
    Spawn_Spider = 5,
    Move_Start = 6,
}

public enum StateShoot
{
    Move_Left_1,
    Move_Right,
    Move_Left_2,
    Idle,
    Finished,
}

public enum StateMoveAttackStraight
{
    Move_Straight,
    Move_Hor,
    Move_Finished,
}

public enum StateMoveAttackHand
{
    Move_corner,
    Move_Right,
    Move_Left,
    Move_Finished,
}

public enum TypeAttack : byte
{
    MoveAttack,
    MoveToPlayer,
    SpawnBomb,
    Shoot,
    /// <summary>
    /// AttackV3 aliases Shoot, so both equal 3 and compare equal.
    /// </summary>
    AttackV3 = Shoot,
}

public enum TypeBullet : byte
{
    Bullet_Circle,
    Bullet_Eddy,
    SqawnEnemy
}

public enum TypeBulletEnemyInvisible : byte
{
    Rocket,
    Snake,
}
