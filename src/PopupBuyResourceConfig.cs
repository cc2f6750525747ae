/*
 * Amounts and matching float multipliers for coin, gear, gas and nut in a purchase popup, set by
 * defaultConfig or read from JSON.
 */
using PlayFab;
using PlayFab.ClientModels;
using Newtonsoft.Json;
using UnityEngine;

public class PopupBuyResourceConfig
{
    public int xCoin; // coin
    public int xGear;
    public int xGas;
    public int xNut;
    public float pCoin; //% gem
    public float pGear;
    public float pNut;
    public float pGas;
    

    public PopupBuyResourceConfig()
    {
    }
}
