using System;
using System.Globalization;

/// <summary>
/// Serializable diamond sale settings, with start and end strings parsed into DateTime on every
/// property read.
/// </summary>
[System.Serializable]
public class SaleDiamondConfig
{
    public int minLevelShow;
    public int percentSaleOff;
    public int diamond;
    public string startDate;
    public string endDate;

    public DateTime GetStartDate
    {
        get
        {
            // The exact pattern yyyy/MM/dd HH:mm:ss with invariant culture is required; any other
            // layout throws FormatException.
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
