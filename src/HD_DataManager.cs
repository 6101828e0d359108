/*
 * Keeps one HD_JsonData record for the player in a JSON file under Application.persistentDataPath.
 * The singleton loads the record in Init and rewrites the whole file through SaveByJson after each
 * change. Task, fuLi task and withdraw counters sit in arrays of the record and are checked
 * against target arrays held here. Each update method raises a counter up to its target,
 * recomputes the matching TaskType states and saves. Date helpers use GameSign.getCurrentDate and
 * fall back to the device clock as a yyyyMMdd integer.
 */
using UnityEngine;
using LitJson;
using System.IO;
using welvabex;
using System;

/// <summary>
/// Stored as plain ints in taskType and fuLiTaskType, so the values 0, 1 and 2 are what the JSON
/// file holds.
/// </summary>
public enum TaskType
{
    UnStarted = 0,
    Undone,
    Received
}
public class HD_DataManager : Singleton<HD_DataManager>
{
    public HD_JsonData data;
    protected override void Init()
    {
        // The path must be set before ReadJsonData runs, because both it and SaveByJson read it.
        defaultJsonPath = Application.persistentDataPath + "/HD_Data.json";
        Debug.Log(defaultJsonPath);
        data = ReadJsonData();
    }
    protected override void UnInit()
    {
    }
    string defaultJsonPath;

    //存储数据到JSON
    public void SaveByJson()
    {
        // Serializes the whole record with LitJson and overwrites the file, so each call persists
        // every field, not only the one just changed.
        string jsonStr = JsonMapper.ToJson(data);

        StreamWriter sw = new StreamWriter(defaultJsonPath);
        sw.Write(jsonStr);
        sw.Close();
    }
    //连接到JSON
    public HD_JsonData ReadJsonData()
    {
        // On a first run there is no file yet, so a fresh record is written to disk and a fresh
        // record is returned, which Init stores in data.
        if (File.Exists(defaultJsonPath))
        {
           
            StreamReader sr = new StreamReader(defaultJsonPath);

         
            string jsonStr = sr.ReadToEnd();   

           sr.Close();

      
            return JsonMapper.ToObject<HD_JsonData>(jsonStr);

        }
        
        else
        {
             data = new HD_JsonData();
            SaveByJson();
            return new HD_JsonData();
           
            //数据则初始化
        }

    }
   
    /// <summary>
    /// 判断是否为同一天, true:同一天， false:不是
    /// </summary>
    /// <returns></returns>
    public bool JudgeTime(int time)
    {
        int timeToday = 0;
        // Any value other than -1 from GameSign is taken as today; -1 sends the code to the device
        // clock.
        if (GameSign.getCurrentDate() != -1)
        {
            timeToday = GameSign.getCurrentDate();
        }
        else
        {
            // The local date is yyyyMMdd, e.g. 2019, 8, 20 gives 20190820.
            timeToday =int.Parse(DateTime.Now.ToString("yyyyMMdd"));
        }
        // Plain equality of yyyyMMdd integers: a time of 20190819 against a today of 20190820
        // returns false.
        if (timeToday != time)
        {
            return false;
        }
            return true;
    }

    /// <summary>
    ///  返回时间的天数数 如 2019年8月20日，返回20190820
    /// </summary>
    /// <returns></returns>
    public int GetToday()
    {
      
        int timeToday = 0;
        if (GameSign.getCurrentDate() != -1)
        {
            timeToday = GameSign.getCurrentDate();
        }
        else
        {
            timeToday = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
        }
        return timeToday;
    }
    /// <summary>
    ///  返回上次签到的间隔天数 如果返回为  1 则签到了，为 0则没有签，2或者更多则重0开始
    /// </summary>
    /// <returns></returns>
    public int GetIntervalDay()
    {
        int timeToday = 0;
        if (GameSign.getCurrentDate() != -1)
        {
            timeToday = GameSign.getCurrentDate();
        }
        else
        {
            timeToday = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
        }
       
        // The result comes entirely from GameSign.getIntervalDay; a record that never stored
        // lastSignDate passes 0.
        return  GameSign.getIntervalDay(data.lastSignDate, timeToday);
    }

    /// <summary>
    /// 更新福利任务类型
    /// </summary>
    public void UpdateFuLiTaskType()
    {
        // Received entries keep that state. Every other entry is recomputed from its count: a
        // count at or above its fuLiTaskArray target becomes Undone, and a lower one becomes
        // UnStarted.
        for (int i = 0; i < fuLiTaskArray.Length; i++)
        {
            if (data.fuLiTaskType[i] != (int)TaskType.Received)
            {
                if (data.fuLiTaskSld[i] >= fuLiTaskArray[i])
                {
                    data.fuLiTaskType[i] = (int)TaskType.Undone;
                }
                else
                {
                    data.fuLiTaskType[i] = (int)TaskType.UnStarted;
                }
            }
        }
    }

