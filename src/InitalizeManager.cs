/*
 * Runs app start-up as a chain of steps driven from a MonoBehaviour's Update. CreateInstance
 * builds the manager and registers one process object per step type. StartPatch arms the chain,
 * and the next frame enters the privacy-policy step. On each frame the current process's OnProcess
 * advances its own Begin/Processing/End state, and its EndProcess names the following step through
 * NextStep until the table-loading step calls EndPatch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InitalizeManager : MonoBehaviour
{
    private static InitalizeManager instance = null;

    private Dictionary<E_PatchType, IInitializeProcess> m_dicInitializeProcesses = new Dictionary<E_PatchType, IInitializeProcess>();

    private IInitializeProcess m_currentInitProcess;
    
    private PatchStep progress;

    public PatchStep Progress
    {
        get
        {
            return progress;
        }
        private set
        {
            progress = value;
        }
    }

    public float MainProgress
    {
        get
        {
            if (m_currentInitProcess != null)
            {
                return m_currentInitProcess.MainProgress;
            }
            return 0;

        }
    }
    public string MainMessage
    {
        get;
        set;
    }

    public bool IsSuccessed
    {
        get
        {
            return Progress == PatchStep.Success;
        }
    }

    public static InitalizeManager CreateInstance()
    {
        // The leading slash limits the search to root objects. If one named InitalizeManager
        // already exists, null is returned and the stored instance is left as is.
        GameObject gameObject = GameObject.Find("/InitalizeManager");
        if (gameObject == null)
        {
            gameObject = new GameObject("InitalizeManager");
            instance = gameObject.AddComponent<InitalizeManager>();
            instance.Initialize();
            return instance;
        }
        else
        {
            return null;
        }
    }
    public static InitalizeManager Get()
    {
        return instance;
    }

    void Initialize()
    {
        // Constructing the privacy-policy process creates the text table, which every later Init
        // reads for MainMessage. This order only fills the map; the run order comes from each
        // step's EndProcess.
        AddPatchProcess(new PrivacyPolicy_Process(this));
        AddPatchProcess(new ManagerInitialize_Process(this));
        AddPatchProcess(new signin_Process(this));
        AddPatchProcess(new LoadTable_Process(this));
    }
    void AddPatchProcess(IInitializeProcess initializeProcess)
    {
        // Two processes with the same PatchType make Add throw.
        m_dicInitializeProcesses.Add(initializeProcess.PatchType, initializeProcess);
    }
    public void StartPatch()
    {
        Progress = PatchStep.Initialize;
    }
    public void EndPatch()
    {
        Progress = PatchStep.Success;
    }
   void Update()
    {
        try
        {
            OnUpdate();
        }
        catch (System.Exception e)
        {
            // A failing step is reported once and initialization stops there.
            Debug.LogException(e);
            Progress = PatchStep.Fail;
        }
    }
    void OnUpdate()
    {
        switch (Progress)
        {
            case PatchStep.Initialize:
                // Switching to Update first means the first step is entered on one frame only.
                Progress = PatchStep.Update;
                NextStep(E_PatchType.PrivacyPolicy);
                break;
            case PatchStep.Update:
                if (m_currentInitProcess != null)
                {
                    m_currentInitProcess.OnProcess();
                }
                break;
            case PatchStep.Success:
                break;
            case PatchStep.Fail:
                break;
        }
    }
    public void NextStep(E_PatchType nextStep)
    {
        m_currentInitProcess = GetPatchProcess(nextStep);
        if (m_currentInitProcess != null)
        {
            m_currentInitProcess.Init();
        }
        else
        {
            Debug.LogWarning("[Patch] Failed to enter next step: " + nextStep);
        }
    }
    public IInitializeProcess GetPatchProcess(E_PatchType patchType)
    {
        // An unregistered type makes the indexer throw KeyNotFoundException, which Update turns
        // into Fail when it is reached from a frame's work.
        return m_dicInitializeProcesses[patchType];
    }
}
public abstract class IInitializeProcess
{
    protected readonly InitalizeManager m_initalizeManager;

    protected E_PatchState m_state;
    public abstract E_PatchType PatchType
    {
        get;
    }
    public abstract void EndProcess(string resultText);
    public IInitializeProcess(InitalizeManager initalizeManager)
    {
        m_initalizeManager = initalizeManager;

    }
    
    float PatchTypeWeight(E_PatchType type)
    {
        return 0;
    }
    float PatchTypeProgress(E_PatchType type)
    {
        float progress = 0;
        // Sums the weights of each enum value numerically from None up to, but not including, the
        // current step, so the result depends on the enum's numeric order.
        for (var i = E_PatchType.None; i < type; i++)
        {
            progress += PatchTypeWeight(i);                
        }
        return progress;
    }
    public virtual float MainProgress
    {

        get
        {
            return PatchTypeProgress(PatchType);
        }
    }
    
    public virtual void Init()
    {
        m_state = E_PatchState.Begin;
        // Looks up the step's display text by its enum name, for example PrivacyPolicy.
        m_initalizeManager.MainMessage = TableText.Get.GetUIText(PatchType.ToString());
    }
    public virtual void OnBegin()
    {
        m_state = E_PatchState.Processing;
    }
    public virtual void OnProcess()
    {
        // The base only moves Begin to Processing; subclasses add their own End handling.
        if (m_state == E_PatchState.Begin)
        {
            OnBegin();
        }
    }
    public virtual void FailProcess()
    {
        m_state = E_PatchState.Fail;
    }    
}
