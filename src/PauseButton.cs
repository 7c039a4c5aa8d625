/*
 * Keeps the pause button clickable only while play is running: its collider is disabled on pause
 * and on level completion, and re-enabled on resume.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {

    public BoxCollider ColliderButton;

    public void OnClick()
    {
        GameEvents.Pause();
    }

    void HideControllers()
    {
        ColliderButton.enabled = false;
    }

    void ShowControllers()
    {
        ColliderButton.enabled = true;
    }

    void LevelOver(MissionDTO dto)
    {
        ColliderButton.enabled = false;
    }

    void OnEnable()
    {
        GameEvents.OnPause += HideControllers;
        GameEvents.OnResume += ShowControllers;
        GameEvents.OnLevelCompleted += LevelOver;
    }

    /// <summary>
    /// Unsubscribing here keeps the static events from calling into a disabled or destroyed button.
    /// </summary>
    void OnDisable()
    {
        GameEvents.OnPause -= HideControllers;
        GameEvents.OnResume -= ShowControllers;
        GameEvents.OnLevelCompleted -= LevelOver;
    }
}
