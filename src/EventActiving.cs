using System;

/// <summary>
/// One live event as the server config sets it (times, play and buy limits, diamond prices), plus
/// the counters and countdowns the game keeps for it while it runs.
/// </summary>
[Serializable]
public class EventActiving
{
    public int id;
    public TypeEventGame typeEvent;
    public StateEvenGame state;
    /// <summary>
    /// Start and end, parsed with DateTime.Parse.
    /// </summary>
    public string timeStart;
    public string timeEnd;
    public int numMaxPlay;
    public int numMaxBuyTurnPlay;
    public int startDiamodBuy;
    public int numAddDiamod;
    /// <summary>
    /// Hours after the start at which the diamond exchange opens.
    /// </summary>
    public double timeToChangeDiamod;
    public float timeLifeExchange = 168;
    public int numTurnChangeDiamod;
    public bool isCanChangeDiamod;
    public int numChangedDiamod;
    public int numPlayPass;
    public int numBuyTurnPlay;
    public float timeLeftEndEvent;
    public float timeLeftResetBuyItem;
    public float timeLeftResetBuyTurn;

    public string timeLeftResetBuyItem_Text
    {
        get
        {
            string text = string.Empty;
            TimeManager.ShowTimeOnlyDay(ref text, (long)timeLeftResetBuyItem);
            return text;
        }
    }
}
