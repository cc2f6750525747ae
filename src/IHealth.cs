/// <summary>
/// Single HP method taking an attack value, an optional per-second flag and a source object.
/// </summary>
public interface IHealth 
{
    void HP(float atk, bool isDamagePerSecond = false, object obj = null);
}
