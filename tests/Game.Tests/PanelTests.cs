/*
 * Opens the game's side panels (red packets, daily sign-in, exchange, tasks, withdraw, lottery and
 * feedback) by clicking buttons under the HUD or in the panels. Each test then checks the reward
 * data in Rewards, the texts and fills those panels show, what is written to HD_Data.json, and
 * what the ad and payout hosts print to Output. LyAds.nextAdUnavailable makes the next ad fail,
 * and WeChatSingleton.refuseNextBonus makes the next payout fail. This lets each reward path be
 * checked with and without its ad. Small helpers read whether a node is active, an image's fill
 * and a text, and count how often a line appears in Output.
 */
using System;
using System.IO;
using System.Linq;
using Jalviro;
using UnityEngine;
using UnityEngine.UI;
using WeChatNetwork;
using welvabex;
using Xunit;

public class PanelTests : GameTest
{
    /// <summary>
    /// The scroll list of the task panel; its children are named item_1 to item_23, and item_n
    /// reads task index n - 1.
    /// </summary>
    const string Content = "imgBg/Scroll View/Viewport/Content";
    const string NoAd = "Toast: 暂无视频广告，请稍后再试";

    static Transform Hud => Panel<Panel_Game>();

    static bool Active(Transform root, string path) => root.Find(path).gameObject.activeSelf;

    static float Fill(Transform root, string path) => root.Find(path).GetComponent<Image>().fillAmount;

    /// <summary>
    /// Splitting on the part gives one more piece than there are matches, so the count is pieces
    /// minus one.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;

    /// <summary>Types 0 and 1 are opened by nothing in the game, so the packet is shown as the code would.</summary>
    static Transform OpenPacket(int type)
    {
        // The single-argument overload is used here, while the level-pass tests call
        // ChooseHDType(2, 1). The extra frame lets the panel lay itself out before it is read.
        UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(type);
        Host.Frame();
        return Panel<Panel_HD>();
    }

    /// <summary>
    /// Today's date as an int whose digits are year, month and day, the same form the reward data
    /// stores for sign dates.
    /// </summary>
    static int Today => int.Parse(DateTime.Now.ToString("yyyyMMdd"));

    [Fact]
    public void TheNewPlayerPacketOpensFillsBothBarsAndFliesTheCoins()
    {
        Start();
        var hd = OpenPacket(0);
        // Time is frozen while the packet is open and set back to 1 once it is claimed.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Active(hd, "newPlayer_HD"));
        Assert.False(Active(hd, "btnClose"));
        // A 1080 x 1920 screen (ratio 1.78) places the feed ad by the tall-screen rule.
        Assert.Contains("Express ad express at 83,555 size 833x266", Output);

        Click(hd, "newPlayer_HD/btnOpen");
        int won = int.Parse(Text(hd, "opend_HD/txtMoney"));
        Assert.InRange(won, 1000, 1999);
        Assert.Equal(won, Rewards.moneyQuan);
        Assert.Equal(5, Rewards.chouJiangSld);
        // Opening the new-player packet sets progress to 1 on tasks 13 through 18.
        Assert.All(Enumerable.Range(13, 6), i => Assert.Equal(1, Rewards.taskSld[i]));
        Assert.True(Active(hd, "opend_HD"));
        Assert.False(Active(hd, "newPlayer_HD"));
        // The first bar is won out of 1,000,000 and its text is won / 10000 with two decimals. For
        // example, a win of 1500 fills 0.0015 and reads "0.15%". The second bar is draw progress 5
        // out of 100.
        Assert.Equal(won / 1000000f, Fill(hd, "opend_HD/item_1/imgBar"));
        Assert.Equal((won / 10000f).ToString("f2") + "%", Text(hd, "opend_HD/item_1/txtSld"));
        Assert.Equal(0.05f, Fill(hd, "opend_HD/item_2/imgBar"));
        Assert.Equal("5%", Text(hd, "opend_HD/item_2/txtSld"));
        Assert.Contains("\"moneyQuan\":" + won, File.ReadAllText(Path.Combine(SaveFolder, "HD_Data.json")));

        Click(hd, "opend_HD/btnLing");
        Assert.Null(Panel<Panel_HD>());
        Assert.Equal(1, Time.timeScale);
        Assert.True(Active(Scene.Canvas, "UIPool/HD_Fly(Clone)"));
    }

