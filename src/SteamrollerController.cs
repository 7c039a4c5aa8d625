/*
 * Rolls RollingThing about local z by TurningSpeed times each Accelerate value, so it spins with
 * the throttle's sign. It then passes throttle and steering to the CarUserControl base.
 */
using UnityEngine;

public class SteamrollerController : CarUserControl 
{
	public GameObject RollingThing;
	public float TurningSpeed;
	private float _zRotation;

	void OnEnable()
	{
		MovementEvents.OnAccelerate+= Accelerate;
		MovementEvents.OnSteer += Steer;
	}
	
	void OnDisable()
	{
		MovementEvents.OnAccelerate-= Accelerate;
		MovementEvents.OnSteer -= Steer;
	}
	
	void Accelerate(float vel)
	{
		_zRotation += TurningSpeed * vel;
		RollingThing.transform.localRotation = Quaternion.Euler(new Vector3(0, -90, _zRotation));
		base.Accelerate(vel);
	}
	
	void Steer(float steer)
	{
		base.Steer(steer);
	}
}
