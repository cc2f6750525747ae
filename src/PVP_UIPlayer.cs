/*
 * Runs the in-match player panels. Awake records each panel's starting position as a slot, and
 * Start shows one panel per room player with its info and a zero score. The On methods update a
 * panel by player position as score, health, item, shield and failure events arrive. On each score
 * change every panel glides to the slot given by its player's order, so the panels re-sort as the
 * ranking changes.
 */
using UnityEngine;
using DG.Tweening;
using SkyForce;

[Singleton("Pvp/PVP_UIPlayer")]
public class PVP_UIPlayer : SingletonUICanvas<PVP_UIPlayer>
{
    public PVPPlayer[] players;
    public Vector3[] pos;

    public ClientRoom clientRoom;

    public Tween[] changePosTweens;

    private void Awake()
    {
        base.Awake();

        // Slot positions are captured in Awake, before any tween moves the panels; pos[k] is the
        // starting position of panel k.
        pos = new Vector3[players.Length];
        for (int i = 0; i < players.Length; i++)
        {
            pos[i] = players[i].transform.position;
        }
    }

    // Use this for initialization
    void Start()
    {
        clientRoom = ClientRoom.getCurrentRoom();
        if (clientRoom != null)
        {
            for (int i = 0; i < players.Length; i++)
            {

                // Panels beyond the room's SIZE are hidden.
                if (i < clientRoom.PlayerManager.SIZE)
                {
                    players[i].gameObject.SetActive(true);
                }
                else
                {
                    players[i].gameObject.SetActive(false);
                }
            }

            if (clientRoom != null)
            {
                PlayerInfo[] playerInfos = clientRoom.PlayerManager.GetPlayerInfos();
                for (int i = 0; i < playerInfos.Length; i++)
                {
                    if (i == 0)
                    {
                        // Only slot 0 is set up with true; every other slot gets false.
                        players[i].setPlayerInfo(playerInfos[i], true);
                    }
                    else
                    {
                        players[i].setPlayerInfo(playerInfos[i], false);
                    }
                    players[i].setScore(0);
                }
            }
            // One tween slot is made per room player, before OnScoreChange can use the array.
            changePosTweens = new Tween[clientRoom.PlayerManager.SIZE];
        }
        else
        {
            for (int i = 0; i < players.Length; i++)
            {

                players[i].gameObject.SetActive(false);
            }
        }
    }

    public void OnScoreChange(byte pos, int score)
    {   
        // clientRoom is assigned in Start, so events before Start, or in a match without a room,
        // are ignored.
        if (clientRoom == null)
        {
            return;
        }
        var playerInfos = clientRoom.PlayerManager.GetPlayerInfos();
        // The shown score is read from the room's player info, not from the score argument.
        players[pos].setScore(playerInfos[pos].score);

        for (int i = 0; i < playerInfos.Length; i++)
        {
            // The previous move is killed so two tweens do not fight. For example, a player whose
            // order is 0 moves in 0.1 seconds to panel 0's starting position.
            if(changePosTweens[i] != null && changePosTweens[i].IsActive())
            {
                changePosTweens[i].Kill();
            }
            changePosTweens[i] = players[i].transform.DOMove(this.pos[playerInfos[i].order], 0.1f);
        }
    }

    public void OnHpChange(byte pos, float hp)
    {
        players[pos].SetHp(hp);
    }

    public void OnEatItem(byte pos, int typeItem)
    {
        // Item types not listed keep id 0 and are ignored; Shield, Magnet and LevelPlus pass the
        // same id.
        int id = 0;
        switch ((TypeItem)typeItem)
        {
            case TypeItem.Shield:
                id = 10;
                break;
            case TypeItem.Health:
                id = 2;
                break;
            case TypeItem.Magnet:
                id = 10;
                break;
            case TypeItem.Pow:
                id = 5;
                break;
            case TypeItem.LevelPlus:
                id = 10;
                break;
        }
        if(id != 0)
        {
            players[pos].SetItem((TypeItem)typeItem, id);
        }
    }

    public void OnDisableShield(byte pos)
    {
        players[pos].DisableShield();
    }

    public void OnPlayerFailed(byte pos)
    {
        players[pos].setFailed();
    }
}