    [Fact]
    public void TheLuckPacketOpensOnlyAfterAnAdAndGivesLessDrawProgressLater()
    {
        Start();
        Rewards.chouJiangSld = 60;
        var hd = OpenPacket(1);
        Assert.True(Active(hd, "luck_HD"));

        LyAds.nextAdUnavailable = true;
        // The first click has no ad, so the packet stays closed and no coupons are added.
        Click(hd, "luck_HD/btnChai");
        Assert.Contains(NoAd, Output);
        Assert.True(Active(hd, "luck_HD"));
        Assert.Equal(0, Rewards.moneyQuan);

        // The flag covers only one ad, so the second click plays one and opens the packet.
        Click(hd, "luck_HD/btnChai");
        Assert.True(Active(hd, "opend_HD"));
        Assert.InRange(Rewards.moneyQuan, 1000, 1999);
        // Opening the packet adds 3 draw progress, 60 to 63. Closing a type 2 packet at 71 adds
        // only 2, giving 73.
        Assert.Equal(63, Rewards.chouJiangSld);
        Assert.Equal("63%", Text(hd, "opend_HD/item_2/txtSld"));

        Rewards.chouJiangSld = 71;
        Click(OpenPacket(2), "btnClose");
        Assert.Equal(73, Rewards.chouJiangSld);
    }

    [Fact]
    public void EveryThirdCloseWithoutOpeningShowsAnInterstitial()
    {
        Start();
        for (int i = 1; i <= 6; i++)
        {
            Click(OpenPacket(1), "btnClose");
            // Integer division: closes 1 and 2 give 0 interstitials, closes 3 to 5 give 1, and
            // close 6 gives 2.
            Assert.Equal(i / 3, Count(Output, "Ad interstitial played"));
        }
        Assert.Null(Panel<Panel_HD>());
        // Closing without opening never flies coins, so no active HD_Fly is left in the pool.
        Assert.False(Scene.Canvas.Find("UIPool/HD_Fly(Clone)") is { gameObject.activeSelf: true });
    }

    [Fact]
    public void PacketButtonsLeadToWithdrawAndTheLottery()
    {
        Start();
        Click(OpenPacket(2), "opend_HD/item_1/btnTX");
        Assert.Null(Panel<Panel_HD>());
        Assert.NotNull(Panel<Panel_Withdraw>());

        Click(OpenPacket(2), "opend_HD/item_2/btnCJ");
        Assert.Null(Panel<Panel_HD>());
        Assert.NotNull(Panel<Panel_ChouJiang>());
    }

    [Fact]
    public void AnAdSignsInAddsCreditAndHidesTheButtonUntilTomorrow()
    {
        Start();
        Assert.True(Active(Hud, "Panel/btnSign/imgRed"));
        Click(Hud, "Panel/btnSign");
        var sign = Panel<PanelSign>();
        // The sign panel opens on the Normal layer, and today's slot, day 1, is marked.
        Assert.Equal(Scene.Canvas.Find("Normal"), sign.parent);
        Assert.Equal("0.0元", Text(sign, "imgBg/img/txtHuaFei"));
        Assert.True(Active(sign, "imgBg/Grids/day_1/imgDang"));

        Click(sign, "imgBg/btnSign");
        Assert.Contains("Ad rewardVideo played", Output);
        // The first sign-in, after its rewarded video, gives 5 credit. It records today as the
        // sign date and completes task 22, which item_23 shows.
        Assert.Equal(5, Rewards.huaFei);
        Assert.Equal("5.0元", Text(sign, "imgBg/img/txtHuaFei"));
        Assert.Equal(Today, Rewards.lastSignDate);
        Assert.Equal(1, Rewards.taskSld[22]);
        Assert.False(Active(sign, "imgBg/btnSign"));
        Assert.True(Active(sign, "imgBg/Grids/day_1/imgGou"));
        Assert.True(Active(sign, "imgBg/Grids/day_2/imgDang"));
        Assert.True(Active(Scene.Canvas, "UIPool/HuaFei_Fly(Clone)"));
        // The HUD's red dot goes off once today is signed, and reopening the panel keeps the sign
        // button hidden.
        Assert.False(Active(Hud, "Panel/btnSign/imgRed"));

        Click(sign, "imgBg/btnYinSi");
        Click(sign, "imgBg/btnXieYi");
        Assert.Contains("Opens the privacy policy", Output);
        Assert.Contains("Opens the user agreement", Output);

        Click(sign, "imgBg/btnClose");
        Assert.Null(Panel<PanelSign>());
        Click(Hud, "Panel/btnSign");
        Assert.False(Active(Panel<PanelSign>(), "imgBg/btnSign"));
    }

