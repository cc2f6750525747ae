/*
 * Odin-serialized asset listing popup info entries, each pairing a TypeTitleInfo key with title
 * text, an icon sprite and body content.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "DataPopupInfoConfig", menuName = "SkyForce/Data PopupInfo")]
public class DataPopupInfoConfig : SerializedScriptableObject
{
    public List<DataElementPopupInfoConfig> listDataPopup;
}

public class DataElementPopupInfoConfig
{
    public TypeTitleInfo typePopup;
    public string txtTitle;
    public Sprite imgIcon;
    public string content;
}

