/*
 * Asks the Facebook SDK to log in with email and publish permissions, then raises the login event
 * or logs the error.
 */
using Facebook;
using UnityEngine;

public class FacebookLogin : MonoBehaviour
{
    public void Login()
    {
        FB.Login("email,publish_actions", result =>
        {
            if (FB.IsLoggedIn)
            {
                FacebookEventSystem.FacebookLogin();
            }
            else
            {
                Debug.Log(result.Error);
            }
        });
    }
}