    [Fact]
    public void SignInGivesTenOnDayTwoAndACentOrTwoOnDaySeven()
    {
        Start();
        // An old sign date makes today signable again. signCount is how many days are already
        // signed, so 1 means the next sign-in is day two.
        Rewards.lastSignDate = 20000101;
        Rewards.signCount = 1;
        Click(Hud, "Panel/btnSign");
        var sign = Panel<PanelSign>();
        Assert.True(Active(sign, "imgBg/btnSign"));
        Click(sign, "imgBg/btnSign");
        Assert.Equal(10, Rewards.huaFei);

        Click(sign, "imgBg/btnClose");
        Rewards.lastSignDate = 20000101;
        Rewards.signCount = 6;
        Click(Hud, "Panel/btnSign");
        Click(Panel<PanelSign>(), "imgBg/btnSign");
        // Day two gave 10. Day seven adds between 0.1 and 0.2, and the range is widened by 0.001
        // on each side for float error.
        Assert.InRange(Rewards.huaFei, 10.099, 10.201);
        Assert.Equal(7, Rewards.signCount);
    }

    [Fact]
    public void SignInNeedsTheAdToPlay()
    {
        Start();
        LyAds.nextAdUnavailable = true;
        Click(Hud, "Panel/btnSign");
        Click(Panel<PanelSign>(), "imgBg/btnSign");
        Assert.Contains(NoAd, Output);
        Assert.Equal(0, Rewards.huaFei);
        // With no ad nothing changes: no credit, no count, and the button stays.
        Assert.Equal(0, Rewards.signCount);
        Assert.True(Active(Panel<PanelSign>(), "imgBg/btnSign"));
    }

    [Fact]
    public void SignInAt49Point7OpensARedPacketInstead()
    {
        Start();
        // At 49.7 the sign-in gives no credit and opens a red packet instead, though task 22 still
        // advances.
        Rewards.huaFei = 49.7;
        Click(Hud, "Panel/btnSign");
        Click(Panel<PanelSign>(), "imgBg/btnSign");
        Assert.Equal(49.7, Rewards.huaFei);
        Assert.Equal(1, Rewards.taskSld[22]);
        Assert.True(Active(Panel<Panel_HD>(), "opend_HD"));
    }

    [Fact]
    public void ExchangeShowsTheCreditKeepsTheBoundNumberAndShowsTip9()
    {
        Start();
        Rewards.huaFei = 15;
        Rewards.phone = "13800000000";
        Click(Hud, "Panel/btnSign");
        Click(Panel<PanelSign>(), "imgBg/btnDuiHuan");
        var dui = Panel<PanelDuiHuan>();
        // The credit is shown with no decimal here, unlike the "5.0元" of the sign panel.
        Assert.Equal("15元", Text(dui, "imgBg/img/txtHuaFei"));
        var input = dui.Find("imgBg/InputField").GetComponent<InputField>();
        Assert.Equal("13800000000", input.text);

        // An empty field leaves the bound number as it is, and a new number replaces it.
        input.text = "";
        Click(dui, "imgBg/btnBang");
        Assert.Equal("13800000000", Rewards.phone);
        input.text = "13912345678";
        Click(dui, "imgBg/btnBang");
        Assert.Equal("13912345678", Rewards.phone);

        // With 15 credit, none of the three exchange items can be taken. Each shows the same tip,
        // which is gone 2 s later.
        for (int i = 1; i <= 3; i++)
        {
            Click(dui, $"imgBg/imgDi/item{i}/btnDui");
            Assert.Equal("未达到条件", Tip());
            Host.Run(2);
            Assert.Null(Tip());
        }
        Click(dui, "imgBg/btnClose");
        Assert.Null(Panel<PanelDuiHuan>());
    }

