/*
 * Static hook that MissionButton raises with its mission data when its timer ends.
 */
using System;

public static class MapEvents
{
    public static Action<MissionDTO> OnMissionCompleted;

    public static void MissionCompleted(MissionDTO dto)
    {
        if (OnMissionCompleted != null)
        {
            OnMissionCompleted(dto);
        }
    }
}
