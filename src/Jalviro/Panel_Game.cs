/*
 * Drives the main in-game HUD. _OnInit finds its widgets by hierarchy path, fills them once, then
 * registers __UpdateInfo with MainManager so the same refresh runs every frame until _RemoveAtAll
 * unregisters it. The refresh animates a two-frame level sprite while currentLV is 6 or below, and
 * mirrors money, draw count, score, best score and HD_Sld into text. It also toggles the red-dot
 * badges on the task and sign buttons. A one-time new-player flag shows guide objects and
 * schedules LvPass, and each button plays click sound 1 and opens its own panel at Normal level.
 */
using DG.Tweening;
using welvabex;
using UnityEngine;
using UnityEngine.UI;
using Jalviro.Manager;

namespace Jalviro
{
    public class Panel_Game : BasePanel
    {
        private HD_JsonData hD_JsonData;
        private GameData gameData;
        private Button btnTX;

        private Button btnTask, btnSign, btnCJ;

        private Text txtMoney, txtLV, txtScore, txtBest, txtHDSld, txtCJCount;
        private GameObject imgLv;
        private Transform lianJi;
        private Transform panelTarget;
        private Transform imgNew;
        private Transform tx;//头像

        public Panel_Game()
        {
            ABpath("Panel/Panel_Game");
        }

        Vector3 v3Wts;
        Vector3 followPos;

        protected override void _OnInit()
        {
            // Both data objects are shared references held by their managers, so changes made
            // elsewhere appear on the next per-frame refresh.
            hD_JsonData = Singleton<HD_DataManager>.Instance.data;
            gameData = Singleton<DataManager>.Instance.data;
            btnTX = m_myTran.Find("Panel/imgTXBg/btnTX").GetComponent<Button>();
            btnTask = m_myTran.Find("Panel/btnTask").GetComponent<Button>();
            btnSign = m_myTran.Find("Panel/btnSign").GetComponent<Button>();
            btnCJ = m_myTran.Find("Panel/imgCjBg/btnCJ").GetComponent<Button>();

            txtMoney = m_myTran.Find("Panel/imgTXBg/txtMoney").GetComponent<Text>();

            txtScore = m_myTran.Find("Panel/Image/txtScore").GetComponent<Text>();
            txtBest = m_myTran.Find("Panel/Image/txtBest").GetComponent<Text>();
            txtHDSld = m_myTran.Find("Panel/imgHD/txtHDSld").GetComponent<Text>();
            txtCJCount = m_myTran.Find("Panel/imgCjBg/txtCJCount").GetComponent<Text>();
            imgLv = m_myTran.Find("Panel/imgLv").gameObject;
            // The level label is the third child of imgLv, so reordering that object's children
            // breaks this lookup.
            txtLV = imgLv.transform.GetChild(2).GetComponent<Text>();
            lianJi = m_myTran.Find("Panel/lianJi");
            panelTarget = m_myTran.Find($"PanelTarget");
            imgNew = m_myTran.Find("Panel/imgNew");
            tx = m_myTran.Find("Panel/imgLv/tx");
            
            // The first fill runs before the update is registered, so the widgets already hold
            // values on the first frame.
            __UpUI();
            MainManager.Instance.RegisterUpdate(__UpdateInfo);

            // The flag is cleared and saved straight away, so the guide shows only once even if
            // the panel is opened again before the 1.5 s delay fires.
            if (hD_JsonData.isNewPlayerHD)
            {
                imgNew.gameObject.SetActive(true);
                panelTarget.gameObject.SetActive(true);
                // The sprite "Player_Tu/6-1" matches the one __UpUI picks for level 1 (1 + 5 = 6).
                panelTarget.GetChild(0).GetChild(3).GetComponent<Image>().sprite =
                    Resources.Load<Sprite>("Player_Tu/6-1");
                ToolsManager.Instance.DelayCall(1.5f, LvPass);
                hD_JsonData.isNewPlayerHD = false;
                Singleton<HD_DataManager>.Instance.SaveByJson();
            }

            LyAds.openAd(Singleton<Const.Const>.Instance.AdList[0]);
            Singleton<HD_DataManager>.Instance.UpdateTask(19);
            // DiBg is shown only above level 6, the same threshold at which __UpUI hides imgLv.
            MonoSingleton<GameCtrl>.Instance.DiBg.gameObject.SetActive(gameData.currentLV > 6);
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnTX.onClick.AddListener(__BtnTXClick);
            btnTask.onClick.AddListener(__BtnTaskClick);
            btnSign.onClick.AddListener(__BtnSignClick);
            btnCJ.onClick.AddListener(__BtnCJClick);
        }

        public void NewPlayerYinDao()
        {
            // Two-step guide: the first call moves child 1 from x = -300 to x = 300, and any later
            // call finds it away from (-300, -109, 0) and hides imgNew.
            if (imgNew.GetChild(1).localPosition == new Vector3(-300, -109, 0))
            {
                imgNew.GetChild(1).localPosition = new Vector3(300, -109, 0);
            }
            else
            {
                imgNew.gameObject.SetActive(false);
            }
        }

