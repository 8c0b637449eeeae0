/*
 * Second start-up step: creates the game and sound manager objects if absent, initializes ads,
 * then hands over to sign-in.
 */
using UnityEngine;

public class ManagerInitialize_Process : IInitializeProcess
{
    public ManagerInitialize_Process(InitalizeManager initalizeManager) : base(initalizeManager)
    {

    }

    public override E_PatchType PatchType
    {
        get
        {
            return E_PatchType.ManagerInitialize;
        }
    }

    public override void Init()
    {
        base.Init();
    }
    public override void OnBegin()
    {
        m_state = E_PatchState.Processing;
    }
    public override void EndProcess(string resultText)
    {
        m_initalizeManager.NextStep(E_PatchType.Signin);
    }

    public void CreateObject()
    {
        // Objects are created only when Get returns null, so a manager already present is left in
        // place.
        if (GameManager.Get == null)
        {
            GameObject gameManagerObject = new GameObject("GameManager");
            gameManagerObject.AddComponent<GameManager>();
        }

        if (SoundManager.Get == null)
        {
            GameObject soundManagerObject = new GameObject("SoundManager");
            soundManagerObject.AddComponent<SoundManager>();
        }

        AdMobManager.Get.Init();
        m_state = E_PatchState.End;
    }

    /// <summary>
    /// Each branch runs on its own frame: Begin moves to Processing, Processing creates the objects
    /// and sets End, and End moves on, so CreateObject runs once.
    /// </summary>
    public override void OnProcess()
    {
        if (m_state == E_PatchState.Begin)
        {
            OnBegin();
        }
        else if (m_state == E_PatchState.Processing)
        {
            CreateObject();
        }
        else if (m_state == E_PatchState.End)
        {
            EndProcess(null);
        }
    }
}
