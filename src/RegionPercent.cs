/// <summary>
/// Serializable pair of floats giving the start and end of a range.
/// </summary>
[System.Serializable]
public struct RegionPercent
{
    public float startValue;

    public float endValue;
}
