using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Custom Native Template Ad.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Get Template Id.
        /// </summary>
        /// <returns>Template id.</returns>
        string GetTemplateId();

        /// <summary>
        /// Gets image as byte array.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <returns>The image Byte Array.</returns>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Gets available asset names.
        /// </summary>
        /// <returns>The available asset names.</returns>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <returns>The text.</returns>
        /// <param name="key">Key.</param>
        string GetText(string key);

        /// <summary>
        /// Performs the click.
        /// </summary>
        /// <param name="assetName">Asset name.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Records the impression.
        /// </summary>
        void RecordImpression();
    }
}
