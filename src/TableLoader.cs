/*
 * Reads encrypted binary data tables from Resources and drives the startup load of the tables.
 * AllScriptLoadAsync_Internal is a coroutine that calls each table's CreateInstance in a fixed
 * order, one per frame. ReadDataTable_Resource loads a TextAsset under DataTable/, XOR-decrypts
 * its bytes with a fixed key and hands a BinaryDecoder to the table's own read callback. That
 * callback's return value becomes the result.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;

using XOR;
using UnityEngine;

public static class TableLoader
{
    public delegate bool OnReadDataTable(BinaryDecoder decoder);
    private static readonly byte[] encryptKey = Encoding.UTF8.GetBytes("MoreC0mplexMoleculesTargeted");

    delegate void Callback();
    static TableLoader.Callback settingsLoad;
    static TableLoader.Callback stageLoad;
    static TableLoader.Callback itemLoad;
    static TableLoader.Callback attendancerewardLoad;
    static TableLoader.Callback infinitemissionLoad;


    public static IEnumerator AllScriptLoadAsync_Internal()
    {
        // Settings load first and InfiniteMission last; the wait after each call keeps one table
        // per frame instead of all in a single frame.
        List<Callback> loadList = new List<Callback>() {
            TableSettings.CreateInstance,
            TableStage.CreateInstance,
            TableItem.CreateInstance,
            TableAttendanceReward.CreateInstance,
            TableInfiniteMission.CreateInstance
        };

        foreach (var item in loadList)
        {
            item();
            yield return new WaitForEndOfFrame();
        }
    }


    public static bool ReadDataTable_Resource(string path, OnReadDataTable onReadDataTable)
    {
        // A null callback fails at once, without logging.
        if (null == onReadDataTable)
            return false;

        bool isSuccess = false;
        string strDataPath = GetDataTablePath(path);

        byte[] buffer = null;
        TextAsset reader = Resources.Load(strDataPath, typeof(TextAsset)) as TextAsset;
        if (null != reader && null != reader.bytes)
        {
            buffer = XOREncryption.Decrypt(reader.bytes, encryptKey);

            // The stream is disposed as soon as the callback returns, so the callback must finish
            // all its reading before returning.
            using (Stream stream = new MemoryStream(buffer))
            {
                BinaryDecoder decoder = new BinaryDecoder(stream);

                isSuccess = onReadDataTable(decoder);
            }
        }

        // A missing asset, null bytes or a callback returning false all end here with one error
        // naming the full path, e.g. DataTable/Item_Database.
        if (false == isSuccess)
        {
            Debug.LogError(string.Format("[DataTable] '{0}' Resource Failed to read", strDataPath));
        }

        return isSuccess;
    }

    static string GetDataTablePath(string path)
    {
        StringBuilder p = new StringBuilder();
        p.Append("DataTable/");
        p.Append(path);
        return p.ToString();
    }
}
