/*
 * Holds a TextMesh whose text SetText replaces, plus a time value defaulting to 1.5.
 */
using UnityEngine;

public class TextEditorSpaceX : MonoBehaviour
{
    #region Variable
    public TextMesh textContent;

    public float time = 1.5f;

    #endregion

    public void SetText(string str)
    {
        textContent.text = str;
    }
}
