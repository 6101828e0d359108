/*
 * Lazily created singleton that tracks open panels in a static dictionary keyed by each panel's
 * type name. ShowPanel either reactivates a cached panel or constructs, creates and registers a
 * new one. HidePanel destroys the panel and forgets it. CreatePanel loads a prefab from Resources
 * and places it under a level-named child of the canvas. SetComponent must run before any panel is
 * created, since creation reads Com.m_tranCanvas. Several public methods forward to empty private
 * bodies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Jalviro
{
    public class UIManager
    {
        /// <summary>
        /// Keys come from typeof(T).ToString(), the namespace-qualified type name, so at most one
        /// panel per type exists at a time.
        /// </summary>
        private static Dictionary<string, BasePanel> m_dicPanelList = new Dictionary<string, BasePanel>();
        public MainMono Com;

        private static UIManager instance;

        //初始化
        public void Init()
        {
        }
        public void RemoveAtAll()
        {
 
        }
        public void SetComponent(MainMono com)
        {
            Com = com;
        }
        /// <summary>
        /// 显示面
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="level"></param>
        public T ShowPanel<T>(panelLevel level = panelLevel.Normal) where T : BasePanel, new()
        {
            __ShowPanelHandle<T>();
            return __ShowPanel<T>(level);
        }
        /// <summary>
        /// 隐藏面板
        /// </summary>
        public void HidePanel<T>() where T : BasePanel, new()
        {
            __HidePanel<T>();
        }

        /// <summary>
        /// 取得面板
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetPanel<T>() where T : BasePanel, new()
        {
            return __GetPanel<T>();
        }

        /// <summary>
        /// Called by BasePanel during creation. Returns null when the prefab cannot be loaded.
        /// </summary>
        public GameObject CreatePanel(string str, panelLevel level = panelLevel.Normal)
        {
            return __CreatePanel(str, level);
        }

        public void SetRedEnvelopeCur(float Money, bool isTriple = false)
        {
            __SetRedEnvelopeCur(Money, isTriple);
        }
        public void GetMoney(float money, bool isTriple = false)
        {
            __GetMoney(money, isTriple);
        }
        public void RefreshLevel()
        {
            __RefreshLevel();
        }
        public void CheckTaskSchedule()
        {
            __CheckTaskSchedule();
        }

        public void AnimatorCol()
        {
            __AnimatorCol();
        }
        /// <summary>
        /// 创建预设
        /// </summary>
        /// <param name="str"></param>
        /// <param name="level"></param>
        private GameObject __CreatePanel(string str, panelLevel level = panelLevel.Normal)
        {
            // The path is relative to a Resources folder. A missing asset yields null and falls
            // through to the log message.
            UnityEngine.Object temp = Resources.Load(str);

            GameObject go = null;
            if (temp != null)
            {
                // Instantiated under the canvas first, then moved to the child for its level. A
                // level with no matching case stays directly under the canvas.
                go = UnityEngine.Object.Instantiate(temp, Com.m_tranCanvas) as GameObject;

                switch (level)
                {
                    case panelLevel.Normal:
                        // Find returns null when the child is missing, and SetParent(null) then
                        // moves the panel to the scene root.
                        go.transform.SetParent(Com.m_tranCanvas.Find("Normal"));
                        break;
                    case panelLevel.Window:
                        go.transform.SetParent(Com.m_tranCanvas.Find("Window"));
                        break;
                    case panelLevel.Tips:
                        go.transform.SetParent(Com.m_tranCanvas.Find("Tips"));
                        break;
                }

            }
            else
                Debug.Log("UIManager __Createpanel :" + str + " is not find");
            return go;
        }
        /// <summary>
        /// 显示面
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="level"></param>
        private T __ShowPanel<T>(panelLevel level = panelLevel.Normal) where T : BasePanel, new()
        {
            Type type = typeof(T);
            if (m_dicPanelList.ContainsKey(type.ToString()))
            {
                BasePanel bp1 = m_dicPanelList[type.ToString()];
                // Only an inactive panel is reactivated and gets OnShow. A panel that is already
                // visible is returned unchanged.
                if (bp1 != null && bp1.m_myGo != null && !bp1.m_myGo.activeSelf)
                {
                    bp1.m_myGo.SetActive(true);
                    bp1.OnShow();
                }
                return bp1 as T;
            }
            // T's constructor is the only place m_path can be set before Create reads it.
            T item = new T();
            item.SetCom(Com);
            item.Create(level);

            // Registered only after Create returns, so a Create that throws leaves no entry.
            m_dicPanelList.Add(type.ToString(), item);
            return item;
        }
        private void __SwitchPage(panelLevel level)
        {
        }
        /// <summary>
        /// 隐藏面板
        /// </summary>
        private void __HidePanel<T>() where T : BasePanel, new()
        {
            string str = typeof(T).ToString();
            if (m_dicPanelList.ContainsKey(str))
            {
                // Order matters: DestroyMyself runs _OnDestroy and destroys the GameObject, then
                // the RemoveAtAll hook runs, and only after that is the entry dropped and unused
                // assets unloaded.
                m_dicPanelList[str].DestroyMyself();
                m_dicPanelList[str].RemoveAtAll();
                m_dicPanelList[str] = null;
                m_dicPanelList.Remove(str);
                // 卸载未使用的资源
                Resources.UnloadUnusedAssets();
            }
        }

        /// <summary>
        /// 取得面板
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T __GetPanel<T>(T t = null) where T : BasePanel, new()
        {
            // Returns null when no panel of this type is currently registered, for example after
            // HidePanel.
            Type type = typeof(T);
            if (m_dicPanelList.ContainsKey(type.ToString()))
                return m_dicPanelList[type.ToString()] as T;

            return null;
        }

        /// <summary>
        /// 显示面板的前置处理
        /// </summary>
        /// <typeparam name="T"></typeparam>
        private void __ShowPanelHandle<T>() where T : BasePanel, new()
        {   
            var ty = typeof(T).ToString();
            if(ty == "proEscapeMasters.PanelRaffle") { }
            else if(ty == "proEscapeMasters.PanelTreasureChest") { }
        }

        private void __SetRedEnvelopeCur(float money, bool isTriple)
        {
        }
        private void __GetMoney(float money, bool isTriple)
        {
        }
        private void __RefreshLevel()
        {
        }
        private void __CheckTaskSchedule()
        {
        }
        private void __AnimatorCol()
        {
        }
        /// <summary>
        /// Private, so the only instance comes from Instance.
        /// </summary>
        private UIManager()
        {
           
        }
        public static UIManager Instance
        {
            get
            {
                // Created on first access and kept for the rest of the run.
                if (instance == null)
                {
                    instance = new UIManager();
                }
                return instance;
            }
        }
    }
}
