/// <summary>
/// Win and fail outcomes come in pairs for each cause, followed by disconnect and exit.
/// </summary>
public enum PvpEndGameResult
{
   WIN_NORMAL,
   FAIL_NORMAL,

   WIN_LUCKYCARD,
   FAIL_LUCKYCARD,

   WIN_HP,
   FAIL_HP,

   DISCONNECT,
   EXIT
}
