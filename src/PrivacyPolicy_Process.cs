/*
 * First start-up step: it either finishes at once or waits on a privacy-policy popup until AllOK,
 * then passes to the manager step.
 */
using UnityEngine;

public class PrivacyPolicy_Process : IInitializeProcess
{

    public PrivacyPolicy_Process(InitalizeManager initalizeManager) : base(initalizeManager)
    {
        // Runs when InitalizeManager registers its steps, so the text table exists before any
        // step's Init reads it.
        TableText.CreateInstance();
    }

    public override E_PatchType PatchType
    {
        get
        {
            return E_PatchType.PrivacyPolicy;
        }
    }
    public override void OnBegin()
    {
        bool bCheckPrivacyPolicy = (PlayerPrefs.GetInt("PrivacyPolicy", 0) != 0);
        bCheckPrivacyPolicy = true;
        if (!bCheckPrivacyPolicy)
        {
            m_state = E_PatchState.Processing;
            // The step stays in Processing, which OnProcess ignores, until AllOK is called; the
            // popup is handed this process for that purpose.
            UIPopup popup = UIPopupManager.Get.Show("UI_Privacy Policy", new object[] { this });
            UIPrivacyPolicy privacyPolicy = popup as UIPrivacyPolicy;
            if (privacyPolicy != null)
            {
                privacyPolicy.privacyPolicy_Process = this;
            }
        }
        else
        {
            m_state = E_PatchState.End;
        }

    }

    public override void EndProcess(string resultText)
    {
        m_initalizeManager.NextStep(E_PatchType.ManagerInitialize);
    }

    public void AllOK()
    {
        m_state = E_PatchState.End;
        // Storing 1 makes the flag nonzero, which is the accepted case read at the start of
        // OnBegin.
        PlayerPrefs.SetInt("PrivacyPolicy", 1);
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
