/*
 * Writes a current value and a raised value as text into two serialized UI labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoAttribute : MonoBehaviour
{
    [SerializeField] Text txtIndexCurrent;
    [SerializeField] Text txtIndexUp;

    public void SetInfo(int cur, int indexUp)
    {
        txtIndexCurrent.text = cur.ToString();
        txtIndexUp.text = indexUp.ToString();
    }
}
