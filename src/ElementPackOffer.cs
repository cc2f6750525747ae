/*
 * When a limited pack's object is enabled, it shows the purchases left as remaining/max,
 * optionally after a localized prefix; for example, a max of 3 with 1 successful purchase reads
 * "2/3".
 */
using AlroRex.Sdk.Services.Manager;
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class ElementPackOffer : MonoBehaviour
{
    public IdPackIap idPack;
    public Text txt;
    public string strPrefix;
    public bool isLimit;
    public int maxNumPack;
    public bool isSale;
    public string priceFake;
    public float ratio;
    private int num;
    private bool isInit;

    void OnEnable()
    {
        if (isLimit)
        {
            num = maxNumPack - Singleton<PlayerDataManager>.Instance.GetNumPackPurchaseSuccess(idPack);
            if (string.IsNullOrEmpty(strPrefix))
            {
                // A null or empty prefix key skips localization and the separating space.
                txt.text = num + "/" + maxNumPack;
            }
            else
                txt.text = Localization.Get(strPrefix) + " " + num + "/" + maxNumPack;
        }
    }

    void InitData()
    {
        if (isInit)
            return;
        isInit = true;

    }
}
