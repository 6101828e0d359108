/*
 * Lists 23 tasks, with labels from m_taskInfo and progress and state from the shared HD_JsonData
 * arrays taskSld and taskType. Progress is measured against the HD_DataManager.taskArray targets.
 * A claim button opens a rewarded ad. When the ad closes with a reward, __TaskEnd stores the ad's
 * ecpm on HD_WithDraw, opens Panel_HD, sets the task's state to 2 and saves. Rows are redrawn on
 * init, after each claim, and every 60th frame through an update callback that _OnInit registers
 * with MainManager and _RemoveAtAll removes.
 */
using Jalviro.Const;
using Jalviro.Manager;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using welvabex;
namespace Jalviro
{
    public class PanelTask : BasePanel
    {
        HD_JsonData hD_JsonData;

        Button btnClose;
        Transform Content;

        List<Button> btns;

        List<GameObject> items;
        /// <summary>
        /// Order must match the 23 Content rows and the data arrays, since one index pairs a label,
        /// a row, its progress and its state.
        /// </summary>
        List<string> m_taskInfo = new List<string>() { "在线5分钟", "在线10分钟", "在线15分钟", "在线20分钟", "在线25分钟", "在线30分钟", "进行10次合成", "进行30次合成", "进行50次合成", "进行80次合成", "进行100次合成", "进行150次合成", "进行200次合成", "开启1次红包", "开启3次红包", "开启5次红包", "开启10次红包", "开启15次红包", "开启20次红包", "登陆游戏", "提现成功一次", "进行一次抽奖", "进行一次签到" };
        public PanelTask()
        {
            ABpath("Panel/Panel_Task");

        }
        protected override void _OnInit()
        {
            btns = new List<Button>();

            items = new List<GameObject>();
            hD_JsonData = HD_DataManager.Instance.data;

            btnClose = m_myTran.Find("imgBg/btnClose").GetComponent<Button>();

            Content = m_myTran.Find("imgBg/Scroll View/Viewport/Content");

            

            // The button variable is declared inside the loop body, so each listener captures its
            // own row's button.
            for (int i = 0; i < 23; i++)
            {
                Button btn = Content.GetChild(i).GetChild(6).GetComponent<Button>();
                btn.onClick.AddListener(delegate() 
                {
                    __BtnLings(btn);
                });
                btns.Add(btn);
            }
            for (int i = 0; i < 23; i++)
            {
              
                Content.GetChild(i).GetChild(1).GetComponent<Text>().text = m_taskInfo[i];
                // Rows are collected before __UpdateTaskInfo reorders siblings; after that,
                // Content.GetChild(i) no longer matches task i, so later code goes through this
                // list.
                items.Add(Content.GetChild(i).gameObject);
            }

            MainManager.Instance.RegisterUpdate(__UpdateInfo);

            __UpdateTaskInfo();
        }

        protected override void _AddEvent()
        {
            btnClose.onClick.AddListener(__BtnCloseClick);

            for (int i = 0; i < 23; i++)
            {
                // Child 5, the button shown while a task is in state 0, is wired to close the
                // panel.
                items[i].transform.GetChild(5).GetComponent<Button>().onClick.AddListener(__BtnCloseClick);
            }

        }

        void __BtnLings(Button btn)
        {
            ToolsManager.Instance.PlayAudio();
            // Shared by both ad callbacks: onClose passes whatever it holds, the ecpm stored by
            // onVideoFinished if that ran first, otherwise 0.
            int p_ecpm = 0;
            for (int i = 0; i < btns.Count; i++)
            {
                if (btns[i] == btn)
                {
                    Debug.Log("task_完成+"+i);

                    // The for variable is shared across iterations, so a copy is taken for the
                    // closures to keep this task's index.
                    int index = i;

                    OpenAdResultCallback onVideoFinished = delegate (bool isSucces, int ecpm) {
                        if (!isSucces)
                        {
                            LyGames.showToast("暂无视频广告，请稍后再试");
                            return;
                        }
                        p_ecpm = ecpm;
                        
                    };

                    OnAdClosedCallback onClose = delegate (bool isReward){
                        if (isReward)
                        {
                            __TaskEnd(index,p_ecpm);
                        }
                    };
                    LyAds.openAd(Const.Const.Instance.AdList[2], onVideoFinished, onClose);
                    
                }
            }
        }
        void __TaskEnd(int id,int pp_ecpm)//任务结束
        {

            HD_WithDraw.Instance.ecpm = pp_ecpm; //更改此广告的ecpm值

            UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(2, 0);
            // Only the entry equal to id is marked, saved and redrawn; Panel_HD is opened above
            // whatever id is.
            for (int i = 0; i < this.btns.Count; i++)
            {
                if (i == id)
                {
                    hD_JsonData.taskType[i] = 2; //已领取状态

                    HD_DataManager.Instance.SaveByJson();
                    HD_DataManager.Instance.UpdateTaskType();

                    __UpdateTaskInfo();
                }
            }
        }
        void __UpdateTaskInfo()
        {
            for (int i = 0; i < 23; i++)
            {
                // Progress ratio, for example 12 done of a target of 30 gives fill 0.4 and the
                // text "12/30".
                float value = hD_JsonData.taskSld[i] * 1f / HD_DataManager.Instance.taskArray[i];

                items[i].transform.GetChild(3).GetComponent<Image>().fillAmount = value;
                items[i].transform.GetChild(4).GetComponent<Text>().text = hD_JsonData.taskSld[i] + "/" + HD_DataManager.Instance.taskArray[i];

                // State 1 shows the claim button (child 6), state 2 shows child 7 and state 0
                // shows child 5. Rows move in index order, so if tasks 3 and 7 are both claimable,
                // 7 ends on top; claimed rows sink to the bottom the same way.
                if (hD_JsonData.taskType[i] == 1)
                {
                    items[i].transform.SetAsFirstSibling();
                    items[i].transform.GetChild(5).gameObject.SetActive(false);
                    items[i].transform.GetChild(6).gameObject.SetActive(true);
                    items[i].transform.GetChild(7).gameObject.SetActive(false);
                }
                else if(hD_JsonData.taskType[i] == 2)
                {
                    items[i].transform.SetAsLastSibling();
                    items[i].transform.GetChild(5).gameObject.SetActive(false);
                    items[i].transform.GetChild(6).gameObject.SetActive(false);
                    items[i].transform.GetChild(7).gameObject.SetActive(true);
                }
                else if (hD_JsonData.taskType[i] == 0)
                {
                    items[i].transform.GetChild(5).gameObject.SetActive(true);
                    items[i].transform.GetChild(6).gameObject.SetActive(false);
                    items[i].transform.GetChild(7).gameObject.SetActive(false);
                }
            }
        }
        void __UpdateInfo()
        {
            if (Time.frameCount % 60 == 0)
            {
                __UpdateTaskInfo();
            }
        }
        void __BtnCloseClick()
        {
            ToolsManager.Instance.PlayAudio(1);
            UIManager.Instance.HidePanel<PanelTask>();
        }

        protected override void _RemoveAtAll()
        {
            MainManager.Instance.UnregisterUpdate(__UpdateInfo);

        }
        protected override void _OnDestroy()
        {
             base._OnDestroy();
        }
    }
}
