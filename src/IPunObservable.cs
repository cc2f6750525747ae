/// <summary>
/// Single callback receiving a Photon stream and message info for view serialisation.
/// </summary>
public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
