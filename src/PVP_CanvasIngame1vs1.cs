/*
 * Drives the in-match 1vs1 HUD. Start binds slot 0 of the current room to the local player widget
 * and slot 1 to the opponent. The On* methods route per-slot score, HP, item and shield events to
 * the widget that matches the slot byte. A score change also rebalances both score bars and the
 * score effect from the room's score gap. Every handler ignores positions other than 0 and 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[SingletonAttribute("Pvp/PVP_CanvasIngame1vs1")]
public class PVP_CanvasIngame1vs1 : SingletonUICanvas<PVP_CanvasIngame1vs1> {
    public PVPPlayer1vs1 player;
    public PVPPlayer1vs1 opponent;
    public Button exitButton;
    int ScoreBarWidth = 564;
    ClientRoom clientRoom;
    [SerializeField]
    ParticleSystem fxScore;
    // Use this for initialization
    void Start () {
        clientRoom = ClientRoom.getCurrentRoom();
        
        // With no current room, both widgets are hidden and clientRoom stays null.
        if (clientRoom != null)
        {
            PlayerInfo[] playerInfos = clientRoom.PlayerManager.GetPlayerInfos();
            // Slot 0's ship type is overwritten before binding. In PVP_War mode it comes from the
            // war lobby's current ship; otherwise it comes from the profile's selected player.
            if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == SkyForce.GameMode.PVP_War)
            {
                playerInfos[0].shipType = (SkyForce.TypeAircraft)(byte)War_Lobby.currentShipType;
            }
            else
            {
                playerInfos[0].shipType = (SkyForce.TypeAircraft)(byte)Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect();
            }
                
            player.setPlayerInfo(playerInfos[0], false);
            opponent.setPlayerInfo(playerInfos[1], true);
            player.setScoreBar(0.5f);
            opponent.setScoreBar(0.5f);
        }
        else
        {
            player.gameObject.SetActive(false);
            opponent.gameObject.SetActive(false);
        }
    }
    public void OnScoreChange(byte pos,int score)
    {
        if (pos == 0)
        {
            player.setScore(score);
        }
        else if (pos == 1)
        {
            opponent.setScore(score);
        }

        // The bars place the gap on a base-5000 log scale. A gap of 1 gives 0.5, about 71 gives
        // 0.7, 5000 gives 0.9, and larger gaps go past 0.9. The particle size follows the same
        // log, from 1 at a gap of 1 to 4 at a gap of 5000.
        int deltaScores = clientRoom.PlayerManager.GetDeltaScore(0, 1);
        // A positive gap shows the local player leading, with blue particles and the player's
        // light on. A negative gap mirrors this using its absolute value, with red particles and
        // the opponent's light on. Zero resets both bars to even and leaves the effect and the
        // lights unchanged.
        if (deltaScores > 0)
        {
            double scoreBar = 0.5 + 0.4 * Math.Log(deltaScores, 5000);
            player.setScoreBar((float)scoreBar);
            opponent.setScoreBar(1f - (float)scoreBar);

            fxScore.startColor = Color.blue;
            fxScore.startSize = (float)(1 + 3 * Math.Log(deltaScores, 5000));

            player.SetLightActive(true);
            opponent.SetLightActive(false);
        }
        else if (deltaScores < 0)
        {
            double scoreBar = 0.5 - 0.4 * Math.Log(-deltaScores, 5000);
            player.setScoreBar((float)scoreBar);
            opponent.setScoreBar(1f - (float)scoreBar);

            fxScore.startColor = Color.red;
            fxScore.startSize = (float)(1 + 3 * Math.Log(-deltaScores, 5000));

            player.SetLightActive(false);
            opponent.SetLightActive(true);
        }
        else
        {
            player.setScoreBar(0.5f);
            opponent.setScoreBar(0.5f);
        }

    }

    public void OnHpChange(byte pos, float hp)
    {
        if (pos == 0)
        {
            player.SetHp(hp);
        }
        else if (pos == 1)
        {
            opponent.SetHp(hp);
        }
    }

    public void OnEatItem(byte pos, int type)
    {
        if (pos == 0)
        {
            player.SetItem((SkyForce.TypeItem)(byte)type, 2);
        }
        else if (pos == 1)
        {
            opponent.SetItem((SkyForce.TypeItem)(byte)type, 2);
        }
    }

    public void OnDisableShield(byte pos)
    {
        if (pos == 0)
        {
            player.DisableShield();
        }
        else if (pos == 1)
        {
            opponent.DisableShield();
        }
    }

    public void OnUpdateShieldInfo(byte pos, int n)
    {
        if (pos==0)
        {
            player.SetNumberShield(n);                
        }
        else if (pos == 1)
        {
            opponent.SetNumberShield(n);                
        }
    }
}