        void LvPass()
        {
            // Only level 1 gets the intro: child 0 is placed at y = 1000 and slides to y = 3 over
            // one second, after which TouXiangTX runs.
            if (gameData.currentLV == 1)
            {
                panelTarget.gameObject.SetActive(false);
                imgLv.transform.GetChild(0).localPosition = new Vector3(0, 1000, 0);
                imgLv.transform.GetChild(0).DOLocalMove(new Vector3(0, 3, 0), 1f).OnComplete(() => { TouXiangTX();});
            }
        }

        public void TouXiangTX()
        {
            // Turning tx off and on fires its disable and enable again, so anything it starts on
            // enable starts over.
            tx.gameObject.SetActive(false);
            tx.gameObject.SetActive(true);
        }

        public void LianJi(int index)
        {
            // The first five children are hidden before one is shown. Index maps to child index -
            // 2, so valid input is 2 to 6, and index 4 shows child 2.
            for (int i = 0; i < 5; i++)
            {
                lianJi.GetChild(i).gameObject.SetActive(false);
            }

            lianJi.GetChild(index - 2).gameObject.SetActive(true);
        }

        void __UpdateInfo()
        {
            __UpUI();
        }

        /// <summary>
        /// Seconds accumulated for the level sprite's two-frame cycle; it is reset to 0 once it
        /// passes 1.5.
        /// </summary>
        float times = 0;

        private void __UpUI()
        {
            if (gameData.currentLV <= 6)
            {
                times += Time.deltaTime;
                // For level 3 the sprite is "Player_Tu/8-1". It is set every frame and then
                // overridden with "8-2" once times passes 1.3, so "-2" shows for about 0.2 s of
                // each 1.5 s cycle.
                imgLv.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Player_Tu/" + (gameData.currentLV + 5) + "-1");
                imgLv.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                if(times > 1.3f)
                    imgLv.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Player_Tu/" + (gameData.currentLV + 5) + "-2");

                if (times > 1.5f)
                {
                    times = 0;
                    imgLv.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Player_Tu/" + (gameData.currentLV + 5) + "-1");
                }
                
                txtLV.text = "第" + gameData.currentLV + "关";
            }
            else
            {
                // Past level 6 the level box is hidden, and nothing in this panel shows it again.
                imgLv.gameObject.SetActive(false);
            }
            
            txtMoney.text = $"{hD_JsonData.moneyQuan}";
            txtCJCount.text = $"{hD_JsonData.chouJiangSld}";

            txtScore.text = $"{MonoSingleton<GameCtrl>.Instance.CurrentScore}";
            txtBest.text = $"{gameData.BestScore}";
            // HD_Sld is displayed as a count out of 100.
            txtHDSld.text = $"{MonoSingleton<GameCtrl>.Instance.HD_Sld}/100";
            //做任务是否领取提示
            btnTask.transform.GetChild(1).gameObject.SetActive(false);
            // The badge is switched off first and comes back on only if some task has state 1, so
            // an empty taskType array leaves it off.
            for (int i = 0; i < hD_JsonData.taskType.Length; i++)
            {
                if (hD_JsonData.taskType[i] == 1)
                {
                    btnTask.transform.GetChild(1).gameObject.SetActive(true);
                    break;
                }
            }

            //签到按钮提示
            if (Singleton<HD_DataManager>.Instance.JudgeTime(hD_JsonData.lastSignDate))
            { btnSign.transform.GetChild(1).gameObject.SetActive(false); }//已签到
            else { btnSign.transform.GetChild(1).gameObject.SetActive(true);}//未签到
        }

        /// <summary>
        /// All four buttons follow the same pattern: play click sound 1, then open their own panel
        /// at Normal level.
        /// </summary>
        private void __BtnTXClick()
        {
            ToolsManager.Instance.PlayAudio(1, false);
            UIManager.Instance.ShowPanel<Panel_Withdraw>(panelLevel.Normal);
        }

        private void __BtnCJClick()
        {
            ToolsManager.Instance.PlayAudio(1, false);
            UIManager.Instance.ShowPanel<Panel_ChouJiang>(panelLevel.Normal);
        }

        private void __BtnTaskClick()
        {
            ToolsManager.Instance.PlayAudio(1, false);
            UIManager.Instance.ShowPanel<PanelTask>(panelLevel.Normal);
        }

        private void __BtnSignClick()
        {
            ToolsManager.Instance.PlayAudio(1, false);
            UIManager.Instance.ShowPanel<PanelSign>(panelLevel.Normal);
        }

        protected override void _RemoveAtAll()
        {
            // Without this, MainManager would keep calling __UpUI every frame on widgets of a
            // removed panel.
            MainManager.Instance.UnregisterUpdate(__UpdateInfo);
        }
    }
}
