// Stand-in for the MasterAudio audio plug-in: records custom events and prints each change.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        public static string LastCustomEvent;

        public static void FireCustomEvent(string name, Vector3 position)
        {
            if (name != LastCustomEvent)
            {
                Debug.Log("Audio event: " + name);
            }
            LastCustomEvent = name;
        }
    }
}
