/// <summary>
/// Fires exactly as AEController does; Shoot only calls the base.
/// </summary>
public class LaserRod : AEController
{
    public override void Shoot()
    {
        base.Shoot();
    }
}
