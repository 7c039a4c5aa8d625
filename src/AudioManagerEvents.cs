/*
 * Static relay between the toggles and the audio controller: each Change method forwards a volume
 * value to its delegate and does nothing when no handler is subscribed.
 */
using UnityEngine;
using System;

public static class AudioManagerEvents 
{
    public static Action<float> OnMusicVolumeChanged;

    public static void ChangeMusicVolume(float musicVol)
    {
        if (OnMusicVolumeChanged != null)
        {
            OnMusicVolumeChanged(musicVol);
        }
    }

    public static Action<float> OnSFXVolumeChanged;

    public static void ChangeSFXVolume(float sfxVol)
    {
        if (OnSFXVolumeChanged != null)
        {
            OnSFXVolumeChanged(sfxVol);
        }
    }

}
