/*
 * Holds localized UI strings as id to language to text and returns the text for the current
 * language, with optional token substitution. Rows come either from Resources through Get and
 * LoadUITextDB, or from an asset bundle through CreateInstance and LoadDataTable. Both paths feed
 * ReadUITextDataTable, which merges into one dictionary, so a later load overwrites matching
 * entries. The language is persisted in PlayerPrefs under Language, and Get alone leaves it at
 * English until LoadDataTable restores the saved one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

public class TableText : ITable
{
    // 문자열 딕셔너리
    Dictionary<string, Dictionary<SystemLanguage, string>> s_uiTextDictionary;

    SystemLanguage _Language = SystemLanguage.English;
    public SystemLanguage Language {
        // Accepts only the seven languages the table stores, maps any other to English, and saves
        // the result on every set.
        set {
            if (value == SystemLanguage.English ||
                value == SystemLanguage.Korean ||
                value == SystemLanguage.German ||
                value == SystemLanguage.French ||
                value == SystemLanguage.ChineseSimplified ||
                value == SystemLanguage.ChineseTraditional ||
                value == SystemLanguage.Japanese)
            {
                _Language = value;
            }
            else
            {
                _Language = SystemLanguage.English;
            }
			PlayerPrefs.SetInt("Language", (int)_Language);
        }
        get { return this._Language; }
    }

    private static TableText instance = null;
    public static TableText Get
    {
        get
        {
            if (instance == null)
            {
                // Loads only on first creation, from Resources, and CreateInstance does not take
                // this path.
                instance = new TableText();

				instance.LoadUITextDB();
            }

            return instance;
        }
    }

	public static void CreateInstance()
	{
		if (instance == null)
		{
			instance = new TableText();
		}

		// 일괄 호출
		instance.LoadDataTable();
	}

	protected override void Read_PostProcess()
	{
	}

	public override void DataTableUnload()
	{
		// 해당 ITable의 DataTable unload
	}

	public override void LoadDataTable() 
	{
		// 기본 언어 설정
		int language = PlayerPrefs.GetInt("Language", (int)SystemLanguage.Unknown);
		// Unknown means nothing has been saved yet, so the device language goes through the setter
		// and is stored.
		if (language == (int)SystemLanguage.Unknown)
		{
			Language = Application.systemLanguage;
		}
		else
		{
			// Assigned to the field, bypassing the setter, so a saved value is neither rechecked
			// nor re-saved.
			_Language = (SystemLanguage)language;
		}

		ReadDataTable_AssetBundle("UIText_Database", ReadUITextDataTable, false);
    }

	/// <summary>
	/// DB 로드
	/// </summary>
	public void LoadUITextDB()
	{
        // Does nothing once any load has filled the table, whichever source filled it.
        if (s_uiTextDictionary == null)
        {
            TableLoader.ReadDataTable_Resource("UIText_Database", ReadUITextDataTable); 
        }        
	}

    //[ Resource Source ]
    bool ReadUITextDataTable(BinaryDecoder decoder)
    {
        db.DB_UITextList db_uiTextList = new db.DB_UITextList();
        // On a decode failure the dictionary stays as it was and false goes back to the loader.
        if( !db_uiTextList.Decode( decoder ) )
        {
            Debug.LogError( string.Format( "[UIText_Database] db_uiTextList decoding failed" ) );
            return false;
        }

        if( s_uiTextDictionary == null )
        {
            // 딕셔너리 구조 = ID / 언어 / value
            s_uiTextDictionary = new Dictionary<string, Dictionary<SystemLanguage, string>>();
        }

        AddListToDictionary( db_uiTextList.general );

        return true;
    }

    void AddListToDictionary(List<db.DB_UIText> list)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            // Ids and texts are trimmed, so surrounding whitespace never reaches lookups or
            // output. A repeated id overwrites earlier rows, language by language.
            string id = list[i].id.Trim();

            AddLanguageText(id, SystemLanguage.English, string.Format("{0}", list[i].en.Trim()));
            AddLanguageText(id, SystemLanguage.Korean, string.Format("{0}", list[i].kr.Trim()));
            AddLanguageText(id, SystemLanguage.German, string.Format("{0}", list[i].de.Trim()));
            AddLanguageText(id, SystemLanguage.French, string.Format("{0}", list[i].fr.Trim()));
            AddLanguageText(id, SystemLanguage.ChineseSimplified, string.Format("{0}", list[i].cn_simplified.Trim()));
            AddLanguageText(id, SystemLanguage.ChineseTraditional, string.Format("{0}", list[i].cn_traditional.Trim()));
            AddLanguageText(id, SystemLanguage.Japanese, string.Format("{0}", list[i].jp.Trim()));
        }
    }

    void AddLanguageText(string key, SystemLanguage lang, string text)
    {
        if (!s_uiTextDictionary.ContainsKey(key))
        {
            s_uiTextDictionary.Add(key, new Dictionary<SystemLanguage, string>());
        }

        if (!s_uiTextDictionary[key].ContainsKey(lang))
        {
            s_uiTextDictionary[key].Add(lang, text);
        }
        else
        {
            s_uiTextDictionary[key][lang] = text;
        }
    }

	public string GetUIText(string id, params string[] replacements)
	{
		// An odd count is only logged, and the bounds check below skips the unpaired last token.
		if ((replacements.Length & 1) != 0)
		{
			Debug.LogError("string replacements must come in pairs");
		}

        Dictionary<SystemLanguage, string> dictionary;

		if (!string.IsNullOrEmpty(id)
            && s_uiTextDictionary != null
            && s_uiTextDictionary.TryGetValue(id, out dictionary))
		{            
            string value;

			if (dictionary.TryGetValue(_Language, out value))
			{
                var uiText = new StringBuilder(value);
				// Pairs apply in order, so GetUIText(id, "{0}", "7") on "Stage {0}" yields "Stage
				// 7". A later pair can also match text that an earlier pair inserted.
				for (int iKey = 0, nToken = replacements.Length; iKey < nToken; iKey += 2)
				{
					if (iKey + 1 < replacements.Length)
					{
						uiText.Replace(replacements[iKey], replacements[iKey + 1]);
					}
				}
                return uiText.ToString();
			}
		}

		// A missing id, an unloaded table, or no entry for the current language all end here,
		// returning the id itself.
		if (!string.IsNullOrEmpty(id))
		{
			Debug.LogError("Unknown uitext id: \"" + id + "\"");
		}
		return id;
	}
}
