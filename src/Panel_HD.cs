/*
 * Drives the HD panel, which shows one of three child views: a new-player offer, a view opened
 * through a rewarded ad, and the opened result. Opening credits moneyQuan from HD_WithDraw, adds
 * draw counts, raises daily tasks 13 to 18, saves through HD_DataManager and fills two progress
 * bars. While the panel lives, game time is frozen and a native express ad is placed at positions
 * computed in __Calculation. Closing either flies a money effect or counts toward an interstitial
 * ad.
 */
using welvabex;
using PathologicalGames;
using Jalviro;
using Jalviro.Const;
using Jalviro.Manager;
using UnityEngine;
using UnityEngine.UI;

public class Panel_HD : BasePanel
{
    Button btnBack;
    HD_JsonData hD_JsonData;

    #region 新手红包相关
    GameObject newPlayer_HD;
    GameObject luck_HD;
    GameObject opend_HD;
    #region 新手红包组件
    Button btnOpen;
    Button btnChai;
    #endregion
    #region 海东剥离界面组件
    Button btnLing;
    Button btnTX, btnCJ;
    Text txtMoney;
    #endregion
    int moneyQuan;
    int cjSld;
    Transform moneyPos;
    #endregion
    Transform item_1, item_2;
    public int NextPanelType;
  
   public void ChooseHDType(int type=1,int openPanelID=0)
    {
        // openPanelID is kept for __BtnClose, where 1 shows Panel_GameOver. For types other than
        // 0, cjSld follows the saved draw count: 50 or less gives 5, 51 to 70 gives 3, and above
        // 70 gives 2. Type 1 shows the ad-gated view, and other types open at once. Relies on
        // fields set in _OnInit.
        openPanel = openPanelID;
        if (type==0)
        {
            newPlayer_HD.SetActive(true);
            luck_HD.SetActive(false);
            opend_HD.SetActive(false);
            moneyQuan = 660000;
            cjSld = 5;
            btnBack.gameObject.SetActive(false);
        }
        else
        {
            if (hD_JsonData.chouJiangSld <= 50)
            {
                cjSld = 5;
            }
            else if (hD_JsonData.chouJiangSld > 50 && hD_JsonData.chouJiangSld <= 70)
            {
                cjSld = 3;
            }
            else
            {
                cjSld = 2;
            }
            if (type == 1)
            {
                newPlayer_HD.SetActive(false);
                luck_HD.SetActive(true);
                opend_HD.SetActive(false);
            }   
            else
            {  
                __ActiveOpendHD();
            }
              

          

        }
    }
    int percentWidth;//seek使用多少百分比
    int percentHeight;//seek使用多少百分比 height
    int percentLeft;
    int percentTop;
    bool isOpenHD;
    int openPanel = -1;

    public  Panel_HD()
    {
        ABpath("Panel/Panel_HD");
    }
    protected override void _OnInit()
    {
        isOpenHD = false;
        // A reference to the manager's record, so changes made here are what SaveByJson writes.
        hD_JsonData = Singleton<HD_DataManager>.Instance.data;
       
        btnBack = m_myTran.Find("btnClose").GetComponent<Button>();
   
        #region 新手红包


        newPlayer_HD = m_myTran.Find("newPlayer_HD").gameObject;
        luck_HD = m_myTran.Find("luck_HD").gameObject;
        opend_HD = m_myTran.Find("opend_HD").gameObject;
       
        btnOpen = newPlayer_HD.transform.Find("btnOpen").GetComponent<Button>();
      
        btnChai = luck_HD.transform.Find("btnChai").GetComponent<Button>();
     
        btnLing = opend_HD.transform.Find("btnLing").GetComponent<Button>();
        txtMoney = opend_HD.transform.Find("txtMoney").GetComponent<Text>();
       
        item_1 = opend_HD.transform.Find("item_1");
        item_2 = opend_HD.transform.Find("item_2");
        moneyPos = m_myTran.Find("Panel/moneyPos");


        btnTX = item_1.Find("btnTX").GetComponent<Button>();
        btnCJ = item_2.Find("btnCJ").GetComponent<Button>();

        #endregion

        // __Calculation must run before __OpenExpressAd, which passes the percent fields it fills.
        // timeScale stays 0 until _OnDestroy sets it to 1.
        Time.timeScale = 0;
        __Calculation();
        __OpenExpressAd();


    }

