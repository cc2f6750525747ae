/// <summary>
/// Holds the gift code server reply: a status code and a data string.
/// </summary>
public class ResultData {
    public int errorCode;
    public string data;
}
