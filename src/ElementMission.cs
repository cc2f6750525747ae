/*
 * Holds one mission row's labels and lock markers; SetName shows the localized text for a key.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class ElementMission : MonoBehaviour
{
    public Text txtName;
    public Text txtCoin;
    public GameObject gLock;
    public GameObject gUnlock;

    public void SetName(string key)
    {
        txtName.text = Localization.Get(key);
    }
}
