/*
 * Runs a six-cell daily sign-in panel over the shared HD_JsonData. signCount and lastSignDate
 * decide which cells look claimed, current or pending, and whether the sign button is visible.
 * Pressing sign opens a rewarded ad, and Sign runs only when that ad closes with a reward. Sign
 * rechecks eligibility, records today, advances the count, then adds huaFei or opens Panel_HD,
 * saves through HD_DataManager and redraws. The other buttons open the exchange panel, hide this
 * one, or call LyGames for the privacy policy and user agreement.
 */
using Jalviro.Const;
using Jalviro.Manager;
using UnityEngine;
using UnityEngine.UI;
using Jalviro;
using welvabex;
using PathologicalGames;

namespace Jalviro
{
    public class PanelSign : BasePanel
    {
        HD_JsonData hD_JsonData;

        Button btnSign;
        Button btnDuiHuan;
        Button btnClose;
        Button btnYinSi;
        Button btnXieYi;

        Text txtHuaFei;

        Transform Grids;

        public PanelSign()
        {
            ABpath("Panel/Panel_Sign");
        }
        protected override void _OnInit()
        {
            hD_JsonData = HD_DataManager.Instance.data;

            txtHuaFei = m_myTran.Find("imgBg/img/txtHuaFei").GetComponent<Text>();

            btnDuiHuan = m_myTran.Find("imgBg/btnDuiHuan").GetComponent<Button>();
            Grids = m_myTran.Find("imgBg/Grids");

          
            btnSign = m_myTran.Find("imgBg/btnSign").GetComponent<Button>();

            btnClose = m_myTran.Find("imgBg/btnClose").GetComponent<Button>();
            btnYinSi = m_myTran.Find("imgBg/btnYinSi").GetComponent<Button>();
            btnXieYi = m_myTran.Find("imgBg/btnXieYi").GetComponent<Button>();

            __UpdateUI();
        }

        protected override void _AddEvent()
        {
            btnClose.onClick.AddListener(__BtnCloseClick);
            btnDuiHuan.onClick.AddListener(__BtnDuiHuanClick);
            btnSign.onClick.AddListener(__BtnSignClick);

            btnYinSi.onClick.AddListener(delegate () { LyGames.openPrivacyPolicy(); });
            btnXieYi.onClick.AddListener(delegate () { LyGames.openUserAgreement(); });
        }
        void __BtnDuiHuanClick()
        {
            ToolsManager.Instance.PlayAudio(1);
            UIManager.Instance.ShowPanel<PanelDuiHuan>();
        }
        void __BtnCloseClick()
        {
            ToolsManager.Instance.PlayAudio(1);
            UIManager.Instance.HidePanel<PanelSign>();
        }

        /// <summary>
        /// Eligibility is the inverse of HD_DataManager.JudgeTime on the last sign date; both the
        /// button's visibility and Sign rely on this one check.
        /// </summary>
        bool __CanSign()
        {
            return !HD_DataManager.Instance.JudgeTime(hD_JsonData.lastSignDate);
        }

