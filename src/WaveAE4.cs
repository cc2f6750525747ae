/// <summary>
/// Side weapon shot that waves its n-way fan around m_waveCenterAngle.
/// </summary>
public class WaveAE4 : UbhWavingNwayShot
{
}
