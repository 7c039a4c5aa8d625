/*
 * Opens AndroidURL via Application.OpenURL when this object receives OnClick.
 */
using UnityEngine;

public class UrlButtonStoreDependant : MonoBehaviour
{

	public string AndroidURL;
	public string IosURL;
	public string WP8URL;

	void OnClick()
	{
		Application.OpenURL(AndroidURL);
	}
}
