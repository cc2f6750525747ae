/*
 * A boss warning that raises a camera shake event at start and again every 0.4 seconds. After 3.25
 * seconds it hides itself and stops the special sound.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WarningBoss : MonoBehaviour
{
    float time;
    EventShakingCamera eventShakingCamera;
    float maxTime = 0.4f;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(DisableWaring());
        // A single event object is created here and raised again on every shake.
        eventShakingCamera = new EventShakingCamera();
        EventManager.Instance.Raise(eventShakingCamera);
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        if(time > maxTime)
        {
            time = 0;
            EventManager.Instance.Raise(eventShakingCamera); 
        }
    }

    private IEnumerator DisableWaring()
    {
        yield return new WaitForSeconds(3.25f);
        // Deactivating the object also stops Update and this coroutine.
        gameObject.SetActive(false);
        Singleton<SoundManager>.Instance.StopSpecialSound();
    }
}
