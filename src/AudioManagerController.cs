/*
 * Keeps the mixer alive across scenes and drives its MusicVol and SFXVol parameters: Start applies
 * the stored preferences (0 when on, -80 when off), then subscribes so that later toggle
 * broadcasts set the same parameters.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManagerController : Bigfoot.Singleton<AudioManagerController>
{

    public AudioMixer MasterMixer;

    void Start()
    {
        DontDestroyOnLoad(gameObject);

        if(PlayerPrefs.GetInt(Preferences.PREF_MUSIC_ON, 1) == 1)
        {
            MasterMixer.SetFloat("MusicVol", 0f);
        }
        else
        {
            MasterMixer.SetFloat("MusicVol", -80f);
        }

        if (PlayerPrefs.GetInt(Preferences.PREF_SOUND_ON, 1) == 1)
        {
            MasterMixer.SetFloat("SFXVol", 0f);
        }
        else
        {
            MasterMixer.SetFloat("SFXVol", -80f);
        }

        // Subscribed only after the initial values are applied, so broadcasts sent before this
        // Start runs are not received.
        AudioManagerEvents.OnMusicVolumeChanged += MusicVolumeChanged;
        AudioManagerEvents.OnSFXVolumeChanged += SFXVolumeChanged;
    }

    void SFXVolumeChanged(float vol)
    {
        MasterMixer.SetFloat("SFXVol", vol);
    }

    void MusicVolumeChanged(float vol)
    {
        MasterMixer.SetFloat("MusicVol", vol);
    }
}
