/*
 * Shows the moneyQuan coupon balance with its yuan equivalent and lets the player pick one of
 * three withdrawal options. Only the first option starts a withdrawal. That chain runs a WeChat
 * login through LyAccount, then a server login with the returned openId through WeChatSingleton,
 * then a bonus request with the server's user id. Only a success code from the last call deducts
 * 30000 coupons, saves and redraws. Express-ad helpers size an ad area in thousandths of the
 * screen, and teardown closes that ad and reloads it.
 */
using Jalviro.Const;
using Jalviro.Manager;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using welvabex;
using WeChatNetwork;
using PathologicalGames;

namespace Jalviro
{
    public class Panel_Withdraw : BasePanel
    {
        HD_JsonData hD_JsonData;
        Button btnClose;
        Button btnTX;

        List<Button> btns;
        Text txtMoney;
        Text txtMoneyQuan;

        Transform grids;

        /// <summary>
        /// Yuan value shown beside the balance, cut to two decimals by __UpdateUI.
        /// </summary>
        double money;

        /// <summary>
        /// Ad area in thousandths of the screen, filled by __Calculation and passed to the LyAds
        /// express-ad calls.
        /// </summary>
        int percentWidth;
        int percentHeight;
        int percentLeft;
        int percentTop;
        string m_strMyOpenId;
        int m_intMyUserId;

        /// <summary>
        /// Selected option from __BtnsClick; 0 is the only value on which __BtnTX starts a
        /// withdrawal.
        /// </summary>
        int index;

        public Panel_Withdraw()
        {
            ABpath("Panel/Panel_Withdraw");
        }
        protected override void _OnInit()
        {
            

            hD_JsonData = HD_DataManager.Instance.data;

            btns = new List<Button>();

            btnClose = m_myTran.Find("imgBg/btnClose").GetComponent<Button>();
            txtMoney = m_myTran.Find("imgBg/txtMoney").GetComponent<Text>();

            txtMoneyQuan = m_myTran.Find("imgBg/txtMoneyQuan").GetComponent<Text>();

            btnTX = m_myTran.Find("imgBg/btnTX").GetComponent<Button>();

            grids = m_myTran.Find("imgBg/grids");
            for (int i = 0; i < 3; i++)
            {
                Button btn = grids.GetChild(i).GetComponent<Button>();

                btn.onClick.AddListener(delegate () { __BtnsClick(btn); });

                btns.Add(btn);
            }
            __UpdateUI();

            // Selects the first option on open, which also plays the click sound.
            __BtnsClick(btns[0]);
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnClose.onClick.AddListener(__BtnClose);
            btnTX.onClick.AddListener(__BtnTX);
        }

        /// <summary>
        /// Child 0 of each option button is its selection marker; the clicked one is shown and the
        /// rest hidden. A button not in the list leaves index at 0 with every marker hidden.
        /// </summary>
        void __BtnsClick(Button btn)
        {
            ToolsManager.Instance.PlayAudio(1);
            index = 0;
            for (int i = 0; i < 3; i++)
            {
                if (btns[i] == btn)
                {
                    index = i;
                    btns[i].transform.GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    btns[i].transform.GetChild(0).gameObject.SetActive(false);
                }
            }
        }
        void __BtnTX()
        {
            ToolsManager.Instance.PlayAudio(1);
            if (index == 0)
            {
                // The 30000 minimum matches the amount deducted after a successful payout.
                if (hD_JsonData.moneyQuan >= 30000)
                {
                    __LoginWeChat();
                }
                else
                {
                    PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<Jalviro.UITipCol>().TxtId(9);
                }

            }
            else
            {
                PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<Jalviro.UITipCol>().TxtId(9);
            }

        }

        void __UpdateUI()
        {
            // Converts at 100000 coupons per yuan, cut rather than rounded to two decimals. For
            // 123456 coupons: 1.23456 times 100 is 123.456, truncated to 123, shown as 1.23.
            money = Math.Truncate((hD_JsonData.moneyQuan / 100000f) * 100f) / 100f;
            txtMoney.text = "（ ≈ " + money + "元）";

            txtMoneyQuan.text = hD_JsonData.moneyQuan + "红包券";
        }
        void __BtnClose()
        {
            ToolsManager.Instance.PlayAudio(1);
            __BackHome();
        }

        void __BackHome()
        {
            UIManager.Instance.HidePanel<Panel_Withdraw>();
        }



