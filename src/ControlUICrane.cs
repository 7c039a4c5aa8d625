/*
 * Turns this frame's touches into MovementEvents commands for a crane vehicle, in one of two
 * modes. In driving mode the pedal buttons set acceleration and a touch on no button pans the free
 * camera. In ground mode the paired buttons expand, rotate and lean the arm. The LockToGround and
 * UnlockFromGround releases switch between the modes, and OnGUI draws the button set for the
 * current mode. Accelerometer x tilt is sent as steering on every frame in either mode, and
 * GameEvents hide the buttons during pause and at level end.
 */
using UnityEngine;

public class ControlUICrane : ControlsUI
{
	public TouchScreenVal LockToGround;
	public TouchScreenVal UnlockFromGround;

	public TouchScreenVal RotateLeft;
	public TouchScreenVal RotateRight;
	public TouchScreenVal Expand;
	public TouchScreenVal Contract;
	public TouchScreenVal Lift;
	public TouchScreenVal Drop;

	/// <summary>
	/// False means driving mode and true means crane-operation mode. Each flip also calls
	/// MovementEvents.SwitchMode, which keeps Update's input branches and OnGUI's button set in
	/// step.
	/// </summary>
	private bool isOnGround;
	private bool _showControllers = true;

	void Update()
	{
		if (Input.touchCount > 0)
		{
			// The pan follows this frame's touches only.
			_freeCam.x = 0;
			// Set once any earlier touch in this frame's loop hits a pedal, so a later stray touch
			// does not send Accelerate(0) and cancel it.
			bool onPedal = false;
			for( int i = 0; i < Input.touchCount; i ++)
			{
				Touch t = Input.GetTouch(i);

				if(isOnGround)
				{
					// Checked once per touch inside the loop; after the mode flips, the remaining
					// touches in this frame take the driving branch.
					if(UnlockFromGround.OnTouchRelease())
					{
						MovementEvents.SwitchMode();
						isOnGround = false;
					}

					// Each else-if pair lets one touch trigger at most one direction per axis,
					// with the first button winning. CraneController scales each call by
					// Time.deltaTime, so holding a button moves the arm steadily.
					if(Expand.OnTouchPress(t))
					{
						MovementEvents.ExpandArm();
					}
					else if(Contract.OnTouchPress(t))
					{
						MovementEvents.ContractArm();
					}

					if(RotateLeft.OnTouchPress(t))
					{
						MovementEvents.TurnLeft();
					}
					else if(RotateRight.OnTouchPress(t))
					{
						MovementEvents.TurnRight();
					}

					if(Lift.OnTouchPress(t))
					{
						MovementEvents.LeanForward();
					}
					else if(Drop.OnTouchPress(t))
					{
						MovementEvents.LeanBackwards();
					}
				}
				else
				{
					if(AccelerateButton.OnTouchPress(t))
					{
						MovementEvents.Accelerate(1);
						onPedal = true;
					}
					else if(BrakeButton.OnTouchPress(t))
					{
						MovementEvents.Accelerate(-1);
						onPedal = true;
					}
					else 
					{
						// A touch on no button stops driving, unless another touch holds a pedal, and
						// pans the free camera toward the touched screen half.
						if(!onPedal)
							MovementEvents.Accelerate(0);
						
						float xPos = t.position.x;
						if(xPos > Screen.width / 2)
						{
							_freeCam.x = 1;
						}
						else
						{
							_freeCam.x = -1;
						}
					}

					// After this flip, the remaining touches in this frame are read as crane
					// controls.
					if(LockToGround.OnTouchRelease())
					{
						MovementEvents.SwitchMode();
						isOnGround = true;
					}
				}
			}
		}
		else
		{
			// With no touches at all, both the pan and the throttle reset.
			_freeCam.x = 0;
			MovementEvents.Accelerate(0);
		}

		// Only x tilt is used, so normalizing just clamps it to [-1, 1]; for example, a tilt of
		// 1.4 becomes 1 before TiltSensitivity scales it.
		Vector3 dir = Vector3.zero;
		dir.x = Input.acceleration.x;
		if (dir.sqrMagnitude > 1)
			dir.Normalize();
		
		MovementEvents.Steer(dir.x * TiltSensitivity);
	}

	public override void OnGUI()
	{
		if (!_showControllers) return;
		// The two button sets mirror the two branches of Update.
		if(!isOnGround)
		{
			AccelerateButton.Draw();
			BrakeButton.Draw();
			LockToGround.Draw();
		}
		else
		{
			UnlockFromGround.Draw();

			RotateLeft.Draw();
			RotateRight.Draw();
			
			Expand.Draw();
			Contract.Draw();
			
			Lift.Draw();
			Drop.Draw();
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

	/// <summary>
	/// The mission data is ignored. Only OnResume sets the flag back to true, so the controls stay
	/// hidden after a win or a loss.
	/// </summary>
	private void LevelOver(MissionDTO dto)
	{
		_showControllers = false;
	}

	/// <summary>
	/// Each subscription here is undone in OnDisable, so a disabled UI receives no game events.
	/// </summary>
	private void OnEnable()
	{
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
