/*
 * Plain data holder for a quest's type, progress and claimed flag.
 */
using UnityEngine;

public class DataProgressQuestSync
{
    public int type;

    public int progress;

    public bool isClaimed;

}
