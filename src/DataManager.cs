/*
 * Keeps one GameData instance in a JSON file under the app's persistent data path. Init reads it
 * once at startup, and a missing file is first written with defaults. SaveByJson writes the
 * current data back whenever it is called.
 */
using UnityEngine;
using LitJson;
using System.IO;
using System.Collections.Generic;


// 本地存储数据
public class DataManager : Singleton<DataManager>
{
    public GameData data;                                // 本地缓存数据
    private string defaultJsonPath;                      // 存储路径

    //初始化
    protected override void Init()
    {
        defaultJsonPath = Application.persistentDataPath + "/gameData_0.json";          // 存储路径
        Debug.Log(defaultJsonPath);
        data = ReadJsonData();       // 启动时候就读取一次数据
    }

    protected override void UnInit()
    {

    }

    //将数据把存储到本地
    public void SaveByJson()
    {
        string json = JsonMapper.ToJson(data);                  // 把数据data转json

        // The StreamWriter overwrites any existing file, so each save replaces the whole stored
        // record.
        StreamWriter sw = new StreamWriter(defaultJsonPath);
        sw.Write(json);
        sw.Close();
    }

    // 读取本地存档
    public GameData ReadJsonData()
    {
        if (File.Exists(defaultJsonPath))                           // 判断json文件存不存在
        {
            StreamReader sr = new StreamReader(defaultJsonPath);       // 把json文件读取出来返回一个json数据
            string json = sr.ReadToEnd();                               // 读取完
            sr.Close();

            // LitJson fills a new GameData by matching JSON keys to its public fields.
            return JsonMapper.ToObject<GameData>(json);                 // 解析json数据去生成对应数据结构
        }
        else
        {
            // SaveByJson serializes data, so data is set to defaults before writing; Init then
            // stores the separate default instance returned below.
            data = new GameData();                                          // 生成默认数据
            SaveByJson();                                               // 保存当前这个数据 将data存到json上

            return new GameData();
        }
    }
}

public class GameData
{
    public int currentLV = 1;
    public int BestScore;
    public List<double[]> ListPos = new List<double[]>();
    public List<int> SphereLv = new List<int>();
}
