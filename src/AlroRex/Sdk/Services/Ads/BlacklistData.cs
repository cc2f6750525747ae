/*
 * Pairs a URL with an impression count; the constructor sets both fields together.
 */
using UnityEngine;
namespace AlroRex.Sdk.Services.Ads
{
    public struct BlacklistData
    {
        public string url;
        public int impressions;
        public BlacklistData(string url, int impressions)
        {
            this.url = url;
            this.impressions = impressions;
        }
    }
}
