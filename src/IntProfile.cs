/// <summary>
/// Stores an int XORed with a fixed key and XORs it again on read, so Value returns what was set.
/// </summary>
public class IntProfile
{
    private static int XOR_KEY = 5071991;
    private int internalValue;

    public IntProfile(int value)
    {
        this.Value = value;
    }

    public int Value
    {
        get { return this.internalValue ^ XOR_KEY; }
        set { this.internalValue = value ^ XOR_KEY; }
    }

    public override string ToString()
    {
        return this.Value.ToString();
    }
}
