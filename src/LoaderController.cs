/*
 * Moves Lift along local y and z together within set bounds on each OnMoveLift event. It fires the
 * MasterAudio hydraulics events around the movement and passes throttle and steering to the
 * CarUserControl base.
 */
using UnityEngine;

public class LoaderController : CarUserControl 
{
	public GameObject Lift;
	public float MoveSpeedY;
	public float MoveSpeedZ;

	public float minY	= 0.50f;
	public float maxY	= 2.13f;
	public float minZ	= -1.68f;
	public float maxZ	= -1.558f;

	private float _currentY;
	private float _currentZ;

	/// <summary>
	/// The lift starts at both minimums, matching the default bounds.
	/// </summary>
	void Start () 
	{
		_currentY = minY;
		_currentZ = minZ;
	}

	void MoveLift(float dir)
	{
		// The step per call is fixed and is not scaled by deltaTime. For example, with MoveSpeedY
		// 0.05 and dir 1, y goes from 0.5 to 0.55. Each axis is clamped on its own, so z can stop
		// at its narrow 0.122 range while y keeps moving.
		_currentY += MoveSpeedY * dir;
		_currentZ += MoveSpeedZ * dir;


		if(_currentY > maxY)
		{
			_currentY = maxY;
		}

		if(_currentY < minY)
		{
			_currentY = minY;
		}

		if(_currentZ > maxZ)
		{
			_currentZ = maxZ;
		}
		
		if(_currentZ < minZ)
		{
			_currentZ = minZ;
		}


		// x is written as 0 on every move.
		Lift.transform.localPosition = new Vector3(0, _currentY, _currentZ);
        DarkTonic.MasterAudio.MasterAudio.FireCustomEvent("HydraulicsOn", new Vector3());
        liftingStartingTime = Time.time;
    }

    float liftingStartingTime = 0;
    void Update()
    {
        // Once more than 0.1 s has passed since the last MoveLift call, HydraulicsOff fires on
        // every frame.
        if (Time.time - liftingStartingTime > 0.1f)
        {
            DarkTonic.MasterAudio.MasterAudio.FireCustomEvent("HydraulicsOff", new Vector3());
        }
    }

    void OnEnable()
	{
		MovementEvents.OnAccelerate+= Accelerate;
		MovementEvents.OnSteer += Steer;
		MovementEvents.OnMoveLift += MoveLift;
    }
	
	void OnDisable()
	{
		MovementEvents.OnAccelerate-= Accelerate;
		MovementEvents.OnSteer -= Steer;
		MovementEvents.OnMoveLift -= MoveLift;
	}
	
	void Accelerate(float vel)
	{
		base.Accelerate(vel);
	}
	
	void Steer(float steer)
	{
		base.Steer(steer);
	}
}
