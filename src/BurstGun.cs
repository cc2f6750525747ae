/// <summary>
/// Shoots exactly as AEController does; its override only calls the base.
/// </summary>
public class BurstGun : AEController
{
    public override void Shoot()
    {
        base.Shoot();
    }
}