     protected override void _AddEvent()
    {
        base._AddEvent();
        btnBack.onClick.AddListener(__BtnClose);
        btnLing.onClick.AddListener(__Ling);
        btnOpen.onClick.AddListener(()=> {
            hD_JsonData.isNewPlayerHD = false;
            Singleton<HD_DataManager>.Instance.SaveByJson();
            __ActiveOpendHD();
           
        });
        btnChai.onClick.AddListener(__ADChai);
        btnTX.onClick.AddListener(__BtnTX);
        btnCJ.onClick.AddListener(__BtnCJ);
    }
    /// <summary>
    /// 打开红包
    /// </summary>
    void __ActiveOpendHD()
    {

        isOpenHD = true;
        // Each call is capped at its task's target, so repeated openings stop counting a task once
        // it is reached.
        Singleton<HD_DataManager>.Instance.UpdateTask(13);
        Singleton<HD_DataManager>.Instance.UpdateTask(14);
        Singleton<HD_DataManager>.Instance.UpdateTask(15);
        Singleton<HD_DataManager>.Instance.UpdateTask(16);
        Singleton<HD_DataManager>.Instance.UpdateTask(17);
        Singleton<HD_DataManager>.Instance.UpdateTask(18);

        // The amount is requested with the balance before this credit, so GetHDQuanCount's tiers
        // see the old value. The setter then caps the sum at 1000000.
        moneyQuan = MonoSingleton<HD_WithDraw>.Instance.GetHDQuanCount(hD_JsonData.moneyQuan);
        txtMoney.text = moneyQuan + "";
        hD_JsonData.moneyQuan += moneyQuan;

     
        hD_JsonData.chouJiangSld += cjSld;
       
        Singleton<HD_DataManager>.Instance.SaveByJson();


        newPlayer_HD.SetActive(false);
        luck_HD.SetActive(false);
        opend_HD.SetActive(true);

     

        // A balance of 250000 gives a fill of 0.25 and the text 25.00%. The draw bar counts 100 as
        // full, so 35 draws show 35%.
        item_1.GetChild(3).GetComponent<Image>().fillAmount =hD_JsonData.moneyQuan*1.0f/ 1000000;
        item_1.GetChild(4).GetComponent<Text>().text = ((hD_JsonData.moneyQuan * 1.00f / 1000000) * 100).ToString("f2")+"%";
        item_2.GetChild(3).GetComponent<Image>().fillAmount = hD_JsonData.chouJiangSld * 1.0f / 100;
        item_2.GetChild(4).GetComponent<Text>().text = hD_JsonData.chouJiangSld + "%";

    }

    void __ADChai()
    {
        ToolsManager.Instance.PlayAudio(1, false);

        int ecpm=0;
        // Stores the ad's ecpm in a local that the close callback reads. On failure it only shows
        // a toast, so ecpm stays 0.
        OpenAdResultCallback adResult = (bool isSucces, int currentEcpm) =>
        {
            if (!isSucces)
            {
                LyGames.showToast("暂无视频广告，请稍后再试");
                return;
            }
            ecpm = currentEcpm;
        };


        // Only a rewarded close grants anything. ecpm must reach HD_WithDraw before __ADEnd,
        // because GetHDQuanCount reads it. The fuLi id lands in column 1: loadDayCount 3 gives 9,
        // while loadDayCount 0 gives -3, which changes nothing.
        OnAdClosedCallback closedResult = (bool isReward) =>
        {
            if (!isReward)
            {
                return;
            }
            MonoSingleton<HD_WithDraw>.Instance.ecpm = ecpm;
            __ADEnd();
            Singleton<HD_DataManager>.Instance.UpdateFuLiTask((hD_JsonData.loadDayCount - 1) * 4 + 1);//观看一次广告
        };
        LyAds.openAd(Const.Instance.AdList[2], adResult, closedResult);

    }
    /// <summary>
    /// 广告观看结束
    /// </summary>
    void __ADEnd()
    {
        __ActiveOpendHD();
    }

    void __BtnTX()
    {
        __BtnClose();
        Jalviro.UIManager.Instance.ShowPanel<Panel_Withdraw>(panelLevel.Normal);
    }
    void __Ling()
    {
        __BtnClose();
    }
    void __BtnCJ()
    {
        __BtnClose();
        Jalviro.UIManager.Instance.ShowPanel<Panel_ChouJiang>(panelLevel.Normal);
    }

