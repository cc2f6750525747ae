/*
 * Displays one ship card in a selection list. SetInfo reads the ship's saved upgrade level and
 * treats any level above zero as unlocked, then picks the ship and rarity sprites and sets the
 * rarity light. Subclasses override SetInfo and SetStateImageShip to add coupon rules. The caller
 * toggles the equip and select markers through SetOnEquip and SetOnSelect.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class ElementShip : MonoBehaviour
{
    [SerializeField] private GameObject objEquip;
    [SerializeField] private GameObject objSelect;
    [SerializeField] protected Image imgShip;
    [SerializeField] protected Image imgRare;
    protected bool isUnlock;

    protected int id;
    [SerializeField] protected ParticleSystem objLightShip;
    /// <summary>
    /// Reused as the out target when parsing the light colour; it starts fully transparent.
    /// </summary>
    private Color color = new Color(0, 0, 0, 0);

    public virtual void SetInfo(int idShip)
    {
        id = idShip;
        int score = PlayerDataManager.Instance.GetCurrentLevelShipUpgrade(idShip);
        if (score > 0)
        {
            isUnlock = true;
        }
        else
        {
            isUnlock = false;
        }

        SetStateImageShip(isUnlock, id);
        ActiveLightShip(id);
    }

    public virtual void SetOnEquip(bool isEquip)
    {
        objEquip.SetActive(isEquip);
    }

    public virtual void SetOnSelect(bool isSelect)
    {
        objSelect.SetActive(isSelect);
    }

    public virtual bool IsUnlocked()
    {
        return isUnlock;
    }

    protected virtual void SetStateImageShip(bool isUnlock, int id)
    {
        // Locked ships use spriteShipDisable indexed by ship id, so that array needs an entry for
        // each id; unlocked rarity sprites are indexed by the saved rarity value.
        imgShip.sprite = isUnlock ? GameManager.Instance.dataUI.GetIconShip(id) : GameManager.Instance.dataUI.spriteShipDisable[id];

        if (!isUnlock)
        {
            imgRare.sprite = GameManager.Instance.dataUI.sprRareDisableShip;
        }
        else
        {
            int rare = GameManager.Instance.profileUser.GetCurrentRareShip(id);
            imgRare.sprite = GameManager.Instance.dataUI.sprRareEnableShip[rare];
        }
        // Resizes each Image to its newly assigned sprite.
        imgRare.SetNativeSize();
        imgShip.SetNativeSize();
    }

    public virtual void SetBtnSelect(bool isAELeft)
    {
    }

    public void ActiveLightShip(int id)
    {
        if (objLightShip == null)
        {
            return;
        }

        // A ship with no upgrade level never shows the light, whatever its rarity.
        if (PlayerDataManager.Instance.GetCurrentLevelShipUpgrade(id) <= 0)
        {
            objLightShip.gameObject.SetActive(false);
            return;
        }

        int rare = GameManager.Instance.profileUser.GetCurrentRareShip(id);
        // A rarity below 2 hides the light. At 2 or more the light is shown, but only Purple and
        // Yellow set a start colour, so other rarities keep the particle's current colour.
        if (rare >= 2)
        {
            objLightShip.gameObject.SetActive(true);
            switch ((TypeRare)(byte)rare)
            {
                case TypeRare.Purple:
                    if (ColorUtility.TryParseHtmlString("#CF3CFFFF", out color))
                    {
                        var main = objLightShip.main;
                        main.startColor = color;
                    }

                    break;
                case TypeRare.Yellow:

                    if (ColorUtility.TryParseHtmlString("#FFBF4AFF", out color))
                    {
                        var main = objLightShip.main;
                        main.startColor = color;
                    }

                    break;
            }
        }
        else objLightShip.gameObject.SetActive(false);
    }

    /// <summary>
    /// Overload for callers that force the light on or off without checking level or rarity.
    /// </summary>
    public void ActiveLightShip(bool isActive)
    {
        if (objLightShip != null)
        {
            objLightShip.gameObject.SetActive(isActive);
        }
    }
}
