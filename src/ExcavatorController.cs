/*
 * Maps MovementEvents onto excavator parts. Turning rotates Base about y at RotationSpeed. Leaning
 * rotates Arm1 about z, and the expand/contract events rotate Arm2 about z, both at ArmSpeed. The
 * Aux pair rotates Shovel about z at ShovelSpeed. Throttle and steering go directly to the
 * inherited CarUserControl methods. Every step is scaled by Time.deltaTime, and no angle is
 * clamped.
 */
using UnityEngine;

public class ExcavatorController : CarUserControl 
{
	public float ArmSpeed;
	public float RotationSpeed;
    public float ShovelSpeed = 30.0f;
	public GameObject Base;
	public GameObject Arm1;
	public GameObject Arm2;
	public GameObject Shovel;
	public Material TrackMaterial;

	void OnEnable()
	{
		// The base methods are subscribed directly, because this class has no Accelerate or Steer
		// wrappers.
		MovementEvents.OnAccelerate+= Accelerate;
		MovementEvents.OnSteer += Steer;
		MovementEvents.OnTurnLeft += TurnLeft;
		MovementEvents.OnTurnRight+= TurnRight;
		MovementEvents.OnLeanForward += LeanForward;
		MovementEvents.OnLeanBackwards += LeanBackwards;
        // The events named for expanding and contracting the arm bend Arm2 here instead of
        // extending it.
        MovementEvents.OnExpandArm += LeanArmF;
        MovementEvents.OnContractArm += LeanArmB;
        MovementEvents.OnExpandArmAux += LeanArmFAux;
        MovementEvents.OnContractArmAux += ContractArmAux;
	}
	
	void OnDisable()
	{
		MovementEvents.OnAccelerate-= Accelerate;
		MovementEvents.OnSteer -= Steer;
		MovementEvents.OnTurnLeft -= TurnLeft;
		MovementEvents.OnTurnRight-= TurnRight;
		MovementEvents.OnLeanForward -= LeanForward;
		MovementEvents.OnLeanBackwards -= LeanBackwards;
        MovementEvents.OnExpandArm -= LeanArmF;
        MovementEvents.OnContractArm -= LeanArmB;
        MovementEvents.OnExpandArmAux -= LeanArmFAux;
        MovementEvents.OnContractArmAux -= ContractArmAux;
	}

    /// <summary>
    /// Contracting raises the shovel's z angle and expanding lowers it. At the default of 30, one
    /// 1/60 s frame turns it 0.5 degrees.
    /// </summary>
    void ContractArmAux()
    {
        Vector3 rot = Shovel.transform.localEulerAngles;
        Vector3 newRot = new Vector3(rot.x, rot.y, rot.z += Time.deltaTime * ShovelSpeed);
        Shovel.transform.localEulerAngles = newRot;
    }

    void LeanArmFAux()
    {
        Vector3 rot = Shovel.transform.localEulerAngles;
        Vector3 newRot = new Vector3(rot.x, rot.y, rot.z -= Time.deltaTime * ShovelSpeed);
        Shovel.transform.localEulerAngles = newRot;
    }

    void LeanArmB()
    {
        // Contracting raises z and expanding lowers it, matching LeanBackwards/LeanForward on
        // Arm1.
        Vector3 rot = Arm2.transform.localEulerAngles;
        Vector3 newRot = new Vector3(rot.x, rot.y, rot.z += Time.deltaTime * ArmSpeed);
        Arm2.transform.localEulerAngles = newRot;
    }

    void LeanArmF()
    {
        Vector3 rot = Arm2.transform.localEulerAngles;
        Vector3 newRot = new Vector3(rot.x, rot.y, rot.z -= Time.deltaTime * ArmSpeed);
        Arm2.transform.localEulerAngles = newRot;
    }

    /// <summary>
    /// Arm1 lowers its z when leaning forward and raises it when leaning backwards.
    /// </summary>
    void LeanForward()
	{
		Vector3 rot = Arm1.transform.localEulerAngles;
		Vector3 newRot = new Vector3(rot.x, rot.y, rot.z -= Time.deltaTime * ArmSpeed);
		Arm1.transform.localEulerAngles = newRot;
	}
	
	void LeanBackwards()
	{
		Vector3 rot = Arm1.transform.localEulerAngles;
		Vector3 newRot = new Vector3(rot.x, rot.y, rot.z += Time.deltaTime * ArmSpeed);
		Arm1.transform.localEulerAngles = newRot;
	}
	
	/// <summary>
	/// Only Base yaws, so the parts attached under it turn with it.
	/// </summary>
	void TurnLeft()
	{
		Vector3 rot = Base.transform.localEulerAngles;
		Vector3 newRot = new Vector3(rot.x, rot.y -= Time.deltaTime * RotationSpeed, rot.z);
		Base.transform.localEulerAngles = newRot;
	}
	
	void TurnRight()
	{
		Vector3 rot = Base.transform.localEulerAngles;
		Vector3 newRot = new Vector3(rot.x, rot.y += Time.deltaTime * RotationSpeed, rot.z);
		Base.transform.localEulerAngles = newRot;
	}
}
