/*
 * Drives one pickup dropped during play. Init gives it a small scale and a nearby landing point.
 * Move first plays a grow-and-settle spawn effect, then either lets the item drift down or pulls
 * it toward the ship once it is in range. The item is collected through OnDisable, which calls
 * ActiveItem only if the flag set by Init is still on and the game is in its in-game state.
 * CheckDisable clears that flag before pooling an item that fell past the bottom, so a missed item
 * gives nothing. Subclasses extend ActiveItem with their own effect.
 */
using DG.Tweening;
using SkyForce;
using UnityEngine;

public class BaseItem : MonoBehaviour
{
    public TypeItem type;
    private float speed = 1f;
    private float distance;
    private float speedMove = 5f;
    private float speedScale = 2.5f;
    private Vector3 v3Start = new Vector3(0.2f, 0.2f, 1);
    private Vector3 v3Tmp;
    private bool isFollow;
    private Vector3 tmp;
    private Vector3 target;
    private float offset = 0.5f;
    private float offsetY = 1f;
    private bool isDisableByPlayer;
    private void OnDisable()
    {
        if (isDisableByPlayer && Singleton<GameController>.Instance != null && Singleton<GameController>.Instance.fsmController.GameFSM.currentState
         == Singleton<GameController>.Instance.fsmController.inGameState)
            ActiveItem(Singleton<GameController>.Instance.shipController);
    }
    public void Init()
    {
        transform.localScale = v3Start;
        tmp = Vector3.zero;
        // The landing point's x is within 0.5 of the spawn x but kept 0.25 inside the side walls.
        // Its y is between 1 and 0.5 below the spawn point.
        float tmpX = Random.Range(transform.position.x - offset, transform.position.x + offset);
        target.x = Mathf.Clamp(tmpX, Singleton<GameManager>.Instance.tranSideLeft.position.x + 0.25f, Singleton<GameManager>.Instance.tranSideRight.position.x - 0.25f);
        target.y = Random.Range(transform.position.y - offsetY, transform.position.y - offset);
        isDisableByPlayer = true;
    }

    bool IsShowEffectSpawn()
    {
        // tmp starts at zero and grows by 2.5 per second, so the effect lasts about 0.4 s. Each
        // frame also moves the item 10% of the remaining way to the target.
        if (tmp.x > 1f)
            return true;
      
        tmp.x += speedScale * Time.deltaTime;
        tmp.y += speedScale * Time.deltaTime;
        transform.localScale = tmp;
        transform.position = Vector3.Lerp(transform.position, target, 0.1f);
        return false;
    }
    public virtual void ActiveItem(ShipController ship)
    {
        Singleton<GameController>.Instance.itemController.SpawnTextItem(type);
        Singleton<GameController>.Instance.itemController.DestroyItem(this);

        if (Singleton<GameManager>.Instance.profileUser.IsPlayingPvp() && type != TypeItem.Coin)
        {
            EventItem data = new EventItem();
            // Play time is rounded to two decimals, so 12.3456 becomes 12.35. Coins never enter
            // this PvP record.
            data.t = Mathf.Round(Singleton<GameController>.Instance.data.pvpTimePlay * 100f) / 100f;
            data.i = (byte)type;
            Singleton<GameController>.Instance.dataLevelComplete.eItem.Add(data);

            if (ClientRoom.getCurrentRoom() != null)
                ClientRoom.getCurrentRoom().updateItem((byte)type);
        }

        Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(Singleton<GameManager>.Instance.dataPlayer.listScoreItem[(byte)type]);
    }

    public virtual void Move()
    {
        if (!IsShowEffectSpawn())
            return;

        isFollow = IsCheckMoveFollowPlayer();

        if (isFollow)
        {
            // distanceMax equals the magnet distance only while the magnet is active. Homing then
            // runs at 10 instead of 5 units per second.
            if (Singleton<GameController>.Instance.data.distanceMax == Singleton<GameManager>.Instance.dataPlayer.distanceMagnet)
                transform.position = Vector3.MoveTowards(transform.position, Singleton<GameController>.Instance.shipController.shipData.transformShip.position, speedMove * 2f * Time.deltaTime);
            else
                transform.position = Vector3.MoveTowards(transform.position, Singleton<GameController>.Instance.shipController.shipData.transformShip.position, speedMove * Time.deltaTime);
        }
        else
            transform.Translate(Vector3.down * speed *  Time.deltaTime);

        CheckDisable();
    }
    bool IsCheckMoveFollowPlayer()
    {
        v3Tmp = Singleton<GameController>.Instance.shipController.shipData.transformShip.position - transform.position;
        distance = v3Tmp.sqrMagnitude;
        // This compares a squared distance, so distanceMax acts as a squared radius: a value of 4
        // pulls in items within 2 units.
        return distance > Singleton<GameController>.Instance.data.distanceMax ? false : true;
    }

    void CheckDisable()
    {
        if (transform.position.y < Singleton<GameManager>.Instance.tranSideBottom.position.y)
        {
            isDisableByPlayer = false;
            Singleton<GameController>.Instance.itemController.DestroyItem(this);
        }
    }
}
