/*
 * Shows the end-of-level result. The caller shows the panel and then calls ChoosePanel on the
 * returned instance: a pass advances currentLV and saves immediately, and isPass records the
 * outcome for the close button. _OnInit writes the score texts, plays sound 7, computes the ad
 * rectangle as thousandths of the screen, and opens the "express" ad. Closing hands control back
 * to GameCtrl through PassLV or FailLV, and removal closes the ad and preloads the next one.
 */
using DG.Tweening;
using welvabex;
using Jalviro.Manager;
using UnityEngine;
using UnityEngine.UI;

namespace Jalviro
{
    public class Panel_GameOver : BasePanel
    {
        private HD_JsonData hD_JsonData;
        private GameData gameData;

        private GameObject imgWin, imgFail;
        private Button btnClose, btnTX;
        private Text txtScore, txtBest;
        /// <summary>
        /// The four percent fields are in thousandths of the screen (500 is half), as __Calculation
        /// produces them for the ad calls.
        /// </summary>
        private int percentWidth;
        private int percentHeight;
        private int percentLeft;
        private int percentTop;
        private bool isPass = false;

        public void ChoosePanel(bool isP)
        {
            // ChoosePanel relies on gameData having been assigned in _OnInit.
            if (isP)
            {
                // The level is advanced and saved here, at the moment the result is chosen, not
                // when the close button is pressed.
                gameData.currentLV++;
                Singleton<DataManager>.Instance.SaveByJson();
                isPass = true;
            }
            else
            {
                isPass = false;
            }
        }

        public Panel_GameOver()
        {
            ABpath("Panel/Panel_GameOver");
        }

        protected override void _OnInit()
        {
            gameData = Singleton<DataManager>.Instance.data;
            hD_JsonData = Singleton<HD_DataManager>.Instance.data;
            txtScore = m_myTran.Find("imgBg/txtScore").GetComponent<Text>();
            txtBest = m_myTran.Find("imgBg/txtBest").GetComponent<Text>();
            btnClose = m_myTran.Find("imgBg/btnClose").GetComponent<Button>();
            txtBest.text = "历史最高分:" + gameData.BestScore;
            txtScore.text = $"{MonoSingleton<GameCtrl>.Instance.CurrentScore}";
            ToolsManager.Instance.PlayAudio(7, false);
            __Calculation();
            __OpenExpressAd();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnClose.onClick.AddListener(__BtnClose);
        }

        void __UpdateInfo()
        {
        }

        private void __BtnClose()
        {
            ToolsManager.Instance.PlayAudio(1, false);
            // The panel is hidden before GameCtrl continues, so whatever PassLV or FailLV opens is
            // not covered by this panel.
            UIManager.Instance.HidePanel<Panel_GameOver>(); 
            if (isPass)
            {
                MonoSingleton<GameCtrl>.Instance.PassLV();
            }
            else
            {
                MonoSingleton<GameCtrl>.Instance.FailLV();
            }
        }

        private void __BackHome()
        {
            UIManager.Instance.HidePanel<Panel_GameOver>();
        }

        protected override void _RemoveAtAll()
        {
            MainManager.Instance.UnregisterUpdate(__UpdateInfo);
            __CloseExpressAd();
        }

        /// <summary>
        /// Maps the "AdPage" rect, designed for a 1080 x 2248 layout, to screen thousandths. On a
        /// 1080 x 1920 screen the ratio is 1.778, so the else branch runs. With sizeDelta (900,
        /// 600) that gives t1 = 180, width 833, height 266, left 83 and top (960 + 106) / 1920 →
        /// 555.
        /// </summary>
        private void __Calculation()
        {
            var rectTransform = m_myTran.Find("AdPage").GetComponent<RectTransform>();
            var sizeDelta = rectTransform.sizeDelta;
            var v2 = new Vector2(Screen.width, Screen.height);
            var t = v2.y / v2.x;
            if (t < 1.77f)
            {
                // t1 is the horizontal space left after the rect's width is scaled to the screen;
                // half of it becomes the left margin.
                float t1 = (v2.x - rectTransform.sizeDelta.x * (Screen.width / 1080f));
                // Screens wider than 1.77:1 get the ad width cut to 90%, shifted 62 px right, and
                // placed 16 px above the vertical centre.
                percentWidth = (int) (sizeDelta.x * (Screen.width / 1080f) / Screen.width * 0.9f * 1000f);
                percentHeight = (int) (sizeDelta.y * (Screen.height / 2248f) / Screen.height * 1000f);
                percentLeft = (int) ((t1 / 2 + 62) / Screen.width * 1000f);
                percentTop = (int) ((v2.y / 2 - 16) / Screen.height * 1000f);
            }
            else
            {
                float t1 = (v2.x - rectTransform.sizeDelta.x * (Screen.width / 1080f));
                percentWidth = (int) (sizeDelta.x * (Screen.width / 1080f) / Screen.width * 1000f);
                percentHeight = (int) (sizeDelta.y * (Screen.height / 2248f) / Screen.height * 1000f);
                percentLeft = (int) (t1 / 2 / Screen.width * 1000f);
                percentTop = (int) ((v2.y / 2 + 106) / Screen.height * 1000f);
            }
        }

        private void __OpenExpressAd()
        {
            // The result callback only logs, and the close callback does nothing, so a failed
            // express ad leaves the panel unchanged.
            OpenAdResultCallback openAdResultCb = (isSucces, ecpm) =>
            {
                if (!isSucces)
                {
                    Debug.Log("加载广告失败");
                    return;
                }

                Debug.Log("加载广告成功");
            };
            OnAdClosedCallback onAdClosedCb = (isReward) => { };
            LyAds.openExpressAd("express", percentWidth, percentHeight, percentLeft, percentTop, openAdResultCb,
                onAdClosedCb);
        }

        private void __LoadExpressAd()
        {
            LyAds.loadExpressAd("express", percentWidth, percentHeight);
        }

        private void __CloseExpressAd()
        {
            // After closing, the same slot is loaded again at the stored size so it is ready for
            // the next open.
            LyAds.closeAd("express");
            Debug.Log("关闭广告后直接再加载广告");
            __LoadExpressAd();
        }
    }
}
