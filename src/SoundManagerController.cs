/*
 * Keeps one scene-surviving sound manager that plays a looping background track and one-shot
 * clips. The PlayerPrefs key "sound" works as a switch where 0 means on. One-shots are played
 * through a list of AudioSources that grows when every source is busy.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManagerController : MonoBehaviour
{

    public static SoundManagerController Instance;
    public List<AudioSource> AudioSources;

    public AudioSource BackgroundSound;
    public AudioClip BanDan;
    // Planewar
    public AudioClip pDie;
    public AudioClip pChao;
    public AudioClip eChet;
    public AudioClip eChet2;
    public AudioClip eNo;
    public AudioClip anItem;
    public AudioClip bomP;
    public AudioClip eChet3;
    public AudioClip anItemDan;
    public AudioClip NoMaybay;
    public AudioClip eChem;
    public AudioClip lose;
    public AudioClip BanDanLua;
    public AudioClip BanDanPhao;
    public AudioClip bomMBay;
    public AudioClip eBanDan;
    public AudioClip eHet;

    // Use this for initialization
    private void Awake()
    {
        // A second manager, created for example when a scene holding one is loaded again, is
        // destroyed at once, so Instance and the background track stay with the first one.
        if (Instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            // A missing "sound" key reads as 0, so sound is on by default.
            if (PlayerPrefs.GetInt("sound") == 0)
            {
                PlayBackgoundSound();
            }
            else
            {
                StopBackgoundSound();
            }
        }
    }
    public void PlaySound(SoundTypes type)
    {
        // Any nonzero "sound" setting mutes all one-shots. The background track is only set in
        // Awake and through the two methods below.
        if (PlayerPrefs.GetInt("sound") != 0)
        {
            return;
        }
        // Each enum value picks the clip field with the same name. A value with no case here plays
        // nothing.
        switch (type)
        {
            case SoundTypes.BanDan:
                GetAudioSource(BanDan);
                break;

            case SoundTypes.eChet:
                GetAudioSource(eChet);
                break;

            case SoundTypes.eChet2:
                GetAudioSource(eChet2);
                break;
            case SoundTypes.pDie:
                GetAudioSource(pDie);
                break;
            case SoundTypes.pChao:
                GetAudioSource(pChao);
                break;
            case SoundTypes.eNo:
                GetAudioSource(eNo);
                break;
            case SoundTypes.anItem:
                GetAudioSource(anItem);
                break;
            case SoundTypes.bomP:
                GetAudioSource(bomP);
                break;
            case SoundTypes.eChet3:
                GetAudioSource(eChet3);
                break;
            case SoundTypes.anItemDan:
                GetAudioSource(anItemDan);
                break;
            case SoundTypes.NoMaybay:
                GetAudioSource(NoMaybay);
                break;
            case SoundTypes.lose:
                GetAudioSource(lose);
                break;
            case SoundTypes.BanDanLua:
                GetAudioSource(BanDanLua);
                break;
            case SoundTypes.eChem:
                GetAudioSource(eChem);
                break;
            case SoundTypes.BanDanPhao:
                GetAudioSource(BanDanPhao);
                break;
            case SoundTypes.eBanDan:
                GetAudioSource(eBanDan);
                break;
            case SoundTypes.eHet:
                GetAudioSource(eHet);
                break;
            case SoundTypes.bomMBay:
                GetAudioSource(bomMBay);
                break;		
        }
    }
    /// <summary>
    /// Reuses the first source in the list that is idle. Only when every source is playing does it
    /// add a new AudioSource, so the list grows to match the largest number of clips playing at
    /// once.
    /// </summary>
    public void GetAudioSource(AudioClip sound)
    {
        foreach (AudioSource source in AudioSources)
        {
            if (!source.isPlaying)
            {
                source.clip = sound;
                source.Play();
                return;
            }
        }

        // khong co audio nao can thi` tao moi
        AudioSource newAudio = gameObject.AddComponent<AudioSource>();
        newAudio.clip = sound;
        newAudio.Play();
        AudioSources.Add(newAudio);
    }

    /// <summary>
    /// Pause, not Stop, so a later Play carries on from where the track was.
    /// </summary>
    public void StopBackgoundSound()
    {
        BackgroundSound.Pause();
    }

    public void PlayBackgoundSound()
    {
        BackgroundSound.Play();
    }
}
