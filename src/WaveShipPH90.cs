/// <summary>
/// The PH90's random spray: bullets at random speeds and delays within a random angle range, all
/// set by the ship per level.
/// </summary>
public class WaveShipPH90 : UbhRandomShot
{
}