    [Fact]
    public void TasksShowProgressAndAClaimOpensARedPacket()
    {
        Start();
        Click(Hud, "Panel/btnTask");
        var task = Panel<PanelTask>();
        // A claimable task sorts first, so item_20, which starts at 1/1, heads the list.
        Assert.Equal("item_20", task.Find(Content).GetChild(0).name);
        Assert.Equal("在线5分钟", Text(task, Content + "/item_1/txtName"));
        Assert.Equal("0/5", Text(task, Content + "/item_1/txtCount"));
        Assert.True(Active(task, Content + "/item_1/btnGo"));
        Assert.Equal("1/1", Text(task, Content + "/item_20/txtCount"));
        Assert.Equal(1f, Fill(task, Content + "/item_20/imgBar"));
        Assert.True(Active(task, Content + "/item_20/btnLing"));

        Click(task, Content + "/item_20/btnLing");
        Assert.True(Active(Panel<Panel_HD>(), "opend_HD"));
        Assert.InRange(Rewards.moneyQuan, 1000, 1999);
        // After the claim, task 19 has type 2 and item_20 shows as claimed. It moves to the last
        // of the 23 places, and item_14 comes first.
        Assert.Equal(2, Rewards.taskType[19]);
        Assert.True(Active(task, Content + "/item_20/imgYiLing"));
        Assert.False(Active(task, Content + "/item_20/btnLing"));
        Assert.Equal("item_20", task.Find(Content).GetChild(22).name);
        Assert.Equal("item_14", task.Find(Content).GetChild(0).name);
    }

    [Fact]
    public void ATaskClaimWithNoAdGivesNothing()
    {
        Start();
        Click(Hud, "Panel/btnTask");
        LyAds.nextAdUnavailable = true;
        Click(Panel<PanelTask>(), Content + "/item_20/btnLing");
        Assert.Contains(NoAd, Output);
        Assert.Null(Panel<Panel_HD>());
        // Without the ad the claim is refused: task 19 keeps type 1 and no coupons are paid.
        Assert.Equal(1, Rewards.taskType[19]);
        Assert.Equal(0, Rewards.moneyQuan);
    }

    [Fact]
    public void TheTaskPanelRefreshesWhileOpen()
    {
        Start();
        Click(Hud, "Panel/btnTask");
        var task = Panel<PanelTask>();
        Assert.Equal("0/1", Text(task, Content + "/item_23/txtCount"));
        Click(Hud, "Panel/btnSign");
        Click(Panel<PanelSign>(), "imgBg/btnSign");
        // The sign-in fills item_23 to 1/1 without reopening the panel; one second is enough for
        // the open panel to refresh.
        Host.Run(1);
        Assert.Equal("1/1", Text(task, Content + "/item_23/txtCount"));
        Assert.True(Active(task, Content + "/item_23/btnLing"));
    }

    [Fact]
    public void EveryGoButtonAndCloseCloseTheTaskPanel()
    {
        Start();
        // All 23 go buttons and the close button are tried, reopening the panel each time.
        foreach (var path in Enumerable.Range(1, 23).Select(i => Content + $"/item_{i}/btnGo").Append("imgBg/btnClose"))
        {
            Click(Hud, "Panel/btnTask");
            Click(Panel<PanelTask>(), path);
            Assert.Null(Panel<PanelTask>());
        }
    }

    [Fact]
    public void WithdrawingPays30000CouponsOut()
    {
        Start();
        Rewards.moneyQuan = 45000;
        string openId = null;
        LyAccount.login("wx", info => openId = info.openId, null);
        // Reads the total paid so far to the logged-in openId, so the payout can be measured as a
        // difference.
        int PaidToOpenId() { int paid = 0; WeChatSingleton.Instance.WeChatLogin(openId, s => paid = s.data.total_amount); return paid; }
        int paidBefore = PaidToOpenId();
        Click(Hud, "Panel/imgTXBg/btnTX");
        var w = Panel<Panel_Withdraw>();
        Assert.Equal("45000红包券", Text(w, "imgBg/txtMoneyQuan"));
        // Coupons convert at 100,000 to one yuan: 45000 shows as about 0.45.
        Assert.Equal("（ ≈ 0.45元）", Text(w, "imgBg/txtMoney"));
        Assert.True(Active(w, "imgBg/grids/grid_1/imgSelect"));

        Click(w, "imgBg/btnTX");
        Assert.Contains("Toast: 提现成功", Output);
        // The first option takes 30000 coupons and pays 30 more to the openId. That leaves 15000,
        // which is shown, saved and read as about 0.15.
        Assert.Equal(paidBefore + 30, PaidToOpenId());
        Assert.Equal(15000, Rewards.moneyQuan);
        Assert.Equal("15000红包券", Text(w, "imgBg/txtMoneyQuan"));
        Assert.Equal("（ ≈ 0.15元）", Text(w, "imgBg/txtMoney"));
        Assert.Contains("\"moneyQuan\":15000", File.ReadAllText(Path.Combine(SaveFolder, "HD_Data.json")));

        Click(w, "imgBg/btnTX");
        // 15000 is below the 30000 needed, so the tip shows and the balance is kept.
        Assert.Equal("未达到条件", Tip());
        Assert.Equal(15000, Rewards.moneyQuan);
        Click(w, "imgBg/btnClose");
        Assert.Null(Panel<Panel_Withdraw>());
    }

