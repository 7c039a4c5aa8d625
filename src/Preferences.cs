/// <summary>
/// Key strings for the music-on and sound-on preferences.
/// </summary>
public static class Preferences
{
    public const string PREF_MUSIC_ON = "PREF_MUSIC_ON";
    public const string PREF_SOUND_ON = "PREF_SOUND_ON";
}
