/*
 * Gives a display price string taken from Unity IAP product metadata, falling back to "?" while no
 * metadata is assigned.
 */
using UnityEngine.Purchasing;
using UnityEngine;


public class InfoPrice
{
    [SerializeField]
    private string priceDefault = "?";
    public string localizedPrice
    {
        get
        {
            if (metadata == null)
            {
                return priceDefault;
            }
            return metadata.localizedPriceString;
        }
    }

    public ProductMetadata metadata
    {
        get;
        set;
    }
}