        void __LoginWeChat()
        {
            if (LyAccount.isSupportLogin("wx"))
            {

                OnLoginSuccessListener onLoginSuccessListener = delegate (LoginInfo data)
                {
                    m_strMyOpenId = data.openId;
                    // The openId is kept in a field and sent on to the server login.
                    __UsedOpenId2Server(m_strMyOpenId);
                };

                OnLoginFailListener onLoginFailListener = delegate (string data)
                {
                    LyGames.showToast("登录微信失败");
                    Debug.Log("登录微信失败:" + data);

                };

                LyAccount.login("wx", onLoginSuccessListener, onLoginFailListener);


            }
            else
            {
                LyGames.showToast("本机不支持登录微信");

            }
        }
        void __UsedOpenId2Server(string openId)
        {

            WeChatSingleton.Instance.WeChatLogin(openId, delegate (WeChatStruct info) {

                if (info != null)
                {
                    Debug.Log("服务器登录返回：" + info.code + "  id: " + info.data.user_id + "  Msg:" + info.msg);

                    // Checked before the response code, so a total_amount of 190 or more stops
                    // with a toast even when code is 0.
                    if (info.data.total_amount >= 190)
                    {
                        LyGames.showToast("提现超过总额");
                        return;
                    }

                    //  登录成功，可以做红包提现的请求
                    if (info.code == 0)
                    {
                        
                        // The server's user id, not the openId, identifies the player for the
                        // payout request.
                        m_intMyUserId = info.data.user_id;
                        __ServerTakeBonus(m_intMyUserId);
                    }
                    else
                    {
                        LyGames.showToast("错误码" + info.code);

                    }

                }
                else
                {
                    LyGames.showToast("登录返回无数据");

                }


            });
        }
        void __ServerTakeBonus(int userId)
        {
            // Value sent to the server; the local deduction after success is 30000 coupons.
            int amount = 30;
            Debug.Log("开始提现");


                WeChatSingleton.Instance.WeChatTakeBonus(userId, amount, true, delegate (WeChatStruct info) {
                    Debug.Log("服务器登录返回："  + info.code + "  Msg:" + info.msg);
                    if (info.code == 0)
                    {
                        LyGames.showToast("提现成功");

                        // Deducted only on code 0, then saved and redrawn; any other code leaves
                        // the balance as it was and shows tip 11.
                        hD_JsonData.moneyQuan -= 30000;
                        HD_DataManager.Instance.SaveByJson();


                        __UpdateUI();
                    }
                    else
                    {
                        LyGames.showToast("提现失败");
                        PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<Jalviro.UITipCol>().TxtId(11);
                    }


                });


        }



        protected override void _RemoveAtAll()
        {
           // Teardown closes the "express" ad and at once reloads it with the current size fields.
           __CloseExpressAd();
        }





        void __Calculation()
        {
            RectTransform fatherPanel = m_myTran.Find("AdPage").GetComponent<RectTransform>();
            Vector2 fatherSize = new Vector2(Screen.width, Screen.height);
            // A height-to-width ratio below 1.77 selects this branch: width is cut to 90% and the
            // left edge moves 62 pixels in. At 1080x1800 (ratio 1.67) a 900-unit-wide panel gives
            // width 900/1080*0.9*1000 = 750 and top (900-16)/1800*1000 = 491.
            if ((float)Screen.height / Screen.width < 1.77f)
            {
                percentWidth = (int)((fatherPanel.sizeDelta.x * (Screen.width / 1080f)) / Screen.width * 0.9f * 1000);
                // The screen scale cancels out, so this equals sizeDelta.y / 2248 * 1000 on any
                // screen.
                percentHeight = (int)((fatherPanel.sizeDelta.y * (Screen.height / 2248f)) / Screen.height * 1000);
                percentLeft = (int)((((fatherSize.x - fatherPanel.sizeDelta.x * (Screen.width / 1080f)) / 2f + 62f) / Screen.width) * 1000);
                percentTop = (int)((fatherSize.y / 2f - 16f) / Screen.height * 1000);
            }
            else
            {
                // Taller screens use the full scaled width, a centred left edge and a top offset
                // of 106 pixels from the middle.
                percentWidth = (int)((fatherPanel.sizeDelta.x * (Screen.width / 1080f)) / Screen.width * 1000);
                percentHeight = (int)((fatherPanel.sizeDelta.y * (Screen.height / 2248f)) / Screen.height * 1000);
                percentLeft = (int)((((fatherSize.x - fatherPanel.sizeDelta.x * (Screen.width / 1080f)) / 2f)) / Screen.width * 1000);
                percentTop = (int)((fatherSize.y / 2f + 106f) / Screen.height * 1000);
            }
        }


        void __OpenExpressAd()
        {
            // Load results are only logged, and the close callback does nothing.
            OpenAdResultCallback onVideoFinished = delegate (bool isSucces, int ecpm) {
                if (!isSucces)
                {
                    Debug.Log("加载广告失败");
                    return;
                }
                Debug.Log("加载广告成功");


            };

            OnAdClosedCallback onClose = delegate (bool isReward){

            };

            LyAds.openExpressAd("express", percentWidth, percentHeight, percentLeft, percentTop, onVideoFinished, onClose);


        }
        void __LoadExpressAd()
        {
            LyAds.loadExpressAd("express", percentWidth, percentHeight);
        }
        void __CloseExpressAd()
        {
            LyAds.closeAd("express");
            Debug.Log("关闭广告后直接再加载广告");
            __LoadExpressAd();
        }
    }
}
