/*
 * Forwards app lifecycle and push-token events to the Igaworks plugin through a lazily created
 * shared instance. InitFireBase hooks Firebase Messaging so each new FCM token is registered with
 * LiveOps. InitUserId sets the device identifier as the user ID and enables LiveOpsResume, which
 * returns early before that call.
 */
using GooglePlayGames.BasicApi;
using IgaworksUnityAOS;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class CIgawokrsManager
{
    private static CIgawokrsManager instance = null;
    public static CIgawokrsManager Get
    {
        get
        {
            if (instance == null)
            {
                instance = new CIgawokrsManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Set only by InitUserId and never cleared.
    /// </summary>
    bool mInit;

    public void Init()
    {
        IgaworksUnityPluginAOS.InitPlugin();
        IgaworksUnityPluginAOS.LiveOps.setNotificationIconName("noticon");
    }

    public void InitFireBase()
    {
        // These are static events, and nothing here removes the handlers, so they stay attached
        // after this call.
        Firebase.Messaging.FirebaseMessaging.TokenReceived += OnTokenReceived;
        Firebase.Messaging.FirebaseMessaging.MessageReceived += OnMessageReceived;
    }

    public void OnTokenReceived(object sender, Firebase.Messaging.TokenReceivedEventArgs token)
    {
        IgaworksUnityPluginAOS.LiveOps.registerFCMToken(token.Token);
    }

    public void OnMessageReceived(object sender, Firebase.Messaging.MessageReceivedEventArgs e)
    {
    }

    public void InitUserId()
    {
        mInit = true;
        IgaworksUnityPluginAOS.Common.setUserId(SystemInfo.deviceUniqueIdentifier);
    }

    public void StartSession()
    {
        IgaworksUnityPluginAOS.Common.startSession();
    }

    public void requestPopupResource()
    {
        IgaworksUnityPluginAOS.LiveOps.requestPopupResource();
    }

    public void LiveOpsResume()
    {
        if(!mInit)
        {
            return;
        }

        IgaworksUnityPluginAOS.LiveOps.resume();
    }

    public void ShowPopup()
    {
        IgaworksUnityPluginAOS.LiveOps.showPopUp("ballvader");
    }

    public void EndSession()
    {
        IgaworksUnityPluginAOS.Common.endSession();
    }
}
