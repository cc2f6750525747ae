/// <summary>
/// Holds a war session's number, remaining time and an int array.
/// </summary>
public class WarSessionInfo
{
	public int session;
	public int remainTime;
	public int[] info;
}
