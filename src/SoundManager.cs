/*
 * Central audio singleton. Awake indexes the clips from the two inspector arrays by name, and the
 * play methods look them up and play them on five dedicated AudioSources: music, effects, special,
 * item pickup and combo text. Start builds a pool of ten one-shot players and applies the saved
 * sound and music flags; those setters switch volumes between fixed levels and zero and save the
 * choice. Gameplay music is chosen by game mode, and several modes play a 2.5-second intro before
 * a loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[SingletonAttribute("SoundManager", true)]
public class SoundManager : Singleton<SoundManager>
{
    public AudioSource bgMusic;
    public AudioSource fxSound;
    public AudioSource specialSound;
    public AudioSource fxSoundEatItem;
    public AudioSource fxSoundTxtCombo;

    public AudioClip[] musicList;
    public AudioClip[] audioList;

    /// <summary>
    /// Keyed by clip name, so names must be unique within each array because Dictionary.Add throws
    /// on a duplicate; looking up an unknown name throws KeyNotFoundException.
    /// </summary>
    public Dictionary<string, AudioClip> efxClips = new Dictionary<string, AudioClip>();
    public Dictionary<string, AudioClip> bgMusicClips = new Dictionary<string, AudioClip>();

    public override void Awake()
    {
        base.Awake();
        // Init and InitSound run only when isDestroy is false after base.Awake.
        if (!isDestroy)
        {
            Instance.Init();
            InitSound();
        }
    }

    public ActiveSoundOneShot prefabsSoundOneShot;
    public ObjectPooling<ActiveSoundOneShot> poolSoundOneShot;
    // Use this for initialization
    void Start()
    {
        poolSoundOneShot = new ObjectPooling<ActiveSoundOneShot>();
        PoolSoundOneShot();

        // Applying the saved flags through the setters also writes them back to the profile.
        if (!GameManager.Instance.profileUser.GetOnSoundFX())
        {
            SettingFxSound(false);
        }
        else
        {
            SettingFxSound(true);
        }

        if (!GameManager.Instance.profileUser.GetOnMusic())
        {
            SettingMusic(false);
        }
        else
        {
            SettingMusic(true);
        }
    }

    void PoolSoundOneShot()
    {
        // Ten inactive players are created up front; SpawnSoundOneShot instantiates more when the
        // pool returns none.
        for (int i = 0; i < 10; i++)
        {
            ActiveSoundOneShot it = GameObject.Instantiate(prefabsSoundOneShot, transform);
            it.gameObject.SetActive(false);
            poolSoundOneShot.Store(it);
        }
    }

    public void InitSound()
    {
        foreach (AudioClip clip in musicList)
        {
            bgMusicClips.Add(clip.name, clip);
        }

        foreach (AudioClip clip in audioList)
        {
            efxClips.Add(clip.name, clip);
        }
    }

    public void PlayFxSound(string nameFx)
    {
        fxSound.PlayOneShot(efxClips[nameFx]);
    }

    public void StopFxSound()
    {
        fxSound.Stop();
    }

    public void SettingFxSound(bool isOn)
    {
        // On sets effects to 0.3, combo text to 1, item pickup to 1 and special to 0.8; off sets
        // all four to 0. The choice is saved as 1 or 0.
        if (isOn)
        {
            fxSound.volume = 0.3f;
            fxSoundTxtCombo.volume = 1;
            fxSoundEatItem.volume = 1;
            specialSound.volume = 0.8f;
            GameManager.Instance.profileUser.SaveOnSoundFX(1);
        }
        else
        {
            fxSound.volume = 0;
            fxSoundTxtCombo.volume = 0;
            specialSound.volume = 0;
            fxSoundEatItem.volume = 0;
            GameManager.Instance.profileUser.SaveOnSoundFX(0);
        }
    }

    public void SoundChangeTap()
    {
        // With int bounds, Random.Range excludes 2, so each transition clip has an even chance.
        int rand = UnityEngine.Random.Range(0, 2);
        if (rand == 0)
        {
            fxSound.PlayOneShot(efxClips["trandision_mixdown_1"], 1f);
        }
        else
        {
            fxSound.PlayOneShot(efxClips["trandision_mixdown_2"], 1f);
        }
    }

    public void PlayFxSoundItem(string nameFx)
    {
        fxSoundEatItem.PlayOneShot(efxClips[nameFx]);
    }

    public void StopFxSoundItem()
    {
        fxSoundEatItem.Stop();
    }

    public void PlayFxSoundTxtCombo(string nameFx)
    {
        // Assigning the clip and calling Play restarts the combo source and cuts off any combo
        // sound still playing.
        fxSoundTxtCombo.clip = efxClips[nameFx];
        fxSoundTxtCombo.Play();
    }

    public void StopFxSoundTxtCombo()
    {
        fxSoundTxtCombo.Stop();
    }

    public void PlayMusic(string nameMusic, bool isLoop = true)
    {
        bgMusic.loop = isLoop;
        bgMusic.clip = bgMusicClips[nameMusic];
        bgMusic.Play();
    }

    public void StopMusic()
    {
        bgMusic.Stop();
    }

    /// <summary>
    /// Music volume is 0.2 when on and 0 when off; the source keeps playing in both cases.
    /// </summary>
    public void SettingMusic(bool isOn)
    {
        if (isOn)
        {
            bgMusic.volume = 0.2f;
            GameManager.Instance.profileUser.SaveOnMusic(1);

        }
        else
        {
            bgMusic.volume = 0;
            GameManager.Instance.profileUser.SaveOnMusic(0);
        }

    }

    public void PlayMusicMainMenu()
    {
        // Int Random.Range(0, 2) returns 0 or 1, so each menu track is picked half the time.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            PlayMusic("main menu 1", true);
        }
        else
        {
            PlayMusic("main menu 2", true);
        }
    }

    public void PlayMusicGamePlay()
    {
        // Campaign, TryShip, BossMode and any unlisted mode all use the intro-then-loop sequence.
        switch (GameManager.Instance.profileUser.GetCurrentGameModeSelect())
        {
            case SkyForce.GameMode.Campain:
                PlaySoundNormalMode();
                break;
            case SkyForce.GameMode.PVP_1vs1:
            case SkyForce.GameMode.PVP_1vs3:
            case SkyForce.GameMode.PVP_War:
                PlayMusicGamePlayPVP();
                break;
            case SkyForce.GameMode.Endless:
                PlayMusicGamePlayEndless();
                break;
            case SkyForce.GameMode.TryShip:
                PlaySoundNormalMode();
                break;
            case SkyForce.GameMode.BossMode:
                PlaySoundNormalMode();
                break;
            case SkyForce.GameMode.EventHalloween:
                PlaySoundHallowenMode();
                break;
            default:
                PlaySoundNormalMode();
                break;
        }
    }

    private void PlaySoundNormalMode()
    {
        StartCoroutine(PlayMusicGamePlay1());
    }

    private void PlaySoundHallowenMode()
    {
        PlayMusic("bg_haloween", true);
    }


    /// <summary>
    /// Countdown shared by both intro coroutines.
    /// </summary>
    private float time;
    IEnumerator PlayMusicGamePlay1()
    {
        time = 2.5f;
        PlayMusic("Sound_Stat", false);
        while (time > 0)
        {
            // Unscaled time keeps the countdown running while the game is paused. Each frame
            // subtracts at least 0.00001 and at most Time.maximumDeltaTime, so a long frame cannot
            // skip the intro.
            time -= Mathf.Clamp(Time.unscaledDeltaTime, 0.00001f, Time.maximumDeltaTime);
            yield return null;
        }
        // After the 2.5-second non-looping intro, the looping PVP track takes over.
        PlayMusic("BG PVP", true);
    }
    IEnumerator PlayMusicGamePlay2()
    {
        PlayMusic("Star Game BG 2", false);
        time = 48;
        while (time > 0)
        {
            time -= Mathf.Clamp(Time.unscaledDeltaTime, 0.00001f, Time.maximumDeltaTime);
            yield return null;
        }
        PlayMusic("Game BG 2 Loop", true);
    }
    void PlayMusicGamePlayEndless()
    {
        PlayMusic("BG Endless", true);
    }

    void PlayMusicGamePlayPVP()
    {
        PlayMusic("BG PVP", true);
    }

    //Ko duoc thay doi source vi trong 1 so am thanh co chua source
    public void PlaySpecialSound(string nameMusic, bool isLoop)
    {
        specialSound.loop = isLoop;
        // Special sounds are looked up in the music dictionary, not the effects one.
        specialSound.clip = bgMusicClips[nameMusic];
        specialSound.Play();
    }

    public void StopSpecialSound()
    {
        if (specialSound.isPlaying)
        {
            specialSound.Stop();
        }
    }

    public void PlaySoundCustom(string nameFx)
    {
        var active = SpawnSoundOneShot();
        // The player is fetched and activated before this check; its clip is set and played only
        // when effects are on.
        if (GameManager.Instance.profileUser.GetOnSoundFX())
        {
            active.soundFX.clip = efxClips[nameFx];
            active.soundFX.Play();
        }

    }

    #region SpawnSoundOneShot

    public ActiveSoundOneShot SpawnSoundOneShot()
    {
        ActiveSoundOneShot obj = null;
        obj = poolSoundOneShot.New();
        // A null result from the pool creates a new instance; a pooled object that is still active
        // is passed over by fetching again.
        if (obj == null)
        {
            obj = GameObject.Instantiate(prefabsSoundOneShot, transform);
        }
        else if (obj.gameObject.activeInHierarchy)
        {
            return SpawnSoundOneShot();
        }
        obj.gameObject.SetActive(true);
        return obj;
    }
    #endregion
}
