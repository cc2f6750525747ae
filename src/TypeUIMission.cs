/// <summary>
/// Byte-backed mission objectives, numbered 0 to 2 in declaration order.
/// </summary>
public enum TypeUIMission : byte
{
	Kill_All_Enemy,
	Repair_All_BaseStation,
	Complete_Level_In_1_minute
}
