/*
 * Turns touches and sideways tilt into movement events for a vehicle with a lift. Pedal touches
 * set the throttle, the two lift buttons move the lift, and other touches cut the throttle and pan
 * the camera. OnGUI draws the base controls and the lift buttons unless a pause or level end has
 * hidden them.
 */
using UnityEngine;

public class ControlUILoader : ControlsUI
{
    public TouchScreenVal LiftUp;
    public TouchScreenVal LiftDown;

    private bool _showControllers = true;

    private void Update()
    {
        if (Input.touchCount > 0)
        {
            // The pan follows this frame's touches only.
            _freeCam.x = 0f;
            // This only counts pedal touches earlier in the loop, so a later pedal touch resends
            // its value after a 0.
            bool onPedal = false;
            for (int i = 0; i < Input.touchCount; ++i)
            {
                var touch = Input.GetTouch(i);
                // One if/else chain tests accelerate, then brake, lift up and lift down, and each
                // touch acts on its first match only. A lift touch neither cuts the throttle nor
                // pans.
                if (AccelerateButton.OnTouchPress(touch))
                {
                    MovementEvents.Accelerate(1f);
                    onPedal = true;
                }
                else if (BrakeButton.OnTouchPress(touch))
                {
                    MovementEvents.Accelerate(-1f);
                    onPedal = true;
                }
                else if(LiftUp.OnTouchPress(touch))
                {
                    MovementEvents.MoveLift(1f);
                }
                else if (LiftDown.OnTouchPress(touch))
                {
                    MovementEvents.MoveLift(-1f);
                }
                else
                {
                    // A touch on no button cuts the throttle, unless another touch holds a pedal, and
                    // pans the camera by screen half. x > Screen.width / 2 pans right.
                    if (!onPedal)
                        MovementEvents.Accelerate(0f);
                    float x = touch.position.x;
                    if (x > Screen.width / 2)
                        _freeCam.x = 1;
                    else
                        _freeCam.x = -1;
                }
            }
        }
        else
        {
            _freeCam.x = 0f;
            MovementEvents.Accelerate(0f);
        }

        // Tilt x is clamped to -1..1 by normalizing when its square exceeds 1: 1.5 gives 1. It is
        // then scaled by TiltSensitivity.
        Vector3 dir = Vector3.zero;
        dir.x = Input.acceleration.x;
        if (dir.sqrMagnitude > 1)
            dir.Normalize();
        MovementEvents.Steer(dir.x * TiltSensitivity);

    }

    public virtual void OnGUI()
    {
        if (_showControllers)
        {
            // The base drawing comes first, then the two lift buttons.
            base.OnGUI();
            LiftUp.Draw();
            LiftDown.Draw();
        }
    }

    private void HideControllers()
    {
        _showControllers = false;
    }

    private void ShowControllers()
    {
        _showControllers = true;
    }

    private void LevelOver(MissionDTO dto)
    {
        _showControllers = false;
    }

    private void OnEnable()
    {
        // Pause and level loss both use HideControllers, and completion goes through LevelOver for
        // its MissionDTO argument.
        GameEvents.OnPause += HideControllers;
        GameEvents.OnResume += ShowControllers;
        GameEvents.OnLevelCompleted += LevelOver;
        GameEvents.OnLevelLost += HideControllers;
    }

    private void OnDisable()
    {
        GameEvents.OnPause -= HideControllers;
        GameEvents.OnResume -= ShowControllers;
        GameEvents.OnLevelCompleted -= LevelOver;
        GameEvents.OnLevelLost -= HideControllers;
    }

}
