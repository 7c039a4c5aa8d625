/*
 * Moves an object from InitialPosition toward EndPosition in Steps equal parts, with one animated
 * part for each NextStep call. The coroutine interpolates localPosition through Move.
 */
using UnityEngine;
using System.Collections;

public class DirtMountain : MonoBehaviour 
{
	public int Steps;
	public float Speed;
	public Vector3 InitialPosition;
	public Vector3 EndPosition;

	private int _currentStep;
	private float _currentPerc;
	private bool _isAnimating;

	public void NextStep()
	{
		StartCoroutine(AnimateStep());
	}

	private IEnumerator AnimateStep()
	{
		// Calls made during an animation or after the last step do nothing; if Steps is 0, nothing
		// ever moves.
		if(_currentStep < Steps && !_isAnimating)
		{
			_isAnimating = true;

			// For example, with Steps = 4 the targets are 0.25, 0.5, 0.75 and 1. The loop moves to
			// the value before each increment, and _currentPerc carries its overshoot into the
			// next step.
			float targetPerc = (_currentStep + 1f) / Steps;
			_currentStep ++;

			while(_currentPerc <= targetPerc)
			{
				Move(_currentPerc);
				_currentPerc += Time.deltaTime * Speed;
				yield return new WaitForEndOfFrame();
			}

			_isAnimating = false;
		}
	}

	/// <summary>
	/// Editor context menu entries record the object's current local position as an endpoint.
	/// </summary>
	[ContextMenu("Set Initial Pos")]
	public void SetInitialPosition()
	{
		InitialPosition = transform.localPosition;
	}

	[ContextMenu("Set End Pos")]
	public void SetEndPosition()
	{
		EndPosition = transform.localPosition;
	}

	void Start () 
	{
		transform.localPosition = InitialPosition;
	}

	public void Move(float percentage)
	{
		Vector3 dir = EndPosition - InitialPosition;
		Vector3 partial = dir * percentage;
		partial += InitialPosition;

		transform.localPosition = partial;
	}
}