    void __BtnClose()
    {
        ToolsManager.Instance.PlayAudio(1, false);

        UIManager.Instance.HidePanel<Panel_HD>();


        //广告
        if (!isOpenHD)
        {
            //原始插屏
            MonoSingleton<GameCtrl>.Instance.closeHDCount++;
            // Closing without opening counts in closeHDCount, and every third such close opens the
            // AdList[1] ad.
            if (MonoSingleton<GameCtrl>.Instance.closeHDCount % 3 == 0)
            {
                Debug.Log(" 谈插屏+++++++++++++++++++");
                LyAds.openAd(Const.Instance.AdList[1]);
            }

        }
        else
        {
            // After an opening, a pooled HD_Fly effect travels from the amount text to moneyPos.
            HD_FlyCtrl moneyFly = PoolManager.Pools["UIPool"].Spawn("HD_Fly").GetComponent<HD_FlyCtrl>();
            moneyFly.Fly(txtMoney.transform.position, moneyPos.position);
        }
        
        UIManager.Instance.HidePanel<Panel_HD>();

        #region 头部开红包过关时添加
        Debug.Log(openPanel + "*************************");
        if (openPanel==1)
        {
            Debug.Log("过关啦*************************");
            UIManager.Instance.ShowPanel<Panel_GameOver>(panelLevel.Normal).ChoosePanel(true);
        }
        #endregion

    }

    protected override void _RemoveAtAll()
    {

    }
    protected override void _OnDestroy()
    {
        // The express ad is closed and then loaded again at the current size before time is
        // restored.
        __CloseExpressAd();
        base._OnDestroy();

        Time.timeScale = 1f;
    }
   
    #region 原生信息流信广告
    /// <summary>
    /// 初始化坐标宽高等
    /// </summary>
    void __Calculation()
    {
        // 一个假的显示区域对象
        RectTransform adPageObj = m_myTran.Find("AdPage").GetComponent<RectTransform>();
        // Results are thousandths of the screen, scaled from a 1080 by 2248 layout, so
        // percentHeight reduces to sizeDelta.y / 2248 * 1000. For example, 1080x1920 (ratio 1.777,
        // second branch) with an AdPage of 900 by 500 gives width 833, height 222, left 83 and top
        // 555. Ratios under 1.77 take 90% of the width, add 62 pixels to the left offset and place
        // the top 16 pixels above centre.
        Vector2 sizeArea = new Vector2(Screen.width, Screen.height);
        // 根据编辑器宽高比 计算宽度的百分比 ，例如 占50% 就填写 500 添加精度可以是1.2 -》120
        if (((float)Screen.height / Screen.width) < 1.77f)
        {
            percentWidth = (int)((adPageObj.sizeDelta.x * (((float)Screen.width / 1080)) / Screen.width) * 0.9f * 1000);
            percentHeight = (int)((adPageObj.sizeDelta.y * ((float)Screen.height / 2248) / Screen.height) * 1000);

            percentLeft = (int)(((((sizeArea.x - (adPageObj.sizeDelta.x * ((float)Screen.width / 1080))) / 2) + 62) / Screen.width) * 1000);
            percentTop = (int)(((sizeArea.y / 2 - 16) / Screen.height) * 1000);
        }
        else
        {
            percentWidth = (int)((adPageObj.sizeDelta.x * (((float)Screen.width / 1080)) / Screen.width) * 1000);
            percentHeight = (int)((adPageObj.sizeDelta.y * ((float)Screen.height / 2248) / Screen.height) * 1000);

            percentLeft = (int)((((sizeArea.x - (adPageObj.sizeDelta.x * ((float)Screen.width / 1080))) / 2) / Screen.width) * 1000);
            percentTop = (int)(((sizeArea.y / 2 + 106) / Screen.height) * 1000);
        }

    }
    private void __OpenExpressAd()
    {
        OpenAdResultCallback adResult = (bool isSucces, int ecpm) =>
        {
            if (!isSucces)
            {
                Debug.Log("加载广告失败");
                return;
            }
            Debug.Log("加载广告成功");
        };


        OnAdClosedCallback closedResult = (bool isReward) =>
        {

        };
        LyAds.openExpressAd("express", percentWidth, percentHeight, percentLeft, percentTop, adResult, closedResult);
    }
    private void __LoadExpressAd()
    {
        LyAds.loadExpressAd("express", percentWidth, percentHeight);
    }

    private void __CloseExpressAd()
    {
        LyAds.closeAd("express");
        Debug.Log("关闭广告后直接再加载广告");
        __LoadExpressAd();
    }
    #endregion
}
