using System;
using CnControls;
using EnemyNamespace;
using InputNamespace;
using SaveData;
using SoundParameters;

[Serializable]
public class Step
{
	public MissionType TypeVehicle;
	public int Amount;
	/// <summary>
	/// The flag is still serialized but is not shown in the Inspector.
	/// </summary>
	[UnityEngine.HideInInspector]
	public bool IsCompleted;
}
