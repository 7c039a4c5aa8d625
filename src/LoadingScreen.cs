/*
 * Shows the loading image when a level starts loading, listening only while this component is
 * enabled.
 */
using UnityEngine;
using System;

public class LoadingScreen : MonoBehaviour
{
	public GameObject Image;

	private void OnEnable()
	{
		GeneralEventSystem.OnLevelStartLoadingEvent += ShowLoading;
	}

	private void OnDisable()
	{
		GeneralEventSystem.OnLevelStartLoadingEvent -= ShowLoading;
	}

	/// <summary>
	/// The level string argument is ignored.
	/// </summary>
	private void ShowLoading(String s)
	{
		Image.SetActive(true);
	}
}
