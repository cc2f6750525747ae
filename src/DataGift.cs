/*
 * Wraps a sprite set in the inspector and exposes it through a read-only virtual property that
 * subclasses can override.
 */
using UnityEngine;

public class DataGift
{
    [SerializeField]
    private Sprite giftSprite;

    public virtual Sprite getGiftSprite
    {
        get { return giftSprite; }
    }
}
