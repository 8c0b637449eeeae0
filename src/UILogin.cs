/*
 * A sign-in popup for Google play services. Each show labels its buttons and runs GoogleLogin,
 * which signs in through CFireBaseManager when needed, then reveals the Login object and sets the
 * sign-in label to sign out. The sign-in button switches between signing in and signing out. The
 * achievement and leaderboard buttons sign in first when the user is signed out, so a second press
 * is needed to open the platform view.
 */
using UnityEngine;
using UnityEngine.UI;

using EventSystem;

public class UILogin : UIPopup
{
    public Transform Google ;
    public Transform GameCenter ;
    public Transform Login ;
    public Transform Logout ;
    public Text SigninText ;

    protected override void OnAwake()
    {
        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(transform, "Leaderboard"), OnClickLeaderboard);
        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(transform, "Achievement"), OnClickAchievement);
        UIEventDelegateUtils.SetOnClick(Utility.GetComponent<Button>(transform, "Login"), OnClickSignIn);

        // The Login object stays hidden until GoogleLogin finds or completes a signed-in user.
        Login.gameObject.SetActive(false);
        
    }

    /// <summary>
    /// A successful sign-in also loads the one-shot leaderboard score through GPGSManager, while an
    /// already signed-in user only gets the UI update. A failed sign-in leaves the Login object and
    /// the label unchanged.
    /// </summary>
    public void GoogleLogin()
    {
            if (Social.localUser.authenticated == false)
            {
                CFireBaseManager.Get.GoogleLogin((success, msg) =>
                {
                    if (success)
                    {
                        Login.gameObject.SetActive(true);
                        GPGSManager.Get.LoadOneShotScore("ONESHOT_LEADERBOARD_ID");
                        SigninText.text = TableText.Get.GetUIText("SignOut");
                    }
                });
            }
            else
            {
                Login.gameObject.SetActive(true);
                SigninText.text = TableText.Get.GetUIText("SignOut");
            }
    }

    protected override void OnShow()
    {
        Utility.GetComponent<Text>(transform, "Achievement/Text").text = TableText.Get.GetUIText("Achievement");
        Utility.GetComponent<Text>(transform, "Leaderboard/Text").text = TableText.Get.GetUIText("Leaderboard");

        GoogleLogin();
        switch(GameManager.Get.GetSocialType())
        {
            case ESocialType.Guest:
                break;
            case ESocialType.Google:
                break;
        }
    }

    /// <summary>
    /// The label ends up naming what the next press will do: SignOut after a successful sign-in,
    /// and SignIn after a failure or a log-out.
    /// </summary>
    public void OnClickSignIn()
    {
        // Google
        if (Social.localUser.authenticated == false)
        {
            CFireBaseManager.Get.GoogleLogin((success, msg) =>
            {
                if (success)
                {
                    SigninText.text = TableText.Get.GetUIText("SignOut");
                }
                else
                {
                    SigninText.text = TableText.Get.GetUIText("SignIn");
                }
            });
        }
        else
        {
            CFireBaseManager.Get.GoogleLogOut();
            SigninText.text = TableText.Get.GetUIText("SignIn");
        }
    }

    public void OnClickSignOut()
    {
        CFireBaseManager.Get.GoogleLogOut();
    }

    public void OnClickAchievement()
    {
        if (Social.localUser.authenticated == false)
        {
            GoogleLogin();
        }
        else
        {
            GPGSManager.Get.ShowGooglePlayAchievements();
        }
    }

    public void OnClickLeaderboard()
    {
        if (Social.localUser.authenticated == false)
        {
            GoogleLogin();
        }
        else
        {
            GPGSManager.Get.ShowGooglePlayLeaderBoard();
        }
    }

    protected override void OnBack()
    {
        OnClickClose();
    }

    public void OnClickClose()
    {
        Close();
    }
}
