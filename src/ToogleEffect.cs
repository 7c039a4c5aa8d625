/*
 * A click flips a PlayerPrefs flag between 1 and 0, with an unset flag counting as 1, then calls
 * the overridable ValueChanged.
 */
using UnityEngine;

public class ToogleEffect : MonoBehaviour
{
    public string PreferenceKey;

    private void OnClick()
    {
        PlayerPrefs.SetInt(PreferenceKey, PlayerPrefs.GetInt(PreferenceKey, 1) == 1 ? 0 : 1);
        ValueChanged();
    }

    public virtual void ValueChanged()
    {
    }
}
