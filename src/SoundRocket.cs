/*
 * Plays a ricochet sound that matches the rocket's owner each time the object is enabled, except
 * the first time, so its first activation is silent.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class SoundRocket : MonoBehaviour
{
    bool isInit;
    public TypeRocket type;
    private void OnEnable()
    {
        if(!isInit)
        {
            isInit = true;
        }
        else
        {
            switch (type)
            {
                case TypeRocket.ROCKET_ENEMY:
                    Singleton<SoundManager>.Instance.PlaySoundCustom("Laser-Ricochet-Enemy");
                    break;
                case TypeRocket.ROCKET_PLAYER:
                    Singleton<SoundManager>.Instance.PlaySoundCustom("Laser-Ricochet-Player");
                    break;
            }
        }
    }
}
