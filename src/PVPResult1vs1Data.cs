/*
 * Plain record of a finished 1v1 match: each side's score, lucky score, medals, PVP points and
 * money, plus player info, the winner, reward currency, rank change and a rank-reward flag.
 */
using System;
using UnityEngine;

public class PVPResult1vs1Data
{
    public int playerScore;
    public int playerLuckyScore;
    public int playerMedal;
    public int playerPvpPoint;
    public int playerMoney;
    public int opponentScore;
    public int opponentLuckeyScore;
    public int opponentMedal;
    public int opponentPvpPoint;
    public int opponentMoney;
    public PlayerInfo playerInfo, opponentInfo;
    public Boolean isPlayerWin;
    public SkyForce.TypeMoney typeMoney;
    public SkyForce.PVPRank rankOld, rankNew;
    public Boolean isRankReward;
}
