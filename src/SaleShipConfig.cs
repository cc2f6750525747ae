using System;
using System.Globalization;

/// <summary>
/// Serializable ship sale settings: ship type, quantity and discount, with date strings parsed into
/// DateTime on every property read.
/// </summary>
[System.Serializable]
public class SaleShipConfig
{
    public int minLevelShow;
    public int percentSaleOff;
    public int type;
    public int quantity;
    public string startDate;
    public string endDate;

    public DateTime GetStartDate
    {
        get
        {
            // The string must match yyyy/MM/dd HH:mm:ss exactly under invariant culture, or
            // parsing throws.
            DateTime time = DateTime.ParseExact(startDate, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
            return time;
        }
    }

    public DateTime GetEndDate
    {
        get
        {
            DateTime time = DateTime.ParseExact(endDate, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
            return time;
        }
    }
}
