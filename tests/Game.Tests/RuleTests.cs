/*
 * Calls the reward-data manager, the withdraw helper, the level formulas and the event hub
 * directly, and checks their numbers and what they save to HD_Data.json. Most tests call Start
 * first so the data is loaded from the empty save folder, or from a file written beforehand. Saved
 * reads the file back to prove each change was written to disk, not just kept in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Jalviro;
using LitJson;
using proCommon;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    string SaveFile => Path.Combine(SaveFolder, "HD_Data.json");

    HD_JsonData Saved() => JsonMapper.ToObject<HD_JsonData>(File.ReadAllText(SaveFile));

    [Fact]
    public void TaskCountsStopAtTargetsAndTheSaveIsReadBackAtStart()
    {
        Directory.CreateDirectory(SaveFolder);
        // The saved file holds 2000000 coupons, load day 9, no task progress, and only task 0
        // marked with type 2.
        File.WriteAllText(SaveFile, "{\"moneyQuan\":2000000,\"loadDayCount\":9,\"taskSld\":[" + string.Join(",", new int[23]) +
            "],\"taskType\":[" + string.Join(",", Enumerable.Range(0, 23).Select(i => i == 0 ? 2 : 0)) + "]}");
        Start();

        // On load the coupons are capped at 1000000 and the load day at 7. Task 19 gains its one
        // unit of progress and becomes Undone.
        Assert.Equal(1000000, Rewards.moneyQuan);
        Assert.Equal(7, Rewards.loadDayCount);
        Assert.Equal(1, Rewards.taskSld[19]);
        Assert.Equal((int)TaskType.Undone, Rewards.taskType[19]);
        Assert.Equal((int)TaskType.Received, Rewards.taskType[0]);
        // UpdateTask returns false for task 19, which is already at its target, and true for task
        // 0. Task 0 stays Received and task 1 stays UnStarted.
        Assert.False(HD_DataManager.Instance.UpdateTask(19));
        Assert.Equal(1, Rewards.taskSld[19]);
        Assert.True(HD_DataManager.Instance.UpdateTask(0));
        Assert.Equal((int)TaskType.Received, Rewards.taskType[0]);
        Assert.Equal((int)TaskType.UnStarted, Rewards.taskType[1]);
        Assert.Equal(1, Saved().taskSld[0]);
    }

    [Fact]
    public void DatesComeFromTheLocalClock()
    {
        Start();
        var data = HD_DataManager.Instance;
        int today = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
        int yesterday = int.Parse(DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));

        Assert.Equal(today, data.GetToday());
        Assert.True(data.JudgeTime(today));
        Assert.False(data.JudgeTime(yesterday));
        Rewards.lastSignDate = yesterday;
        Assert.Equal(1, data.GetIntervalDay());
        // UpdateTime(0) leaves the saved load date at 0; UpdateTime(1) writes today.
        data.UpdateTime(0);
        Assert.Equal(0, Saved().dayLoadDate);
        data.UpdateTime(1);
        Assert.Equal(today, Saved().dayLoadDate);
    }

    [Fact]
    public void WelfareTasksAdvanceOneColumnInEveryGroupUpToTheTargets()
    {
        Start();
        var data = HD_DataManager.Instance;
        Rewards.fuLiTaskType[5] = (int)TaskType.Received;
        // Task 5 is marked Received first. Six calls then advance column 1 of every four-task
        // group, indices 1, 5, 9 and so on up to 25, each capped at its fuLiTaskArray target. The
        // other columns stay 0.
        for (int i = 0; i < 6; i++)
            data.UpdateFuLiTask(5);

        for (int i = 0; i < 28; i++)
            Assert.Equal(i % 4 == 1 ? Math.Min(6, data.fuLiTaskArray[i]) : 0, Rewards.fuLiTaskSld[i]);
        Assert.Equal((int)TaskType.Undone, Rewards.fuLiTaskType[1]);
        Assert.Equal((int)TaskType.Received, Rewards.fuLiTaskType[5]);
        Assert.Equal((int)TaskType.UnStarted, Rewards.fuLiTaskType[9]);
        Assert.Equal(6, Saved().fuLiTaskSld[9]);
    }

    [Fact]
    public void WithdrawRequirementsAdvanceAsAChain()
    {
        Start();
        var data = HD_DataManager.Instance;
        data.AddWithdrawReq(0);
        // With the starting index, this call changes nothing.
        Assert.Equal(new int[4], Rewards.requirements);

        Rewards.req_Index = 0;
        Rewards.requirements = new[] { 29, 5, 0, 0 };
        data.AddWithdrawReq(1);
        data.AddWithdrawReq(0);
        // After calls for slots 1 and 0, slot 0 has reached 30, slot 1 reads 0 and the index moves
        // to 1.
        Assert.Equal(new[] { 30, 0, 0, 0 }, Rewards.requirements);
        Assert.Equal(1, Rewards.req_Index);

        Rewards.req_Index = 3;
        Rewards.requirements = new[] { 30, 2, 50, 49 };
        data.AddWithdrawReq(3);
        // At index 3, slot 3 reaches 50. Slot 0 is reset to 0 and the saved index wraps to 0.
        Assert.Equal(new[] { 0, 2, 50, 50 }, Rewards.requirements);
        Assert.Equal(0, Saved().req_Index);

        Rewards.requirements = new[] { 30, 1, 7, 0 };
        data.AddWithdrawInfo();
        // AddWithdrawInfo moves {30,1,7,0} to {30,2,0,0}, and {30,2,50,49} to the same {0,2,50,50}
        // as AddWithdrawReq(3).
        Assert.Equal(new[] { 30, 2, 0, 0 }, Saved().requirements);
        Rewards.requirements = new[] { 30, 2, 50, 49 };
        data.AddWithdrawInfo();
        Assert.Equal(new[] { 0, 2, 50, 50 }, Rewards.requirements);
    }

    [Fact]
    public void RewardSizeIsRandomUntilTheRatioRequestSucceeds()
    {
        HD_WithDraw.Instance.ecpm = 40000;
        Host.Frame();

        // The ratio request fails to connect, so the amounts stay random.
        Assert.Contains("Cannot connect to destination host https://gway.example/game/app_project/ratio/0", Output);
        for (int i = 0; i < 50; i++)
        {
            // Below 10000 the amount is 1000 to 1999, and from 10000 on it is 200 to 299. Fifty
            // rounds sample the random amounts.
            Assert.InRange(HD_WithDraw.Instance.GetHDQuanCount(9999), 1000, 1999);
            Assert.InRange(HD_WithDraw.Instance.GetHDQuanCount(10000), 200, 299);
        }
    }

    [Fact]
    public void LevelTargetsAndTimesGrowToTheirCaps()
    {
        // Targets grow from 2 at level 1 to a cap of 50 by level 12, and times reach a cap of 187
        // by level 12.
        Assert.Equal(new[] { 2, 10, 14, 50, 50 }, new[] { 1, 2, 3, 12, 13 }.Select(CommonHandle.CountTarget));
        Assert.Equal(new[] { 30, 27, 39, 187, 187 }, new[] { 1, 2, 3, 12, 13 }.Select(CommonHandle.CountTime));
        var themes = new[] { CommonHandle.animal, CommonHandle.food, CommonHandle.letter, CommonHandle.life, CommonHandle.other, CommonHandle.travel };
        Assert.Equal(new[] { 29, 28, 35, 40, 39, 21 }, themes.Select(t => t.Distinct().Count()));
        Assert.Equal(new[] { "cat", "acorn", "number_1", "ball", "bone", "airplane" }, themes.Select(t => t[0]));
    }

    [Fact]
    public void ChangeEventsReachEachRegisteredCallbackOnce()
    {
        var seen = new List<string>();
        Action<string> money = s => seen.Add("m" + s);
        Action<int> p1 = i => seen.Add("a" + i), p2 = i => seen.Add("b" + i);
        var events = AllDataManager.Instance;
        events.RegisterMoneyChange(money);
        events.InvokeMoneyChange("0");
        // Before Start the event hub has no table yet, so invoking only logs that it is null.
        Assert.Contains("m_dicMoneyChange is null", Output);

        Start();
        for (int round = 0; round < 3; round++)
        {
            if (round < 2)
            {
                events.RegisterMoneyChange(money);
                events.RegisterParameter1Change(p1);
                events.RegisterParameter2Change(p2);
            }
            else
            {
                events.UnregisterMoneyChange(money);
                events.UnregisterParameter1Change(p1);
                events.UnregisterParameter2Change(p2);
            }
            events.InvokeMoneyChange("5");
            events.InvokeParameter1Change(1);
            events.InvokeParameter2Change(2);
        }
        // Registering twice still calls each callback once per invoke. After the third round's
        // unregistering, nothing is called, so only two rounds appear.
        Assert.Equal(new[] { "m5", "a1", "b2", "m5", "a1", "b2" }, seen);

        // CreateObj loads the prefab at the given path and puts it under the given parent.
        var obj = events.CreateObj("Panel/Panel_ChouJiang", Scene.Canvas);
        Assert.Same(Scene.Canvas, obj.transform.parent);
        Assert.NotNull(obj.transform.Find("imgBg/btnClose"));
    }

    [Fact]
    public void NativeAdDataIsEmpty()
    {
        var ad = new welvabex.NativeAdDataImpl(3);
        // A new native ad data object returns an empty string from each of its five getters.
        Assert.All(new[] { ad.getTitle(), ad.getDesc(), ad.getIconUrl(), ad.getImgUrl(), ad.getLogoUrl() }, v => Assert.Equal("", v));
    }
}
