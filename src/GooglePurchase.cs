using UnityEngine;

/// <summary>
/// Field names must equal the JSON keys exactly, since JsonUtility maps by name.
/// </summary>
public class JsonData
{
    // json: contains product that has been bought
    // paid orderID for google and apple id for apple
    public string orderId;

    // packageName of product(package name + product name)
    // (specially used for google)
    public string packageName;

    // config ID product that has been bought
    public string productId;

    // time that product has been bought
    public long purchaseTime;

    //purchase_status: 
    //0: purchased successsfully and not redeemed
    //1: canceled
    //2: purchased successfully and redeemed
    public int purchaseState;

    // purchase's token - contains access token (for google & apple)
    public string purchaseToken;
}
public class PayloadData
{
    // info json - contain detail info of purchase process
    public JsonData JsonData;

    // info signature - VERIFY
    public string signature;

    // top-level payload
    public string json;

    // top-level payload when deserialized
    public static PayloadData FromJson(string json)
    {
        var payload = JsonUtility.FromJson<PayloadData>(json);
        // The json field is itself a JSON string, so it is parsed a second time into JsonData.
        payload.JsonData = JsonUtility.FromJson<JsonData>(payload.json);
        return payload;
    }
}

public class GooglePurchase
{
    // payload include detail info
    public PayloadData PayloadData;

    // store name (PlayStore)
    public string Store;

    // transaction id
    public string TransactionID;

    // raw payload
    public string Payload;

    //top-level
    public static GooglePurchase FromJson(string json)
    {
        var purchase = JsonUtility.FromJson<GooglePurchase>(json);
        // Payload is a JSON string inside the receipt, so it is parsed separately, and its own
        // json field after that.
        purchase.PayloadData = PayloadData.FromJson(purchase.Payload);
        return purchase;
    }
}
