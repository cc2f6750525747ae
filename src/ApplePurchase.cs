using UnityEngine;

public class ApplePurchase
{
    // store name (AppleAppStore)
    public string Store;

    // transaction id
    public string TransactionID;

    //[Payload] json : contain detail info of purchase process
    public string Payload;

    //top-level payload when deserialized
    public static ApplePurchase FromJson(string json)
    {
        // JsonUtility maps fields by name, so Store, TransactionID and Payload must match the
        // receipt keys.
        var purchase = JsonUtility.FromJson<ApplePurchase>(json);
        return purchase;
    }
}
