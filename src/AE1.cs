/// <summary>
/// Reuses the AEController behaviour unchanged and adds no members of its own.
/// </summary>
public class AE1 : AEController
{
}
