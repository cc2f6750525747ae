using System;

// AppsFlyer conversion data, published by SpaceXServices when it arrives.
public class ConversionMessage
{
    public string Data;
}

// The purchase report sent to the studio's in-app verify endpoint.
[Serializable]
public class AppsflyerIAP
{
    public string appsflyer_id;
    public string eventName;
    public string af_events_api;
    public string idfa;
    public string ip;
    public string eventTime;
    public string eventValue;
    public string eventCurrency;
    public string bundle_id;
    public string advertising_id;
    public float price;
    public string product_name;
    public int coin;
    public int gem;
    public int login_day;
    public int level_easy;
    public int level_normal;
    public int level_hard;
    public string screen;
    public int version_code;
    public string product_id;
    public string playfab_id;
    public string purchase_token;
    public string receipt_data;
}
