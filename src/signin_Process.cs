/*
 * Third start-up step: signs the player in as a guest or through Google according to GameManager's
 * social type, then hands over to table loading. Guest sign-in finishes at once; Google waits on
 * an asynchronous callback and offers retry or quit on failure.
 */
using UnityEngine;
using UnityEngine.UI;

public class signin_Process : IInitializeProcess
{
    public signin_Process(InitalizeManager initalizeManager) : base(initalizeManager)
    {

    }

    public override E_PatchType PatchType
    {
        get
        {
            return E_PatchType.Signin;
        }
    }


    public override void Init()
    {
        base.Init();
    }
    public override void OnBegin()
    {
        m_state = E_PatchState.Processing;
        StartApp();
    }

    void StartApp()
    {
        Application.targetFrameRate = 60;
        // GameManager was created by the manager step, which runs before this one.
        ESocialType socialType = GameManager.Get.GetSocialType();
        switch (socialType)
        {
            case ESocialType.Guest:
                m_state = E_PatchState.End;
                Debug.Log("Sign-In Guest");
                CIgawokrsManager.Get.requestPopupResource();
                break;
            case ESocialType.Google:
                // The state stays Processing, which OnProcess ignores, until the callback sets
                // End.
                CFireBaseManager.Get.GoogleLogin((bool success, string msg) =>
                {
                    if (success == true)
                    {
                        m_state = E_PatchState.End;
                        CIgawokrsManager.Get.requestPopupResource();
                        MessageBox.Hide();
                    }
                    else
                    {
                        MessageBox.Show($"Sign-In Failed -{msg}\ntry again?", () => {
                            Application.Quit();
                        }, "App quit", () => {
                            MessageBox.Hide();
                            // Retry reruns StartApp directly, without passing through OnBegin
                            // again.
                            StartApp();
                        }, "YES");
                    }
                });
                break;
            default:
                // Any other type leaves the state at Processing, so the run stays on this step.
                Debug.LogWarning($"out of range");
                break;
        }
    }
    public override void EndProcess(string resultText)
    {
        m_initalizeManager.NextStep(E_PatchType.LoadDataTable);
    }

    public override void OnProcess()
    {
        if (m_state == E_PatchState.Begin)
        {
            OnBegin();
        }
        else if (m_state == E_PatchState.End)
        {
            EndProcess(null);
        }
    }
}
