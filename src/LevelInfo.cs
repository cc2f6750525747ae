/*
 * Holds one recorded run that FakePhotonPlayer replays: ship and profile fields, time-stamped
 * lists of HP, score, item and shield events, and an optional fail time, with each t in seconds.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SkyForce;

public class EventHP
{
    public float t;
    public float h;
}
public class EventScore
{
    public float t;
    public int s;
}
public class EventItem
{
	public float t;
	public int i;
}
public class EventShield
{
    public float t;
    public int i;
}
public class EventFailed
{
    public float t;
}

public class LevelInfo
{
    public int version;
    public TypeAircraft shipType;
    public int levelShip;
    public int level;
    public int mode;
    public string name;
    public string avatarUrl;
    public PVPRank pvpRank;
    public float winRate;
    public string countryCode;
    
    public List<EventHP> eHP;
    public List<EventScore> eScore;
    public List<EventItem> eItem;
    public List<EventShield> eShield;
    public EventFailed eFailed;
    public int skin;
    /// <summary>
    /// eShield starts as an empty list rather than null, so FakePhotonPlayer.HasShieldInfo is true
    /// unless eShield is later set to null.
    /// </summary>
    public LevelInfo()
    {
        eHP = new List<EventHP>();
        eScore = new List<EventScore>();
        eItem = new List<EventItem>();
        eShield = new List<EventShield>();
    }
	public void hack_AddEventFailed(int t)
	{
        eFailed = new EventFailed();
        eFailed.t = t;
	}
}
