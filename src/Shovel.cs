/*
 * Scores a scoop from the shovel's tilt. Entering a material-tagged trigger records the signed z
 * angle. Leaving it turns the swept angle into a load, which is shown through DirtTaken and lowers
 * the DirtMountain one step. While loaded, tipping past 50 degrees pours the load out until it is
 * empty.
 */
using UnityEngine;

public class Shovel : MonoBehaviour 
{
	public ConstructionMaterialType[] AcceptedTypes;
	public CraneArm DirtTaken;
	public ParticleSystem FallingDirt;

	void Start () 
	{
	
	}

	private float initialDeviation;
	private float finalDeviation;
	private float score;
	private bool isCharged;

	void Update()
	{
		if(isCharged)
		{
			float z = transform.rotation.eulerAngles.z;

			if(z > 180)
			{
				z -= 360;
			}

			// The load drains 0.2 per second, so a load of 1 empties in 5 s.
			if(z > 50)
			{
				FallingDirt.Play();
				score -= Time.deltaTime / 5f;
				DirtTaken.MoveArm(score);

				if(score < 0)
				{
					score = 0;
					isCharged = false;
					FallingDirt.Stop();
					DirtTaken.gameObject.SetActive(false);
				}
			}
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if(IsValid(col.tag))
		{
			// Angles above 180 fold to negatives; for example, 300 becomes −60.
			initialDeviation = transform.rotation.eulerAngles.z;
			// Folded to a signed angle as on exit; a positive entry angle counts as 0.
			if(initialDeviation > 180)
			{
				initialDeviation -= 360;
			}
			initialDeviation = Mathf.Clamp(initialDeviation, -180, 0);
		}
	}

	void OnTriggerExit(Collider col)
	{
		if(IsValid(col.tag))
		{
			finalDeviation = transform.rotation.eulerAngles.z;

			if(finalDeviation > 180)
			{
				finalDeviation -= 360;
			}	

			// For example, entering at −60 and leaving at 0 gives 60/60 = 1. Leaving at 50 or more
			// gives no load.
			float dev = Mathf.Abs(initialDeviation - finalDeviation);

			score = dev / 60f;
			if(finalDeviation >= 50)
			{
				score = 0;
			}
			else
			{
				isCharged = true;
				DirtTaken.gameObject.SetActive(true);
				DirtTaken.MoveArm(score);
				// Each accepted scoop lowers the mountain one step.
				col.GetComponent<DirtMountain>().NextStep();
			}
		}
	}

	bool IsValid(string tag)
	{
		bool valid = false;

		// Any name in ConstructionMaterialType is accepted here.
		foreach(ConstructionMaterialType type in System.Enum.GetValues(typeof(ConstructionMaterialType)))
		{
			if(tag == type.ToString())
			{
				valid = true;
				break;
			}
		}

		return valid;
	}
}
