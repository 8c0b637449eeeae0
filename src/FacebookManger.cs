using System;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Facebook sign-in and the link share that earns the share reward. Both callbacks get true on
/// success, false on an error or a cancel.
/// </summary>
public class FacebookManger
{
    private const string shareLink = "https://studio.example/";

    private static FacebookManger instance = null;
    public static FacebookManger Get
    {
        get
        {
            if (instance == null)
            {
                instance = new FacebookManger();
            }
            return instance;
        }
    }

    private FacebookManger()
    {
        FB.Init();
    }

    public bool IsLoggedIn
    {
        get
        {
            return FB.IsLoggedIn;
        }
    }

    public void Login(Action<bool> callback)
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile" }, (result) =>
        {
            callback(string.IsNullOrEmpty(result.Error) && !result.Cancelled);
        });
    }

    public void Logout()
    {
        FB.LogOut();
    }

    public void Share(Action<bool> callback)
    {
        FB.ShareLink(new Uri(shareLink), (result) =>
        {
            callback(string.IsNullOrEmpty(result.Error) && !result.Cancelled);
        });
    }
}
