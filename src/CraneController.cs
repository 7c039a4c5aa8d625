/*
 * Drives a crane vehicle from MovementEvents. Throttle and steering pass through to the
 * CarUserControl base. Turning rotates Crane about local y, leaning rotates Crane1 about local z,
 * and expansion extends two CraneArm sections one after the other. Every handler advances by
 * Time.deltaTime times a speed, so it expects one call per frame while its button is held.
 */
using UnityEngine;

public class CraneController : CarUserControl 
{
	public float ArmSpeed;
	public float RotationSpeed;
	public GameObject Crane;
    public GameObject Crane1;
	public CraneArm Arm1;
	public CraneArm Arm2;
	public float TurningSpeed;
	
	/// <summary>
	/// Extension fractions for each arm, starting at 0 and aimed at the 0 to 1 range; they are
	/// passed to CraneArm.MoveArm.
	/// </summary>
	private float _arm1Expansion;
	private float _arm2Expansion;
	
	void Start () 
	{
	
	}

	void OnEnable()
	{
		MovementEvents.OnAccelerate+= Accelerate;
		MovementEvents.OnSteer += Steer;
		MovementEvents.OnExpandArm += ExpandArm;
		MovementEvents.OnContractArm += ContractArm;
		MovementEvents.OnTurnRight+= TurnRight;
		MovementEvents.OnTurnLeft += TurnLeft;
        MovementEvents.OnLeanForward += LeanForward;
        MovementEvents.OnLeanBackwards += LeanBackwards;
	}
	
	void OnDisable()
	{
		MovementEvents.OnAccelerate-= Accelerate;
		MovementEvents.OnSteer -= Steer;
		MovementEvents.OnExpandArm -= ExpandArm;
		MovementEvents.OnContractArm -= ContractArm;
		MovementEvents.OnTurnRight-= TurnRight;
		MovementEvents.OnTurnLeft -= TurnLeft;
        MovementEvents.OnLeanForward -= LeanForward;
        MovementEvents.OnLeanBackwards -= LeanBackwards;
	}

    void LeanForward()
    {
        Vector3 rot = Crane1.transform.localEulerAngles;
        // Only the copy in rot changes, so the new z is the old z minus deltaTime·RotationSpeed.
        // For example, a speed of 30 over a 0.02 s frame gives 0.6 degrees per call.
        Vector3 newRot = new Vector3(rot.x, rot.y, rot.z -= Time.deltaTime * RotationSpeed);
        Crane1.transform.localEulerAngles = newRot;
    }

    void LeanBackwards()
    {
        Vector3 rot = Crane1.transform.localEulerAngles;
        Vector3 newRot = new Vector3(rot.x, rot.y, rot.z += Time.deltaTime * RotationSpeed);
        Crane1.transform.localEulerAngles = newRot;
    }

	void TurnLeft()
	{
		Vector3 rot = Crane.transform.localEulerAngles;
		// Yaw of the Crane object only; the angle is not limited here.
		Vector3 newRot = new Vector3(rot.x, rot.y -= Time.deltaTime * RotationSpeed, rot.z);
		Crane.transform.localEulerAngles = newRot;
	}
	
	void TurnRight()
	{
		Vector3 rot = Crane.transform.localEulerAngles;
		Vector3 newRot = new Vector3(rot.x, rot.y += Time.deltaTime * RotationSpeed, rot.z);
		Crane.transform.localEulerAngles = newRot;
	}

	/// <summary>
	/// Retracts Arm2 before Arm1, the reverse of the expand order. The bound is checked before the
	/// step, so the last step can go below 0 (for example 0.01 − 0.02 = −0.01), and that value is
	/// passed on as is.
	/// </summary>
	void ContractArm()
	{
		if(_arm2Expansion > 0)
		{
			_arm2Expansion -= Time.deltaTime * ArmSpeed;
			Arm2.MoveArm(_arm2Expansion);
		}
		else if(_arm1Expansion > 0)
		{
			_arm1Expansion -= Time.deltaTime * ArmSpeed;
			Arm1.MoveArm(_arm1Expansion);
		}
	}
	
	/// <summary>
	/// Arm1 must reach 1 before Arm2 starts extending; the final step can also go past 1.
	/// </summary>
	void ExpandArm()
	{
		if(_arm1Expansion < 1)
		{
			_arm1Expansion += Time.deltaTime * ArmSpeed;
			Arm1.MoveArm(_arm1Expansion);
		}
		else if(_arm2Expansion < 1)
		{
			_arm2Expansion += Time.deltaTime * ArmSpeed;
			Arm2.MoveArm(_arm2Expansion);
		}
	}

	/// <summary>
	/// These wrappers let the base methods be subscribed to the float events.
	/// </summary>
	void Accelerate(float vel)
	{
		base.Accelerate(vel);
	}
	
	void Steer(float steer)
	{
		base.Steer(steer);
	}
}
