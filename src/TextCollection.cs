/*
 * Asset of popup titles, contents and button sprites keyed by popup enum values, plus a list of
 * tip texts.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "TextCollection", menuName = "SkyForce/Text Collection")]
public class TextCollection : SerializedScriptableObject {
    public Dictionary<TypeTitlePopup, string> dictTitlePopup;
    public Dictionary<TypeContentPopup, string> dictContentPopup;
    public Dictionary<TypeButtonPopup, Sprite> dictButtomPopup;
    public List<string> listTextTips;
}
