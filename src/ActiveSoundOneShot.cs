/*
 * Times a pooled one-shot sound. OnEnable zeroes the timer, and after timeDestroy seconds Update
 * hands the object back to SoundManager's one-shot pool and deactivates it.
 */
using UnityEngine;
[RequireComponent (typeof(AudioSource))]
public class ActiveSoundOneShot : MonoBehaviour
{
    float tmp = 0;
    public AudioSource soundFX;
    float timeDestroy = 1;
    private void OnEnable() {
        tmp = 0;
    }
    void Update()
    {
        tmp += Time.deltaTime;
        if(tmp >= timeDestroy)
        {
            tmp = 0;
            Singleton<SoundManager>.Instance.poolSoundOneShot.Store(this);
            this.gameObject.SetActive(false);
        }
    }
}
