/*
 * Plain record of a finished war-mode match: each side's score, lucky score, war medals and coins,
 * plus player info and the winner.
 */
using System;
using UnityEngine;

public class PVPWarResultData
{
    public int playerScore;
    public int playerLuckyScore;
    public int playerWarMedal;
    public int playerCoin;
    public int opponentScore;
    public int opponentLuckeyScore;
    public int opponentWarMedal;
    public int opponentCoin;
    public PlayerInfo playerInfo, opponentInfo;
    public Boolean isPlayerWin;
}
