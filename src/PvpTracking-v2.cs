/*
 * Keeps an in-memory PVP match history. Callers fill the object from getCurrentTrackInfo during a
 * match, and SaveCurrentTrackInfo appends it and starts a fresh one. isWinNTime and isFailNTime
 * check the latest saved results for a streak.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class PvpTrackInfo
{
    public double startTime;
    public double endTime;
    public PvpEndGameResult result;
    public PvpTypePlay type;
}
public static class PvpTracking
{
    static List<PvpTrackInfo> tracks = new List<PvpTrackInfo>();
    static PvpTrackInfo currentTrack = new PvpTrackInfo();
    /// <summary>
    /// True only when at least n matches are saved and the last n are all failures. With saved
    /// results WIN, FAIL, FAIL, n=2 gives true and n=3 gives false; n=0 gives true.
    /// </summary>
    public static bool isFailNTime(int n)
    {
        if (tracks.Count >= n)
        {
            for (int i = 0; i < n; i++)
            {
                PvpTrackInfo track = tracks[tracks.Count - 1 - i];
                if (!isFail(track))
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }
    private static bool isFail(PvpTrackInfo track)
    {
        // Disconnects and exits count as failures; any result listed neither here nor in isWin
        // breaks both streaks.
        return track.result == PvpEndGameResult.FAIL_NORMAL || track.result == PvpEndGameResult.FAIL_HP || track.result == PvpEndGameResult.FAIL_LUCKYCARD || track.result == PvpEndGameResult.DISCONNECT || track.result == PvpEndGameResult.EXIT;
    }
    private static bool isWin(PvpTrackInfo track)
    {
        return track.result == PvpEndGameResult.WIN_NORMAL || track.result == PvpEndGameResult.WIN_HP || track.result == PvpEndGameResult.WIN_LUCKYCARD;
    }
    public static bool isWinNTime(int n)
    {
        if (tracks.Count >= n)
        {
            for (int i = 0; i < n; i++)
            {
                PvpTrackInfo track = tracks[tracks.Count - 1 - i];
                if (!isWin(track))
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }
    public static PvpTrackInfo getCurrentTrackInfo()
    {
        return currentTrack;
    }

    public static void SaveCurrentTrackInfo()
    {

        // The saved object is the one callers were filling, so references taken earlier now point
        // into the history.
        tracks.Add(currentTrack);
        currentTrack = new PvpTrackInfo();
    }
    public static void Log()
    {
        for (int i = 0; i < tracks.Count; i++)
        {
        }
    }

}
