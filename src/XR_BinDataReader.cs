/*
 * Opens a tabtoy binary table under TabtoyDataBaseBin through XR_ResManager. It returns the reader
 * only when the header reads; otherwise it logs a warning and returns null.
 */
using UnityEngine;
using System.IO;

public class XR_BinDataReader : Singleton<XR_BinDataReader>
{
    protected override void Init()
    {
    }

    protected override void UnInit()
    {
    }

    private tabtoy.DataReader GetDataReader(string dataConfigName)
    {
        var binary = Singleton<XR_ResManager>.Instance.LoadDataConfig("TabtoyDataBaseBin/" + dataConfigName);
        MemoryStream ms = new MemoryStream(binary);
        ms.Position = 0;

        tabtoy.DataReader dataReader = new tabtoy.DataReader(ms);
        if (dataReader.ReadHeader())
        {
            return dataReader;
        }
        else
        {
            Debug.LogWarning("#BinDataReader#Combine file corrupted!");
        }

        return null;
    }
}
