/*
 * Offers a revive with a ten-step countdown. _OnInit resets time to 10 and schedules JiShi after
 * one second through DelayCall, and each tick reschedules itself and keeps the handle in
 * __strDelay so it can be cancelled. The close button and a countdown that runs out take the same
 * path: hide this panel, show Panel_GameOver marked as a failure, and open AdList[1]. The ad
 * button cancels the countdown and opens AdList[2], and when that ad closes the panel hides and
 * GameCtrl.Revive runs.
 */
using DG.Tweening;
using Jalviro.Manager;
using welvabex;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Jalviro
{
    public class Panel_Revive : BasePanel
    {
        private HD_JsonData hD_JsonData;
        private Button btnClose;
        private Button btnADRevive;
        private Transform imgs;
        /// <summary>
        /// Handle of the pending countdown tick, used by the ad button and _RemoveAtAll to cancel
        /// it.
        /// </summary>
        private strDelay __strDelay;

        /// <summary>
        /// Countdown value, reset to 10 on every init so a reused panel starts over.
        /// </summary>
        private int time = 10;
        private int percentWidth;
        private int percentHeight;
        private int percentLeft;
        private int percentTop;

        public Panel_Revive()
        {
            ABpath("Panel/Panel_Revive");
        }

        protected override void _OnInit()
        {
            hD_JsonData = Singleton<HD_DataManager>.Instance.data;
            btnClose = m_myTran.Find("imgBg/btnClose").GetComponent<Button>();
            btnADRevive = m_myTran.Find("imgBg/btnADRevive").GetComponent<Button>();
            imgs = m_myTran.Find("imgBg/imgs");
            time = 10;
            __strDelay = ToolsManager.Instance.DelayCall(1, JiShi);
            ToolsManager.Instance.PlayAudio(8, false);
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnClose.onClick.AddListener(__BtnClose);
            btnADRevive.onClick.AddListener(__BtnADRevive);
        }

        private void __BtnClose()
        {
            ToolsManager.Instance.PlayAudio(1, false);
            __BackHome();
            // ChoosePanel(false) sets the game-over panel's isPass to false, so its close button
            // calls FailLV.
            UIManager.Instance.ShowPanel<Panel_GameOver>(panelLevel.Normal).ChoosePanel(false);
            LyAds.openAd(Singleton<Const.Const>.Instance.AdList[1]);
        }

        private void __BtnADRevive()
        {
            ToolsManager.Instance.PlayAudio(1, false);
            // The countdown is cancelled before the ad opens, so a tick cannot show the game-over
            // panel while the ad plays.
            ToolsManager.Instance.RemoveAllDelay(__strDelay);
            OpenAdResultCallback openAdResultCb = (isSucces, ecpm) =>
            {
                if (!isSucces)
                {
                    // On failure only a toast appears; the countdown stays cancelled and the panel
                    // remains open.
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
            };
            OnAdClosedCallback onAdClosedCb = (isReward) =>
            {
                // Revive runs whenever the ad closes; isReward is not checked.
                __BackHome();
                MonoSingleton<GameCtrl>.Instance.Revive();
            };
            LyAds.openAd(Singleton<Const.Const>.Instance.AdList[2], openAdResultCb, onAdClosedCb);
        }

        void JiShi()
        {
            // Starting from 10, the ticks show children 9 down to 0, and the tick that reaches -1
            // ends the offer, about 11 seconds after opening.
            time--;
            if (time < 0)
            {
                __BackHome();
                UIManager.Instance.ShowPanel<Panel_GameOver>(panelLevel.Normal).ChoosePanel(false);
                LyAds.openAd(Singleton<Const.Const>.Instance.AdList[1]);
                // The delay that ran this tick has already fired and none is scheduled, so no
                // handle is kept.
                __strDelay = null;
                return;
            }

            for (int i = 0; i < imgs.childCount; i++)
            {
                // Only the child whose index equals time stays visible, so child i represents i
                // seconds left.
                imgs.GetChild(i).gameObject.SetActive(time == i);
            }

            __strDelay = ToolsManager.Instance.DelayCall(1, JiShi);
        }

        private void __BackHome()
        {
            UIManager.Instance.HidePanel<Panel_Revive>();
        }

        protected override void _RemoveAtAll()
        {
            // Cancelling the pending tick stops JiShi from running after the panel is removed.
            if (__strDelay != null)
                ToolsManager.Instance.RemoveAllDelay(__strDelay);
        }

        /// <summary>
        /// Uses the same 1080 x 2248 mapping into screen thousandths as the game-over panel's ad
        /// layout.
        /// </summary>
        private void __Calculation()
        {
            var rectTransform = m_myTran.Find("AdPage").GetComponent<RectTransform>();
            var sizeDelta = rectTransform.sizeDelta;
            var v2 = new Vector2(Screen.width, Screen.height);
            var t = v2.y / v2.x;
            if (t < 1.77f)
            {
                float t1 = (v2.x - rectTransform.sizeDelta.x * (Screen.width / 1080f));
                percentWidth = (int) (sizeDelta.x * (Screen.width / 1080f) / Screen.width * 0.9f * 1000f);
                percentHeight = (int) (sizeDelta.y * (Screen.height / 2248f) / Screen.height * 1000f);
                percentLeft = (int) ((t1 / 2+62) / Screen.width * 1000f);
                percentTop = (int) ((v2.y / 2-16) / Screen.height * 1000f);
            }
            else
            {
                float t1 = (v2.x - rectTransform.sizeDelta.x * (Screen.width / 1080f));
                percentWidth = (int)(sizeDelta.x * (Screen.width / 1080f) / Screen.width* 1000f);
                percentHeight = (int) (sizeDelta.y * (Screen.height / 2248f) / Screen.height * 1000f);
                percentLeft = (int) (t1 / 2 / Screen.width  * 1000f);
                percentTop = (int) ((v2.y / 2 + 106) / Screen.height * 1000f);
            }
        }

        private void __OpenExpressAd()
        {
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
            // After closing, the "express" slot is loaded again at the stored size so a later open
            // has content ready.
            LyAds.closeAd("express");
            Debug.Log("关闭广告后直接再加载广告");
            __LoadExpressAd();
        }
    }
}
