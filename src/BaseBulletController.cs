/*
 * Abstract base that sets up a character's bullet emitter and fires it, either whole or by index.
 */
using UnityEngine;

public abstract class BaseBulletController : MonoBehaviour {
    public abstract void InitBullet (Object character, bool isLobby = false);
    public abstract void Shoot ();
    public abstract void Shoot (int index);
}
