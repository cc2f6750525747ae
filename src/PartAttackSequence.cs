/*
 * Holds a shuffled list of integer attack ids for an enemy part and steps through it one attack at
 * a time. After the base part setup, InitPartEnemy clears the list through SetUpStateAttack, which
 * subclasses override to add their ids after calling the base, and then shuffles it.
 * ChangeStateAttack reshuffles each time the list is used up.
 */
using System.Collections.Generic;
using UnityEngine;


public class PartAttackSequence : PartEnemy
{
    protected List<int> allAtateAttack;
    protected int currentStateAttack = 0;

    protected int numStateAttack;

    public override void InitPartEnemy(EnemyController enemy)
    {
        base.InitPartEnemy(enemy);
        
        SetUpStateAttack();
        DisruptiveStateAttack();
    }

    protected virtual void SetUpStateAttack()
    {
        // The list is reused across inits, so cleared instead of reallocated.
        if(allAtateAttack==null)
            allAtateAttack = new List<int>();
        else
        {
            allAtateAttack.Clear();
        }
        
        currentStateAttack = 0;
    }

    protected void DisruptiveStateAttack()
    {
        // Does Count random pair swaps; an empty list is left as is.
        for (int i = 0; i < allAtateAttack.Count; i++)
        {
            int randomIndex = Random.Range(0, allAtateAttack.Count);
            int randomIndex2 = Random.Range(0, allAtateAttack.Count);
            int tmp = allAtateAttack[randomIndex];
            allAtateAttack[randomIndex] = allAtateAttack[randomIndex2];
            allAtateAttack[randomIndex2] = tmp;
        }
    }

    protected virtual void ChangeStateAttack()
    {
        currentStateAttack++;
        // Also handles an empty list: the index goes to 1, which is at least 0, and is set back to
        // 0.
        if (currentStateAttack >= allAtateAttack.Count)
        {
            currentStateAttack = 0;
            DisruptiveStateAttack();
        }

    }
}
