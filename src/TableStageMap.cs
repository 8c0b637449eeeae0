/*
 * Builds a stage's cell grid from the XML resource Stage/<name>_Map. Each StageLine child of the
 * root becomes one row, holding one integer per column read from the attributes width_1 to
 * width_N, where N is GameManager's column count. Other child elements are skipped, and rows keep
 * document order.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml;

public class TableStageMap
{
    static TableStageMap instance = null;
    
    public TableStageMap()
    {
    }

    /// <summary>
    /// TableStageMap 인스턴스.
    /// </summary>
    public static TableStageMap Get
    {
        get
        {
            if (null == instance)
            {
                instance = new TableStageMap();
            }

            return instance;
        }
    }

    static string GetDataTablePath(string path)
    {
        StringBuilder p = new StringBuilder();
        p.Append("Stage/");
        p.Append(path);
        p.Append("_Map");
        return p.ToString();
    }

    void onReadDataTable(string strdata, ref List<List<int>> listCellType)
    {
        XmlParser parser = new XmlParser();
        if (parser.CreateXmlByString(strdata))
        {
            OnParserData(parser, ref listCellType);
        }

        // Reset runs whether or not parsing succeeded; a failed parse leaves the returned list
        // empty.
        parser.Reset();
        parser = null;
    }

    public List<List<int>> LoadStageMapDB(string fileName)
    {
        List<List<int>> _listCellType = new List<List<int>>();

        string strDataPath = GetDataTablePath(fileName);
        // A missing resource gives a null reader, and reader.text then throws.
        TextAsset reader = Resources.Load(strDataPath, typeof(TextAsset)) as TextAsset;

        onReadDataTable(reader.text, ref _listCellType);
        return _listCellType;
    }

    void OnParserData(XmlParser parser, ref List<List<int>> listCellType)
    {
        XmlNodeList rootChildList = parser.root.ChildNodes;

        foreach (XmlNode childNode in rootChildList)
        {
            if (childNode.Name.Equals("StageLine"))
            {
                List<int> _listType = new List<int>();
                XmlElement root = (XmlElement)childNode;

                for (int i = 0; i < GameManager.Get.numberOfColumn; i++)
                {
                    // GetAttribute returns an empty string for a missing attribute, and
                    // Convert.ToInt32 throws on it, so every row needs all N width attributes;
                    // with 3 columns they are width_1, width_2 and width_3.
                    _listType.Add(Convert.ToInt32(root.GetAttribute(string.Format("width_{0}", i + 1))));
                }

                listCellType.Add(_listType);
            }
        }
    }
}
