/*
 * Freezes game time and shows the pause panel when a pause event fires; Resume and GoToMenu both
 * restore normal time before leaving.
 */
using UnityEngine;
using Bigfoot;

public class PausePanel : MonoBehaviour
{
    public GameObject Container;

    void OnEnable()
    {
        GameEvents.OnPause += Pause;
    }
    
    void OnDisable()
    {
        GameEvents.OnPause -= Pause;
    }

    void Pause()
    {
        Time.timeScale = 0f;
        Container.SetActive(true);
    }

    public void Resume()
    {
        Time.timeScale = 1f;
        Container.SetActive(false);
        // Raising this event lets other listeners, such as the pause button, enable themselves
        // again.
        GameEvents.Resume();
    }

    public void GoToMenu()
    {
        Time.timeScale = 1f;
        GeneralEventSystem.Instance.LoadLevelWithConfig("Menu", GameController.Instance._dto);
    }
}
