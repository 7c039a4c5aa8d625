/*
 * Sound-effects toggle: Awake sets its preference key, then Start and each later change read the
 * stored setting, which defaults to on, and broadcast 0 or -80.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AMToogleSound : ToogleEffect
{
    private void Awake()
    {
        PreferenceKey = Preferences.PREF_SOUND_ON;        
    }

    void Start()
    {
        ValueChanged();
    }

    public override void ValueChanged()
    {        
        if (PlayerPrefs.GetInt(Preferences.PREF_SOUND_ON, 1) == 1)
        {
            AudioManagerEvents.ChangeSFXVolume(0f);
        }
        else
        {
            AudioManagerEvents.ChangeSFXVolume(-80f);
        }
    }
}
