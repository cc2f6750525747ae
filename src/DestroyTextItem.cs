using UnityEngine;
using SkyForce;
public class DestroyTextItem : MonoBehaviour 
{
    public TypeItem itemType;
    private float tmpTimeDestroy;
    private float timeDestroy = 0.6f;
	// Use this for initialization
	void OnEnable () 
    {
        // Reset on enable so that reused pooled text starts its timer from zero.
        tmpTimeDestroy = 0f;
        if (itemType == TypeItem.BoxDevice)
        {
            return;
        }
	}

    /// <summary>
    /// Returns this text to the pool indexed by its item type, so itemType must be a valid index
    /// into textItems.
    /// </summary>
    public void StoreTextItem()
    {
        Singleton<GameController>.Instance.poolController.textItems[(int)itemType].Store(this);
    }
    // Update is called once per frame
    void Update () 
    {
        // The box device flies to the ship and is put away by BoxDeviceItem.
        if (itemType == TypeItem.BoxDevice)
        {
            return;
        }
        tmpTimeDestroy += Time.deltaTime;
        if(tmpTimeDestroy > timeDestroy)
        {
     		tmpTimeDestroy = 0;
            StoreTextItem();
            gameObject.SetActive(false);
        }
	}
}
