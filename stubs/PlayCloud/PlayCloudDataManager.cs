// Stand-in for the Play Games cloud save helper (PlayCloudDataManager): the saved string is kept in persistentDataPath/cloud/<m_saveFileName>.
using System;
using System.IO;
using UnityEngine;

public class PlayCloudDataManager
{
    private static PlayCloudDataManager instance = null;
    public static PlayCloudDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlayCloudDataManager();
            }
            return instance;
        }
    }

    public string m_saveFileName;

    private string SavePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, "cloud", m_saveFileName);
        }
    }

    public void SaveToCloud(string dataToSave)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(SavePath));
        File.WriteAllText(SavePath, dataToSave);
    }

    // Passes null when nothing was saved under m_saveFileName.
    public void LoadFromCloud(Action<string> afterLoadAction)
    {
        afterLoadAction(File.Exists(SavePath) ? File.ReadAllText(SavePath) : null);
    }
}