    /// <summary>
    /// 更新福利任务次数
    /// </summary>
    /// <param name="id">页签</param>
    public void UpdateFuLiTask(int id)
    {
        // id % 4 picks one column of the seven-by-four layout, and every entry of that column
        // still below its target is raised by one. For example, id 9 gives 1, which touches
        // indices 1, 5, 9 and so on up to 25. A negative id gives a negative remainder in C#, so
        // no branch matches.
        if (id % 4 == 0)
        {
            for (int i = 0; i <7 ; i++)
            {
              
                if (data.fuLiTaskSld[i*4] < fuLiTaskArray[i * 4])
                {
                    data.fuLiTaskSld[i * 4]++;
                    UpdateFuLiTaskType();
                 
                    SaveByJson();
                }
            }
        }
        if (id % 4 ==1)
        {
            for (int i = 0; i <7 ; i++)
            {
              
                if (data.fuLiTaskSld[1 + i*4] < fuLiTaskArray[1+ i*4])
                {
                    data.fuLiTaskSld[1 + i*4]++;
                    UpdateFuLiTaskType();
                    SaveByJson();
                }
            }
        }
        if (id % 4 == 2)
        {
            for (int i = 0; i <7 ; i++)
            {
              
                if (data.fuLiTaskSld[2+i*4] < fuLiTaskArray[2+i*4])
                {
                    data.fuLiTaskSld[2+i*4]++;
                    UpdateFuLiTaskType();
                    SaveByJson();
                }
            }
        }
        if (id % 4 == 3)
        {
            for (int i = 0; i <7 ; i++)
            {
              
                if (data.fuLiTaskSld[3 + i*4] < fuLiTaskArray[3+ i*4])
                {
                    data.fuLiTaskSld[3 + i*4]++;
                    UpdateFuLiTaskType();
                    SaveByJson();
                }
            }
        }
    }
    /// <summary>
    /// 更新任務類型
    /// </summary>
    public void UpdateTaskType()
    {
        // Same rule as UpdateFuLiTaskType, applied to the 23 daily tasks.
        for (int i = 0; i<taskArray.Length ; i++)
        {
            if (data.taskType[i] !=(int)TaskType.Received)
            {
                if (data.taskSld[i] >= taskArray[i])
                {
                    data.taskType[i] = (int)TaskType.Undone;
                }
                else
                {
                    data.taskType[i] = (int)TaskType.UnStarted;
                }
            }
          
            
        }
    }
    #region 每日登录
    /// <summary>
    /// Targets for the 23 daily tasks, indexed like taskSld and taskType. Panel_HD raises indices
    /// 13 to 18, whose targets are 1, 3, 5, 10, 15 and 20.
    /// </summary>
    public int[] taskArray = new int[] { 5, 10, 15, 20, 25, 30, 10,30, 50, 80, 100, 150,200,1, 3, 5, 10, 15, 20,1, 1 ,1,1 };//每日登录
    /// <summary>
    /// Targets for the 28 fuLi tasks, read as seven rows of four with index = row * 4 + column.
    /// </summary>
    public int[] fuLiTaskArray = new int[] { 5,5,5,1,20,10,10,2,30, 20,20,3, 50,30,30,4, 70, 50,50, 5,100, 200,100, 6, 200,400,200,8 };//每日帐号登录 0,3,4

