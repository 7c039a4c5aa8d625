/*
 * Static hook through which a Facebook login is announced to its subscribers.
 */
using System;

public static class FacebookEventSystem
{
    public static Action OnFacebookLogin;

    public static void FacebookLogin()
    {
        if (OnFacebookLogin != null)
        {
            OnFacebookLogin();
        }
    }
}
