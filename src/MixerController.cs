/*
 * Spins MixingThing without end from Start using a coroutine. The mixer events start and stop the
 * FallingCement particles along with the matching MasterAudio events. Throttle and steering pass
 * through to the CarUserControl base.
 */
using UnityEngine;
using System.Collections;

public class MixerController : CarUserControl 
{
	public GameObject MixingThing;
	public ParticleSystem FallingCement;
	public float TurningSpeed;
	/// <summary>
	/// The starting angle about x; the y and z angles stay fixed at −90 and −165 below.
	/// </summary>
	private float _xRotation = 65;

	void Start()
	{
		StartCoroutine(TurnMixer());
	}
	
	void ActivateMixer()
	{
		FallingCement.Play();
        DarkTonic.MasterAudio.MasterAudio.FireCustomEvent("CementPourStart", new Vector3());
    }
	
	void StopMixer()
	{
		FallingCement.Stop();
        DarkTonic.MasterAudio.MasterAudio.FireCustomEvent("CementPourStop", new Vector3());
    }

	IEnumerator TurnMixer()
	{
		while(true)
		{
			// The angle grows by TurningSpeed per frame, not per second. For example, 2 at 60 fps
			// is 120 degrees per second.
			_xRotation += TurningSpeed;
			MixingThing.transform.localRotation = Quaternion.Euler(new Vector3(_xRotation, -90, -165));
			yield return new WaitForEndOfFrame();
		}
	}

	void OnEnable()
	{
		MovementEvents.OnAccelerate+= Accelerate;
		MovementEvents.OnSteer += Steer;
		MovementEvents.OnActivateMixer += ActivateMixer;
		MovementEvents.OnStopMixer += StopMixer;
	}
	
	void OnDisable()
	{
		MovementEvents.OnAccelerate-= Accelerate;
		MovementEvents.OnSteer -= Steer;
		MovementEvents.OnActivateMixer -= ActivateMixer;
		MovementEvents.OnStopMixer -= StopMixer;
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