    public void UpdateTime(int index)
    {
        int currentDate;
        //先获取当前是否有获取到日期，没有的话在提交其他日期

        if (GameSign.getCurrentDate() != -1)
        {
            currentDate = GameSign.getCurrentDate();

        }
        else
        {
            currentDate = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
        }
        // Only index 1 changes data; every index still saves the record.
        switch (index)
        {
            case 0:
                break;
            case 1:
                data.dayLoadDate = currentDate;
                break;
            case 2:
                break;
        }
        SaveByJson();
    }
    public bool UpdateTask(int id)
    {

        // Returns true only when the count was below its target and got raised. At the target it
        // returns false and saves nothing. For example, task 13 has a target of 1, so its first
        // call returns true and marks it Undone. id must be within 0 to 22.
        if (data.taskSld[id] < taskArray[id])
        {
            data.taskSld[id]++;
            UpdateTaskType();
            SaveByJson();
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion
    #region 提现
    /// <summary>
    /// Indexed like withdrawTips and HD_JsonData.requirements.
    /// </summary>
    public int[] withdrawTargets = new int[] { 30, 2, 50,50 };
    public string[] withdrawTips = new string[] { "领取30次在线红包", "签到两天", "寻宝50次", "摇奖参与50次" };

    /// <summary>
    /// 根据要求提现
    /// </summary>
    /// <param name="index"></param>
    public void AddWithdrawReq(int index)
    {
        // Counts only the requirement at req_Index. While req_Index is -1, as in a new record, no
        // index matches and only the save runs. Reaching a target moves the pointer on, wrapping
        // from 3 to 0, and clears the next counter. For example, with req_Index 1 and
        // requirements[1] at 1, one call makes it 2, sets req_Index to 2 and clears
        // requirements[2].
        if (index == data.req_Index && data.requirements[index] < withdrawTargets[index])
        {
            data.requirements[index]++;
            if (data.requirements[index] >= withdrawTargets[index])
            {
                data.req_Index++;
                if (data.req_Index > 3)
                {
                    data.req_Index = 0;
                }
                data.requirements[data.req_Index] = 0;
            }
        }
        SaveByJson();
    }
    /// <summary>
    /// 根据最后一条完成的提现条件完成
    /// </summary>
    public void AddWithdrawInfo()
    {
        // Raises only the first requirement below its target and then stops. Hitting the target
        // exactly resets the following counter, and after the last one it resets the first. If all
        // four are at target, nothing is saved.
        for (int i = 0; i < data.requirements.Length; i++)
        {
            if (data.requirements[i] < withdrawTargets[i])
            {
                data.requirements[i]++;
                if (data.requirements[i] == withdrawTargets[i])
                {
                    if ((i + 1) < data.requirements.Length)
                    {
                        data.requirements[i + 1] = 0;
                    }
                    else
                    {
                        data.requirements[0] = 0;
                    }
                }
                SaveByJson();
                break;
            }
        }
    }
    #endregion
}
/// <summary>
/// Saved whole by SaveByJson. Array lengths must match the target arrays in HD_DataManager: 23
/// tasks, 28 fuLi tasks and 4 requirements.
/// </summary>
[System.Serializable]
public class HD_JsonData
{
    public bool isNewPlayerHD=true;
    public double huaFei;
    public string phone;
    public int dKDays;
    int _moneyQuan;
    /// <summary>
    /// Caps at 1000000, which Panel_HD also uses as its progress-bar denominator; lower values,
    /// negatives included, are stored as given.
    /// </summary>
    public int moneyQuan {
        get { return _moneyQuan; }
        set {
            if (value >= 1000000)
            {
                _moneyQuan = 1000000;
            }
            else
            {
                _moneyQuan = value;
            }
        }
    }
    /// <summary>
    /// 福利各项物品购买次数统计
    /// </summary>
    public int[] propCount = new int[] { 0, 0, 0, 0,180,0 };
    /// <summary>
    /// 抽奖次数
    /// </summary>
    public int chouJiangSld;
    /// <summary>
    /// 公益点数
    /// </summary>
    public int gongXianValue;
    #region 红包打款
    public bool[] GetPhoneHD = new bool[3];
    public bool[] ZhuanPanHD = new bool[3];
    #endregion

    #region 签到
    /// <summary>
    /// 爱抽抽 是否有领取的状态
    /// </summary>
    public bool AiChou;
    /// <summary>
    /// 领取200的话 apk包专用
    /// </summary>
    public bool isLingFuLi_200;
    
    /// <summary>
    /// 是否可以打卡
    /// </summary>
    public bool isCanDaKa = true;
    #endregion

    /// <summary>
    /// 上一次登录日期
    /// </summary>
    public int lastSignDate;
    public int signCount;



    #region 提现
    /// <summary>
    /// 提现卡片刮刮量
    /// </summary>
    public int GuaKaCount = 50;
    public bool isWithdraw3;
    #region 服务端提現限制
    /// <summary>
    /// 当前进度
    /// </summary>
    public int[] tedayGetProp = new int[6];
    public int req_Index = -1;
    public int[] requirements = new int[4];
    #endregion
    #endregion


    /// <summary>
    /// B.账号登陆进入游戏0，3，4次（队列任务）
    /// </summary>
    public int dayLoadDate;
    private int _loadDayCount;
    public int openHDCount;

    public int[] taskSld = new int[23];
    public int[] taskType = new int[23];

    public int[] fuLiTaskSld = new int[28];
    public int[] fuLiTaskType = new int[28];
    /// <summary>
    /// Capped at 7, the number of fuLi task rows; Panel_HD builds a fuLi id from it as
    /// (loadDayCount - 1) * 4 + 1.
    /// </summary>
    public int loadDayCount
    {
        get { return _loadDayCount; }
        set
        {
            if (value > 7)
            {
                _loadDayCount = 7;
            }
            else
            {
                _loadDayCount = value;
            }
        }
    }
   
    /// <summary>
    /// 使用提示的次数
    /// </summary>
    public int useTipCount;
}
