using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton sound player. Effects reuse idle pooled AudioSources, and footsteps use a dedicated
/// source.
/// </summary>
public class SoundController : MonoBehaviour
{
    //Singleton
    public static SoundController Ins;
    //Variables
    //Audio Sources List
    public List<AudioSource> AudioSources;
    //Audio Clip List
    public List<AudioClip> Clips;
    //Background Audio Source
    public AudioSource BackgroundAudioSource;
    //Tieng buoc chan
    public AudioSource TiengBuocChan;
    public bool IsSound = true;
    //Unity Functions
    //Awake
    public void Awake()
    {
        Ins = this;
    }
    //Methods
    public void PlaySoundEffect(int index)
    {
        //Get inactive Audio Source
        AudioSource audioSource = GetAudioSource();
        //Change the Clip
        audioSource.clip = Clips[index];
        //Play the audio source
        audioSource.Play();
    }

    public void PlayTiengBuocChan()
    {
        // The isPlaying check lets this be called every frame without restarting the clip.
        if (!TiengBuocChan.isPlaying)
        {
            TiengBuocChan.Play();
        }
    }

    public void TatTiengBuocChan()
    {
        TiengBuocChan.Stop();
    }

    //Get Inactive Audio Source
    private AudioSource GetAudioSource()
    {
        //Find inactive Audio Source in list
        foreach (var audioSource in AudioSources)
        {
            if (!audioSource.isPlaying)
            {
                //Return the Inactive Audio source
                return audioSource;
            }
        }
        //Create and Return if no inactive Audio Source found
        AudioSource newAudioSource = gameObject.AddComponent<AudioSource>();

        AudioSources.Add(newAudioSource);

        return newAudioSource;
    }
}
