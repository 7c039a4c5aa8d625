/*
 * Each frame, releasing the configured key executes every delegate in Targets.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeyBinder : MonoBehaviour
{
	public KeyCode Key;
	public List<EventDelegate> Targets = new List<EventDelegate>();

	void Update()
	{
		// GetKeyUp is true only on the frame of release.
		if (Input.GetKeyUp(Key))
			EventDelegate.Execute(Targets);
	}
}
