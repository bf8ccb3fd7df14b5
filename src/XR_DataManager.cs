/*
 * Loads and saves the game's XR_GameData as JSON with LitJson, in gameData4.json under
 * Application.persistentDataPath. Init sets the path before reading, since both methods use it.
 * SaveByJson writes the whole data field and replaces the file.
 */
using System.IO;
using UnityEngine;
using LitJson;

public class XR_DataManager : Singleton<XR_DataManager>
{
    public XR_GameData data;
    protected override void Init()
    {
        defaultJsonPath = Application.persistentDataPath + "/gameData4.json";
        Debug.Log(defaultJsonPath);
        data = ReadJsonData();
    }

    protected override void UnInit()
    {

    }


    //--存档     json的方式
    private string defaultJsonPath;

    public void SaveByJson()
    {
        string jsonStr = JsonMapper.ToJson(data);
        StreamWriter sw = new StreamWriter(defaultJsonPath);
        sw.Write(jsonStr);
        sw.Close();
    }


    public XR_GameData ReadJsonData()
    {
        if (File.Exists(defaultJsonPath))
        {
            StreamReader sr = new StreamReader(defaultJsonPath);
            string jsonStr = sr.ReadToEnd();
            sr.Close();
            return JsonMapper.ToObject<XR_GameData>(jsonStr);
        }
        else
        {
            // On first run, the defaults are written to disk through the data field. A second
            // fresh instance is then returned, and Init assigns it to data.
            data = new XR_GameData();
            SaveByJson();

            return new XR_GameData();
        }
    }
}
