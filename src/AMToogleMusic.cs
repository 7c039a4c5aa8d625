/*
 * Music on/off toggle: it reads the stored music preference, which defaults to on, and broadcasts
 * 0 when on or -80 when off.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AMToogleMusic : ToogleEffect {

    void Start()
    {        
        ValueChanged();
    }

    private void Awake()
    {
        // Set in Awake so the key exists before Start's first ValueChanged.
        PreferenceKey = Preferences.PREF_MUSIC_ON;        
    }

    public override void ValueChanged()
    {
        base.ValueChanged();

        if (PlayerPrefs.GetInt(Preferences.PREF_MUSIC_ON, 1) == 1)
        {
            AudioManagerEvents.ChangeMusicVolume(0f);
        }
        else
        {
            AudioManagerEvents.ChangeMusicVolume(-80f);
        }
    }
}