        void __UpdateUI()
        {
            // Each cell uses children 0, 1, 2 and 6 as state markers. With signCount 2, cells 0
            // and 1 show children 2 and 6, cell 2 shows child 1, and cells 3 to 5 show child 0. A
            // count of 6 or more marks every cell claimed.
            for (int i = 0; i < 6; i++)
            {
                if (hD_JsonData.signCount > i)
                {
                    Grids.GetChild(i).GetChild(0).gameObject.SetActive(false);
                    Grids.GetChild(i).GetChild(1).gameObject.SetActive(false);
                    Grids.GetChild(i).GetChild(2).gameObject.SetActive(true);
                    Grids.GetChild(i).GetChild(6).gameObject.SetActive(true);
                }
                else if (hD_JsonData.signCount == i)
                {
                    Grids.GetChild(i).GetChild(0).gameObject.SetActive(false);
                    Grids.GetChild(i).GetChild(1).gameObject.SetActive(true);
                    Grids.GetChild(i).GetChild(2).gameObject.SetActive(false);
                    Grids.GetChild(i).GetChild(6).gameObject.SetActive(false);
                }
                else
                {
                    Grids.GetChild(i).GetChild(0).gameObject.SetActive(true);
                    Grids.GetChild(i).GetChild(1).gameObject.SetActive(false);
                    Grids.GetChild(i).GetChild(2).gameObject.SetActive(false);
                    Grids.GetChild(i).GetChild(6).gameObject.SetActive(false);
                }
            }

            btnSign.gameObject.SetActive(__CanSign());
            // Fixed to one decimal, so a balance of 20 shows as "20.0元".
            txtHuaFei.text = hD_JsonData.huaFei.ToString("f1") + "元";
        }

        void __BtnSignClick()
        {

            
            ToolsManager.Instance.PlayAudio();
            // A failed load only shows a toast and returns; the reward is granted solely from
            // onClose when isReward is true.
            OpenAdResultCallback onVideoFinished = delegate (bool isSucces, int ecpm) {
                if (!isSucces)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                    return;
                }
                
            };

            OnAdClosedCallback onClose = delegate (bool isReward){
                if (isReward)
                {
                    Sign();
                }

            };

            LyAds.openAd(Const.Const.Instance.AdList[2], onVideoFinished, onClose);

        }

        void Sign()
        {
            // Rechecked after the ad, so a reward that arrives when signing is no longer allowed
            // changes nothing.
            if (__CanSign())
            {


                HD_DataManager.Instance.UpdateTask(22);

                hD_JsonData.lastSignDate = HD_DataManager.Instance.GetToday();
                hD_JsonData.signCount += 1;
                // At 49.7 or more nothing is added and Panel_HD opens instead, though the date and
                // count above have already advanced.
                if (hD_JsonData.huaFei >= 49.7)
                {


                    UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(2, 0);
                }
                else
                {
                    var obj = PoolManager.Pools["UIPool"].Spawn("HuaFei_Fly");

                    // Rewards follow the new count: 1, 3 or 4 adds 5, and 2, 5 or 6 adds 10. The
                    // flight starts at grid cell signCount - 1, so count 5 flies from cell 4.
                    if (hD_JsonData.signCount == 1 || hD_JsonData.signCount == 3 || hD_JsonData.signCount == 4)
                    {
                        hD_JsonData.huaFei += 5;
                        obj.GetComponent<HD_FlyCtrl>().Fly(Grids.GetChild(hD_JsonData.signCount - 1).transform.position, txtHuaFei.transform.position);
                    }
                    else if (hD_JsonData.signCount == 2 || hD_JsonData.signCount == 5 || hD_JsonData.signCount == 6)
                    {
                        hD_JsonData.huaFei += 10f;
                        obj.GetComponent<HD_FlyCtrl>().Fly(Grids.GetChild(hD_JsonData.signCount - 1).transform.position, txtHuaFei.transform.position);
                    }
                    else
                    {
                        // Random.Range with int bounds excludes 3, so a count of 7 or more adds
                        // 0.1 or 0.2 and flies from grid child 6.
                        float randomNumber = 0.1f * UnityEngine.Random.Range(1, 3);
                        hD_JsonData.huaFei += randomNumber;
                        obj.GetComponent<HD_FlyCtrl>().Fly(Grids.GetChild(6).transform.position, txtHuaFei.transform.position);
                    }
                }

                // Persists the new date, count and balance, then __UpdateUI redraws the cells and
                // the button from the updated data.
                HD_DataManager.Instance.SaveByJson();








                __UpdateUI();
            }
        }

        protected override void _RemoveAtAll()
        {
           
        }
        protected override void _OnDestroy()
        {
            base._OnDestroy();
        }
    }
}
