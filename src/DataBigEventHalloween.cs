/*
 * Holds a snapshot of the Halloween event's saved progress so it can be moved between
 * ObscuredPrefs and another store. UpData copies several values out of prefs into the public
 * fields: the pumpkin count, the purchase counters, the play pass, eleven exchange counters and
 * four time strings. DownloadData writes the same fields back under the same keys. Both methods
 * must list the exchange items in the same order, because the array position is the only link
 * between a slot and its pref key.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using SkyForce;

public class DataBigEventHalloween
{
    /// <summary>
    /// Read through PlayerDataManager in UpData but written straight to the "Punkin" pref in
    /// DownloadData.
    /// </summary>
    public int numPunkin;

    public int turnBoughtItem;

    public int turnBoughtItemTurnPlay;

    public int playPass;

    /// <summary>
    /// Eleven exchange counters; the slot order follows the TypeItemResultExchange members listed
    /// in UpData and must match DownloadData.
    /// </summary>
    public int[] exchangeeds;

    public string timeResetBuyItem;

    public string timeBoughtItem;

    public string timeResetBuyTurn;

    public string timeBoughtTurn;

   
    public DataBigEventHalloween()
    {
        
    }

    /// <summary>
    /// Overwrites every field from prefs and replaces any existing exchangeeds array with a new
    /// one.
    /// </summary>
    public void UpData()
    {
        numPunkin = Singleton<PlayerDataManager>.Instance.GetPunkin();
        // Keys are the enum member name plus a suffix, so this one is "Halloween_TurnBoughtItem";
        // a missing key gives 0.
        turnBoughtItem = ObscuredPrefs.GetInt(TypeEventGame.Halloween.ToString() + "_TurnBoughtItem", 0);
        turnBoughtItemTurnPlay = ObscuredPrefs.GetInt(TypeEventGame.Halloween.ToString() + "_TurnBoughtTurnPlay", 0);
        playPass = ObscuredPrefs.GetInt(TypeEventGame.Halloween.ToString() + "_PlayPass");
        exchangeeds = new int[11];
        // Key is "Halloween_" plus the enum member name, for example "Halloween_Gear" for slot 8.
        exchangeeds[0] = ObscuredPrefs.GetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_DarkBatAircraft);
        exchangeeds[1] = ObscuredPrefs.GetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_TR15);
        exchangeeds[2] = ObscuredPrefs.GetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_EagleAircraft);
        exchangeeds[3] = ObscuredPrefs.GetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_HawkT2);
        exchangeeds[4] = ObscuredPrefs.GetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_SwallowAircraft);
        exchangeeds[5] = ObscuredPrefs.GetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_LarkAircraft);
        exchangeeds[6] = ObscuredPrefs.GetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_LinnetAircraft);
        exchangeeds[7] = ObscuredPrefs.GetInt("Halloween_" + TypeItemResultExchange.coin);
        exchangeeds[8] = ObscuredPrefs.GetInt("Halloween_" + TypeItemResultExchange.Gear);
        exchangeeds[9] = ObscuredPrefs.GetInt("Halloween_" + TypeItemResultExchange.Nut);
        exchangeeds[10] = ObscuredPrefs.GetInt("Halloween_" + TypeItemResultExchange.GasTank);


        // Time values are kept as raw strings; an absent key gives an empty string.
        timeResetBuyItem = ObscuredPrefs.GetString(TypeEventGame.Halloween.ToString() + "_TimeReset", string.Empty);

        timeBoughtItem = ObscuredPrefs.GetString(TypeEventGame.Halloween.ToString() + "_Timebought", string.Empty);

        timeResetBuyTurn = ObscuredPrefs.GetString(TypeEventGame.Halloween.ToString() + "_TimeResetTurnPlay", string.Empty);

        timeBoughtTurn = ObscuredPrefs.GetString(TypeEventGame.Halloween.ToString() + "_TimeboughtTurnPlay", string.Empty);
    }

    /// <summary>
    /// The reverse of UpData. Every key it touches is overwritten, so call it only once the fields
    /// hold the values to keep.
    /// </summary>
    public void DownloadData()
    {
        ObscuredPrefs.SetInt("Punkin", numPunkin);      
        ObscuredPrefs.SetInt(TypeEventGame.Halloween.ToString() + "_TurnBoughtItem", turnBoughtItem);
        ObscuredPrefs.SetInt(TypeEventGame.Halloween.ToString() + "_TurnBoughtTurnPlay", turnBoughtItemTurnPlay);
        ObscuredPrefs.SetInt(TypeEventGame.Halloween.ToString() + "_PlayPass", playPass);


        // Both branches store a string, so a null or empty field clears the saved value to an
        // empty string instead of leaving the old one; the same holds for the three time keys
        // below.
        if(!string.IsNullOrEmpty(timeResetBuyItem))
        {
            ObscuredPrefs.SetString(TypeEventGame.Halloween.ToString() + "_TimeReset", timeResetBuyItem);
        }
        else
        {
            ObscuredPrefs.SetString(TypeEventGame.Halloween.ToString() + "_TimeReset", string.Empty);
        }

        if (!string.IsNullOrEmpty(timeBoughtItem))
        {
            ObscuredPrefs.SetString(TypeEventGame.Halloween.ToString() + "_Timebought", timeBoughtItem);
        }
        else
        {
            ObscuredPrefs.SetString(TypeEventGame.Halloween.ToString() + "_Timebought", string.Empty);
        }

        if (!string.IsNullOrEmpty(timeResetBuyTurn))
        {
            ObscuredPrefs.SetString(TypeEventGame.Halloween.ToString() + "_TimeResetTurnPlay", timeResetBuyTurn);
        }
        else
        {
            ObscuredPrefs.SetString(TypeEventGame.Halloween.ToString() + "_TimeResetTurnPlay", string.Empty);
        }

        if (!string.IsNullOrEmpty(timeBoughtTurn))
        {
            ObscuredPrefs.SetString(TypeEventGame.Halloween.ToString() + "_TimeboughtTurnPlay", timeBoughtTurn);
        }
        else
        {
            ObscuredPrefs.SetString(TypeEventGame.Halloween.ToString() + "_TimeboughtTurnPlay", string.Empty);
        }
        // If exchangeeds is null or has fewer than 11 slots, the exception is logged and the
        // remaining exchange writes are skipped. The counters and times above are already saved by
        // then.
        try
        {
            ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_DarkBatAircraft, exchangeeds[0]);
            ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_TR15, exchangeeds[1]);
            ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_EagleAircraft, exchangeeds[2]);
            ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_HawkT2, exchangeeds[3]);
            ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_SwallowAircraft, exchangeeds[4]);
            ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_LarkAircraft, exchangeeds[5]);
            ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.Frag_Ship_LinnetAircraft, exchangeeds[6]);
            ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.coin, exchangeeds[7]);
            ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.Gear, exchangeeds[8]);
            ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.Nut, exchangeeds[9]);
            ObscuredPrefs.SetInt("Halloween_" + TypeItemResultExchange.GasTank, exchangeeds[10]);
        }
        catch (System.Exception ex)
        {
            Debug.LogError("dataevent" + ex);
        }
        
    }
}
