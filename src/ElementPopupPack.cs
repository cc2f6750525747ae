/*
 * Holds display data for one shop pack and toggles its discount badge, hiding it for null or empty
 * text and otherwise showing that text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElementPopupPack : MonoBehaviour
{
    public Text txtDiscount;
    public GameObject gDiscount;
    public bool isSale;
    public float ratio;
    public string priceFake;
    public void SetDisCount(string txt)
    {
        if (string.IsNullOrEmpty(txt))
        {
            gDiscount.SetActive(false);
        }
        else
        {
            gDiscount.SetActive(true);
            txtDiscount.text = txt;
        }
    }
}
