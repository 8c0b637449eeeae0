/*
 * Base for data tables that load each named table once. ReadDataTable_AssetBundle reads a name
 * through TableLoader.ReadDataTable_Resource, runs Read_PostProcess, records the name, and
 * registers the instance in a shared static list that the static Unload walks to free every
 * registered table.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using db;

abstract public class ITable
{
	Dictionary<string, bool> m_lstLoadname = new Dictionary<string, bool>(5);
     
    public Dictionary<string, bool> LstLoadname
    {
        get { return m_lstLoadname; }
    }

    
    abstract public void DataTableUnload();
    abstract public void LoadDataTable();

    static List<ITable> m_tables = new List<ITable>();

    static public void Unload()
    {
        // Remove all managed tables (and free up memory)
        for (int i = 0; i < m_tables.Count; i++)
            m_tables[i].TableUnload();

        m_tables.Clear();
    }

    /// <summary>
    /// Clears the loaded-name record before the subclass frees its data, so a later read of the
    /// same name loads it again.
    /// </summary>
    public void TableUnload()
    {
        m_lstLoadname.Clear();
        DataTableUnload();
    }
     
    abstract protected void Read_PostProcess();

    protected void ReadDataTable_AssetBundle(string name, TableLoader.OnReadDataTable onReadDataTable, bool postprocess = true)
    {
        if (LstLoadname.ContainsKey(name) == false)
        {
            // A failed read logs and returns before the name is recorded, so the next call for
            // that name tries again.
            bool result = TableLoader.ReadDataTable_Resource(name, onReadDataTable);
            if (false == result)
            {
                Debug.LogError("TableLoader.ReadDataTable_AssetBundle( " + name + " ) failed to load");
                return;
            }

            if (postprocess) Read_PostProcess();

            LstLoadname.Add(name, result);
        }
        // Reached whenever the read did not fail, including names already loaded; the Contains
        // check keeps each instance in the list once.
        if (!m_tables.Contains(this)) m_tables.Add(this);
    }
}
