/*
 * Implements IHealth with an empty HP, so hits on it change nothing.
 */
using UnityEngine;

public class ShieldEnemy : MonoBehaviour, IHealth
{
    public void HP(float atk, bool isDamagePerSecond = false, object obj = null)
    {
    }
}