    [Fact]
    public void AnotherOptionShowsTip9AndAFailedPayoutShowsTip11()
    {
        Start();
        Rewards.moneyQuan = 50000;
        Click(Hud, "Panel/imgTXBg/btnTX");
        var w = Panel<Panel_Withdraw>();
        Click(w, "imgBg/grids/grid_2");
        Assert.True(Active(w, "imgBg/grids/grid_2/imgSelect"));
        Assert.False(Active(w, "imgBg/grids/grid_1/imgSelect"));
        // Even with 50000 coupons, the second option is refused with the tip.
        Click(w, "imgBg/btnTX");
        Assert.Equal("未达到条件", Tip());
        Host.Run(2);

        Click(w, "imgBg/grids/grid_1");
        WeChatSingleton.Instance.refuseNextBonus = true;
        Click(w, "imgBg/btnTX");
        Assert.Equal("提现失败", Tip());
        Assert.Contains("Toast: 提现失败", Output);
        // A refused payout shows both the tip and the toast and keeps all 50000 coupons.
        Assert.Equal(50000, Rewards.moneyQuan);
    }

    [Fact]
    public void TheLotteryOpensFromTheHudAndCloses()
    {
        Start();
        Click(Hud, "Panel/imgCjBg/btnCJ");
        var cj = Panel<Panel_ChouJiang>();
        Assert.Equal(Scene.Canvas.Find("Normal"), cj.parent);
        Click(cj, "imgBg/btnClose");
        Assert.Null(Panel<Panel_ChouJiang>());
        // Only the HUD is left on the Normal layer after the lottery closes.
        Assert.Equal(1, Scene.Canvas.Find("Normal").childCount);
    }

    [Fact]
    public void FeedbackSubmitAndCloseClearBothFields()
    {
        Start();
        foreach (var button in new[] { "btnSubmit", "btnClose" })
        {
            var root = UIManager.Instance.ShowPanel<proSanGuo.PanelFeedBack>().m_myTran;
            var fields = new[] { "title", "description" }.Select(f => root.Find("window/" + f).GetComponent<InputField>()).ToArray();
            foreach (var f in fields)
                f.text = "slow";
            Click(root, "window/" + button);
            Assert.All(fields, f => Assert.Equal("", f.text));
            Assert.Null(Panel<proSanGuo.PanelFeedBack>());
        }
        // Both buttons clear the fields and hide the panel, but only submit shows the success
        // toast, so it appears once.
        Assert.Equal(1, Count(Output, "Toast: 提交成功"));
    }

    [Fact]
    public void PanelsGoOnTheirLayerAndShowingAgainGivesTheSameOne()
    {
        Start();
        var ui = UIManager.Instance;
        // Panels shown without a layer go on Normal, as the HUD does.
        Assert.Equal(Scene.Canvas.Find("Normal"), Hud.parent);
        var lottery = ui.ShowPanel<Panel_ChouJiang>(panelLevel.Window);
        Assert.Equal(Scene.Canvas.Find("Window"), lottery.m_myTran.parent);
        // Showing an open panel again returns the same instance and adds no second child.
        Assert.Same(lottery, ui.ShowPanel<Panel_ChouJiang>(panelLevel.Window));
        Assert.Same(lottery, ui.GetPanel<Panel_ChouJiang>());
        Assert.Equal(1, Scene.Canvas.Find("Window").childCount);
        Assert.Equal(Scene.Canvas.Find("Tips"), ui.ShowPanel<proSanGuo.PanelFeedBack>(panelLevel.Tips).m_myTran.parent);

        ui.HidePanel<Panel_ChouJiang>();
        Host.Frame();
        Assert.Null(ui.GetPanel<Panel_ChouJiang>());
        Assert.Equal(0, Scene.Canvas.Find("Window").childCount);
        // Hiding takes effect after a frame, and showing again afterwards builds a new instance.
        Assert.NotSame(lottery, ui.ShowPanel<Panel_ChouJiang>());
    }
}
