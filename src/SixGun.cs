/// <summary>
/// Uses AEController behaviour; its Shoot override defers entirely to the base.
/// </summary>
public class SixGun : AEController
{
    public override void Shoot()
    {
        base.Shoot();
    }
}
