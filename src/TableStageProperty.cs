/*
 * Reads per-stage properties from the XML resource Stage/<name>_Property into a dictionary of
 * StageProperty keyed by index. Each StageLine child of the root becomes one entry. An attribute
 * that is missing or empty logs a warning and leaves its field at the default, and bulletTime is
 * converted from hundredths to a float. Each LoadStagePropertyDB call builds a new dictionary and
 * hands it to the caller.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml;

/// <summary>
/// One StageLine entry; a field without a matching attribute keeps 0, the CellType default or, for
/// grade, zeros.
/// </summary>
public class StageProperty
{
    public int index;
    public CellType cellType;
    public int count;

    public int bulletCount;
    public float bulletTime;
    /// <summary>
    /// grade[0] to grade[4] come from the attributes grade1 to grade5.
    /// </summary>
    public int[] grade = new int[5];
}

public class TableStageProperty
{
    static TableStageProperty instance = null;
    
    public TableStageProperty()
    {
    }
    
    /// <summary>
    /// TableStageProperty 인스턴스.
    /// </summary>
    public static TableStageProperty Get
    {
        get
        {
            if (null == instance)
            {
                instance = new TableStageProperty();
            }

            return instance;
        }
    }

    static string GetDataTablePath(string path)
    {
        StringBuilder p = new StringBuilder();
        p.Append("Stage/");
        p.Append(path);
        p.Append("_Property");
        return p.ToString();
    }

    void onReadDataTable(string strdata, ref Dictionary<int, StageProperty> DicstageProperty)
    {
        XmlParser parser = new XmlParser();
        if (parser.CreateXmlByString(strdata))
        {
            OnParserData(parser, ref DicstageProperty);
        }

        // Runs even after a failed parse, in which case the returned dictionary stays empty.
        parser.Reset();
        parser = null;
    }

    public Dictionary<int, StageProperty> LoadStagePropertyDB(string fileName)
    {
        Dictionary<int, StageProperty> _DicstageProperty = new Dictionary<int, StageProperty>();

        string strDataPath = GetDataTablePath(fileName);
        // A missing resource leaves reader null, so reader.text throws.
        TextAsset reader = Resources.Load(strDataPath, typeof(TextAsset)) as TextAsset;

        onReadDataTable(reader.text, ref _DicstageProperty);
        return _DicstageProperty;
    }

    void OnParserData(XmlParser parser, ref Dictionary<int, StageProperty> DicstageProperty)
    {
        XmlNodeList rootChildList = parser.root.ChildNodes;

        foreach (XmlNode childNode in rootChildList)
        {
            if (childNode.Name.Equals("StageLine"))
            {
                XmlElement root = (XmlElement)childNode;
                StageProperty _sp = new StageProperty();

                // A value that is present but not numeric still makes Convert.ToInt32 throw; only
                // missing or empty values are tolerated.
                string _value = root.GetAttribute("index");
                if (!string.IsNullOrEmpty(_value))
                {
                    _sp.index = Convert.ToInt32(_value);
                }
                else
                {
                    Debug.LogWarning("index == null or empty");
                }

                _value = root.GetAttribute("type");
                if (!string.IsNullOrEmpty(_value))
                {
                    _sp.cellType = Utility.ParseAsEnum<CellType>(_value);
                }
                else
                {
                    Debug.LogWarning("type == null or empty");
                }

                _value = root.GetAttribute("count");
                if (!string.IsNullOrEmpty(_value))
                {
                    _sp.count = Convert.ToInt32(_value);
                }
                else
                {
                    Debug.LogWarning("count == null or empty");
                }

                _value = root.GetAttribute("bulletCount");
                if (!string.IsNullOrEmpty(_value))
                {
                    _sp.bulletCount = Convert.ToInt32(_value);
                }
                else
                {
                    Debug.LogWarning("bulletCount == null or empty");
                }

                _value = root.GetAttribute("bulletTime");
                if (!string.IsNullOrEmpty(_value))
                {
                    _sp.bulletTime = (float)Convert.ToDouble(_value) / 100f;
                }
                else
                {
                    Debug.LogWarning("bulletTime == null or empty");
                }


                // The loop follows the array length, so the number of grade attributes read
                // matches the array size of 5.
                for (int i = 0; i < _sp.grade.Length; i++)
                {
                    _value = root.GetAttribute(string.Format("grade{0}", i+1));
                    if (!string.IsNullOrEmpty(_value))
                    {
                        _sp.grade[i] = Convert.ToInt32(_value);
                    }
                    else
                    {
                        Debug.LogWarningFormat("grade == null or empty idx:{0}", i + 1);
                    }
                }

                // Dictionary.Add throws on a repeated index; entries without an index all get 0
                // and so clash after the first one.
                DicstageProperty.Add(_sp.index, _sp);
            }
        }
    }
}
