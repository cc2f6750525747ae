/*
 * Applies the base pickup, then adds one to the pumpkin display.
 */
using UnityEngine;

public class PumpkinItem : BaseItem
{
    public override void ActiveItem(ShipController ship)
    {
        base.ActiveItem(ship);
        Singleton<GameController>.Instance.uiController.topUIPanel.UpdateUiPumpkin(1, false);
    }
}
