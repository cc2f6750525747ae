/*
 * Boss type that takes all its behaviour from EnemyMoveStraight and adds nothing.
 */
using UnityEngine;

public class BossN2Controller : EnemyMoveStraight
{
    public BossN2Controller()
    {
    }

}
