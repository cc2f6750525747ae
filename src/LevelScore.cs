/*
 * Serializable score for one level and one FacebookID, kept in FriendData's levelScore list.
 */
using System;

[Serializable]
public class LevelScore
{
    public string LevelName;
    public int Score;
    public string FacebookID;
}
