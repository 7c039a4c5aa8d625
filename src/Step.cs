/*
 * Serializable mission step: vehicle type, required amount and a hidden completion flag.
 */
using System;

[Serializable]
public class Step
{
	public MissionType TypeVehicle;
	public int Amount;
	[UnityEngine.HideInInspector]
	public bool IsCompleted;
}
