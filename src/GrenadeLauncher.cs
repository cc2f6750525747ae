/// <summary>
/// Behaves as AEController; both overrides just call the base versions.
/// </summary>
public class GrenadeLauncher : AEController
{
    public override void InitInfor()
    {
        base.InitInfor();
    }

    public override void Shoot()
    {
        base.Shoot();
    }
}
