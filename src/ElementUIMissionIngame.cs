/*
 * Holds one mission row's background, icon and text, which UIMissionIngame fills in.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElementUIMissionIngame : MonoBehaviour
{
    public Image imgBG;

    public Image imgIcon;
    public Text txtContend;
}
