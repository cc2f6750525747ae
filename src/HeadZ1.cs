/*
 * Zeroes the weight of layer 3 on the linked boss's head animator.
 */
using UnityEngine;

public class HeadZ1 : MonoBehaviour
{
    public MiniBossZ1Controller boss;

    public void StopAttackHead()
    {
        boss.animHead.SetLayerWeight(3, 0f);
    }
}
