/*
 * Collecting a box device skips the base score and PvP record. It spawns a box at the item and
 * adds one to the box count. The box flies up 1.5 units and then onto the top panel's box icon,
 * growing to full size and shrinking to 0.3 on the way.
 */
using DG.Tweening;
using UnityEngine;

public class BoxDeviceItem : BaseItem
{
    public override void ActiveItem(ShipController ship)
    {
        DestroyTextItem objBox = Singleton<GameController>.Instance.itemController.SqawnBoxDevice(type, transform.position);
        Singleton<GameController>.Instance.itemController.SetBoxDevice(1);

        Vector3 tmpPosBonus = objBox.transform.position;
        objBox.transform.localScale = new Vector3(0.5f, 0.5f, 0f);
        tmpPosBonus.y += 1.5f;

        Sequence seq1 = DOTween.Sequence();
        seq1.Append(objBox.gameObject.transform.DOMove(tmpPosBonus, 0.7f)).
        Append(objBox.gameObject.transform.DOMove(Singleton<GameController>.Instance.uiController.topUIPanel.objBoxDevice.transform.position, 0.8f)).
        OnComplete(() =>
        {
            Singleton<GameController>.Instance.uiController.topUIPanel.ActiveBoxDevice(true);
            Singleton<GameController>.Instance.itemController.DestroyTextItem(objBox); ;
        });

        // This runs alongside seq1 with the same 0.7 s and 0.8 s steps, so scale and movement end
        // together.
        Sequence seq2 = DOTween.Sequence();
        seq2.Append(objBox.gameObject.transform.DOScale(Vector3.one, 0.7f)).
        Append(objBox.gameObject.transform.DOScale(new Vector3(0.3f, 0.3f, 0f), 0.8f));

        Singleton<GameController>.Instance.itemController.DestroyItem(this);
    }
}
