/// <summary>
/// The vehicle kinds; GameEvents reports a purchase with one of these.
/// </summary>
public enum MissionType
{
    LOADER,
    MIXER,
    STEAMROLLER,
    EXCAVATOR,
    CRANE
}
