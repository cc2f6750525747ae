/*
 * Plain holder for a gift entry's icon image and quantity text.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class ElementGift : MonoBehaviour
{
    public Image imgIcon;
    public Text txtQuantity;
}
