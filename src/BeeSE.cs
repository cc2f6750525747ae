using UnityEngine;
// con quái dạng bắn trực tiếp tấn công , - map
public class BeeSE : SEController
{
    /// <summary>
    /// Uses the base timed shot unchanged.
    /// </summary>
    public override void Shoot()
    {
        base.Shoot();
    }
}
