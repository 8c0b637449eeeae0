/*
 * Final start-up step: loads all data tables in a coroutine and then reports the whole run as
 * finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadTable_Process : IInitializeProcess
{
    public LoadTable_Process(InitalizeManager initalizeManager) : base(initalizeManager)
    {
    }

    public override E_PatchType PatchType
    {
        get
        {
            return E_PatchType.LoadDataTable;
        }
    }
    public override void Init()
    {
        base.Init();
    }
    public override void OnBegin()
    {
        m_state = E_PatchState.Processing;
        // Coroutines need a MonoBehaviour, so the manager hosts this one. OnProcess does nothing
        // while the state is Processing.
        m_initalizeManager.StartCoroutine(LoadScript());
    }
    public override void EndProcess(string resultText)
    {
        // Sets the manager to Success, after which OnUpdate stops calling OnProcess, so this runs
        // once.
        m_initalizeManager.EndPatch();
    }

    IEnumerator LoadScript()
    {
        yield return m_initalizeManager.StartCoroutine(TableLoader.AllScriptLoadAsync_Internal());
        m_state = E_PatchState.End;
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
