/*
 * Runs a boss's attacks as a repeating shuffled order. InitInfor lets a subclass fill
 * allAtateAttack through SetUpStateAttack and then shuffles it. ChangeStateAttack steps through
 * the list and reshuffles each time it wraps, so every listed attack is used once per round.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
public class BossAttackSequen : BossH
{
    protected List<int> allAtateAttack;
    protected int currentStateAttack;
    protected int numStateAttack;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        SetUpStateAttack();
        DisruptiveStateAttack();
    }

    /// <summary>
    /// Subclasses call this first, then append their attack ids. It leaves an empty list at index
    /// 0, which the shuffle leaves unchanged.
    /// </summary>
    protected virtual void SetUpStateAttack()
    {
        if(allAtateAttack == null){
            allAtateAttack = new List<int>();
        }else{
            allAtateAttack.Clear();
        }
        currentStateAttack = 0;
    }

    /// <summary>
    /// Swaps two random positions once per entry; Random.Range with ints excludes the upper bound,
    /// so both indices are always in range.
    /// </summary>
    protected void DisruptiveStateAttack()
    {
        for(int i = 0; i < allAtateAttack.Count; i++){
            int random = Random.Range(0, allAtateAttack.Count);
            int random2 = Random.Range(0, allAtateAttack.Count);
            int tmp = allAtateAttack[random];
            allAtateAttack[random] = allAtateAttack[random2];
            allAtateAttack[random2] = tmp;
        }
    }

    protected virtual void ChangeStateAttack(){
        currentStateAttack++;
        if(currentStateAttack >= allAtateAttack.Count){
            currentStateAttack = 0;
            DisruptiveStateAttack();
        }
    }
}
