/// <summary>
/// Popup title kinds: Warning 0, Thanks 1, Attention 2 and Error 3.
/// </summary>
public enum TypeTitlePopup
{
    Warning,
    Thanks,
    Attention,
    Error
}
