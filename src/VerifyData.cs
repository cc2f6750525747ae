/*
 * Holds the purchase verification reply read after VerifyInapp's post.
 */
using System;

[Serializable]
public class VerifyData
{
    public int errorCode;
    public string data;
    public float price;
    public string currency;
    public string product_id;
}
