/// <summary>
/// Plain holder for an hpLevel int array; the empty constructor lets a serializer create it.
/// </summary>
public class LevelConfig
{
    public int[] hpLevel;

    public LevelConfig()
    {
    }
}
