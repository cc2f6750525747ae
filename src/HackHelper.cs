/*
 * Static int codes for outcome, level and 1-vs-3 draw modes, with selector fields holding the
 * active choice and a failure counter.
 */
using UnityEngine;
public static class HackHelper  {
    public static int HACK_Normal = 0;
    public static int HACK_AlwaysWin = 1;
    public static int HACK_AlwaysLoose = 2;
    public static int HACK_Draw = 3;
    /// <summary>
    /// Starts at HACK_Normal; the other selectors start at 0.
    /// </summary>
    public static int HackType = HACK_Normal;


    public static int HackLevel0 = 1;
    public static int HackLevel1 = 2;
    public static int HackLevelType;

    public static int HackLevelDisable = 0;

    public static int Draw1vs3_2 = 2;
    public static int Draw1vs3_3 = 3;
    public static int Draw1vs3_4 = 4;
    public static int Draw1vs3Type;

    public static int DrawNormal = 0;

    public static int nFailed;
}
