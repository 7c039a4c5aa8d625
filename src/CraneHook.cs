/*
 * Welds any entering collider whose tag matches AcceptedType's name to this hook's Rigidbody with
 * a FixedJoint, unless that collider already has one.
 */
using UnityEngine;

public class CraneHook : MonoBehaviour 
{
	public ConstructionMaterialType AcceptedType;

	void OnTriggerEnter(Collider col)
	{
		if(col.tag == AcceptedType.ToString())
		{
			FixedJoint fj = col.GetComponent<FixedJoint>();
			if(fj == null)
			{
				fj = col.gameObject.AddComponent<FixedJoint>();
				fj.connectedBody = gameObject.GetComponent<Rigidbody>();
			}
		}
	}
}
