/*
 * Turns touches and sideways device tilt into movement events for a vehicle with two modes, chosen
 * by isOnGround. In driving mode it uses the base class's pedals plus a lock-to-ground button; in
 * grounded mode it uses four button pairs for arm, turn, lean and shovel. Update sends events for
 * the current mode each frame, and OnGUI draws only that mode's buttons. Pause and level end hide
 * the buttons, and resume shows them again.
 */
using UnityEngine;

public class ControlUIExcavator : ControlsUI
{
	public TouchScreenVal LockToGround;
	public TouchScreenVal UnlockFromGround;

	public TouchScreenVal RotateLeft;
	public TouchScreenVal RotateRight;

	public TouchScreenVal Expand;
	public TouchScreenVal Contract;

	public TouchScreenVal LeanForward;
	public TouchScreenVal LeanBackwards;

	public TouchScreenVal ShovelUp;
	public TouchScreenVal ShovelDown;

	/// <summary>
	/// Picks the button set that Update reads and OnGUI draws. It starts false, so play begins in
	/// driving mode, and each switch calls MovementEvents.SwitchMode before flipping it.
	/// </summary>
	private bool isOnGround;

    /// <summary>
    /// While false, OnGUI draws nothing, but Update still reads touches and sends events.
    /// </summary>
    private bool _showControllers = true;

    private void Update()
    {
        if (Input.touchCount > 0)
        {
            // The pan follows this frame's touches only.
            _freeCam.x = 0f;
            // This only counts pedal touches earlier in this loop. A pedal touch later in the list
            // sends its own value after any 0 sent below.
            bool onPedal = false;
            for (int i = 0; i < Input.touchCount; ++i)
            {
                var touch = Input.GetTouch(i);

                // The mode is read per touch, so after a switch inside this loop the frame's
                // remaining touches take the other branch.
                if (isOnGround)
                {
                    if (UnlockFromGround.OnTouchRelease())
                    {
                        MovementEvents.SwitchMode();
                        isOnGround = false;
                    }

                    // Each pair is an if/else, so when a touch reports for both buttons of a pair
                    // only the first fires. The four pairs are tested independently, so one touch
                    // can fire one event from each pair.
                    if (Expand.OnTouchPress(touch))
                    {
                        MovementEvents.ExpandArm();
                    }
                    else if (Contract.OnTouchPress(touch))
                    {
                        MovementEvents.ContractArm();
                    }
                    if (RotateLeft.OnTouchPress(touch))
                    {
                        MovementEvents.TurnLeft();
                    }
                    else if (RotateRight.OnTouchPress(touch))
                    {
                        MovementEvents.TurnRight();
                    }
                    if (LeanForward.OnTouchPress(touch))
                    {
                        MovementEvents.LeanForward();
                    }
                    else if (LeanBackwards.OnTouchPress(touch))
                    {
                        MovementEvents.LeanBackwards();
                    }
                    if (ShovelUp.OnTouchPress(touch))
                    {
                        MovementEvents.ExpandArmAux();
                    }
                    else if (ShovelDown.OnTouchPress(touch))
                    {
                        MovementEvents.ContractArmAux();
                    }

                }else
                {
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
                    else
                    { 
                        // A touch that misses both pedals cuts the throttle, unless another touch
                        // holds a pedal, and pans the camera toward the side of the screen it falls
                        // on. With a width of 1080, x = 600 pans right (1). Screen.width / 2 is
                        // integer division.
                        if (!onPedal)
                            MovementEvents.Accelerate(0f);
                        float x = touch.position.x;
                        if (x > Screen.width / 2)
                            _freeCam.x = 1;
                        else
                            _freeCam.x = -1;
                    }

                    if(LockToGround.OnTouchRelease())
                    {
                        Debug.Log("LOCK TO GROUND BIATCH!!!");
                        MovementEvents.SwitchMode();
                        isOnGround = true;
                    }

                }
            }
        }
        else
        {
            // With no touches the pan stops and the throttle is cut, in either mode.
            _freeCam.x = 0f;
            MovementEvents.Accelerate(0f);
        }

        // Only the x tilt is kept, and normalizing when its square exceeds 1 clamps it to -1..1:
        // 1.5 becomes 1, while -0.3 stays -0.3. The result is then scaled by TiltSensitivity, and
        // steering is sent in both modes.
        Vector3 dir = Vector3.zero;
        dir.x = Input.acceleration.x;
        if (dir.sqrMagnitude > 1)
            dir.Normalize();
        MovementEvents.Steer(dir.x * TiltSensitivity);

    }

	public override void OnGUI()
	{
		if (!_showControllers) return;
			
		// Grounded mode draws only its own buttons. Driving mode lets the base class draw first
		// and then adds the lock button.
		if (isOnGround)
		{
			
			UnlockFromGround.Draw();
			RotateLeft.Draw();			
			RotateRight.Draw();
			Expand.Draw();
			Contract.Draw();
			LeanForward.Draw();
			LeanBackwards.Draw();
			ShovelUp.Draw();
			ShovelDown.Draw();

		}else
		{
			
			base.OnGUI ();
			LockToGround.Draw ();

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
        // These handlers are added here and removed in OnDisable, so the events stop calling into
        // this component once it is disabled. LevelOver only exists to match the MissionDTO
        // argument of level completion.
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
