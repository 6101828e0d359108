/*
 * A lazily created singleton that offers three change channels: one for money with a string
 * payload and two for parameters with int payloads. Registering wraps the caller's Action in a
 * private delegate type, stores that wrapper in a dictionary keyed by the Action and adds it to
 * the event. Unregistering looks the wrapper up and removes it, and Invoke calls whatever is
 * subscribed. Init must run first, because until then the dictionaries are null and register or
 * unregister only log. The class also instantiates prefabs from Resources and holds a MainMono
 * reference set by SetComponent.
 */
using Jalviro;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace proCommon
{
    public class AllDataManager
    {
        //
        //-------------------------------------方法-----------------------------------
        //
        //公共创建预制体函数
        public GameObject CreateObj(string str, Transform tran)
        {
            return __CreateObj(str, tran);
        } 

        static Dictionary<string, BasePanel> m_dicPanelList = new Dictionary<string, BasePanel>();

        public MainMono Com;
        public void SetComponent(MainMono com)
        {
            Com = com;
        }
        //
        //-------------------------------------监听-----------------------------------
        //
        //金钱监听
        //如果使用的接口不是static 的
        private Dictionary<Action<string>, MyMoneyChange> m_dicMoneyChange;
        /// <summary>
        /// The events use this private delegate type, which is not Action&lt;string&gt;. The
        /// dictionary keeps the exact wrapper made at registration, so unregistering removes that
        /// same delegate.
        /// </summary>
        private delegate void MyMoneyChange(string str);
        private event MyMoneyChange m_MyMoneyChangeEvent;
        public void RegisterMoneyChange(Action<string> callback)
        {
            __RegisterMoneyChange(callback);
        }
        public void UnregisterMoneyChange(Action<string> callback)
        {
            __UnregisterMoneyChange(callback);
        }
        public void InvokeMoneyChange(string str)
        {
            // An event with no subscribers is null, so the check avoids a NullReferenceException.
            if (m_MyMoneyChangeEvent != null)
                m_MyMoneyChangeEvent(str);
        }




        /// <summary>
        /// This channel follows the same wrap, store and subscribe pattern as the money channel,
        /// with an int payload.
        /// </summary>
        private Dictionary<Action<int>, MyParameter1Change> m_dicParameter1Change;
        private delegate void MyParameter1Change(int str);
        private event MyParameter1Change m_MyParameter1ChangeEvent;
        public void RegisterParameter1Change(Action<int> callback)
        {
            __RegisterParameter1Change(callback);
        }
        public void UnregisterParameter1Change(Action<int> callback)
        {
            __UnregisterParameter1Change(callback);
        }
        public void InvokeParameter1Change(int str)
        {
            if (m_MyParameter1ChangeEvent != null)
                m_MyParameter1ChangeEvent(str);
        }




        /// <summary>
        /// This is a second int channel, built the same way as the first.
        /// </summary>
        private Dictionary<Action<int>, MyParameter2Change> m_dicParameter2Change;
        private delegate void MyParameter2Change(int str);
        private event MyParameter2Change m_MyParameter2ChangeEvent;
        public void RegisterParameter2Change(Action<int> callback)
        {
            __RegisterParameter2Change(callback);
        }
        public void UnregisterParameter2Change(Action<int> callback)
        {
            __UnregisterParameter2Change(callback);
        }
        public void InvokeParameter2Change(int str)
        {
            if (m_MyParameter2ChangeEvent != null)
                m_MyParameter2ChangeEvent(str);
        }


        //
        //-------------------------------------变量-----------------------------------
        //
        public int Parameter1Exp = 0;
        public int Parameter2Exp = 0;
        public int MoneyExp = 0;
        //
        //-------------------------------------方法-----------------------------------
        //
        public void Init()
        {
            // Registration is only possible after these dictionaries exist.
            m_dicMoneyChange = new Dictionary<Action<string>, MyMoneyChange>();
            m_dicParameter1Change = new Dictionary<Action<int>, MyParameter1Change>();
            m_dicParameter2Change = new Dictionary<Action<int>, MyParameter2Change>();
        }
        public void RemoveAtAll()
        { 
        } 
        //
        //------------------------------------------------------------------
        //
        //生成物体
        private GameObject __CreateObj(string str, Transform panel)
        {
            // Loads by Resources path and parents the clone under the given transform. The result
            // is null when the loaded object is not a GameObject.
            return UnityEngine.Object.Instantiate(Resources.Load(str), Vector3.zero, default(Quaternion), panel) as GameObject;
        }
        private void __RegisterMoneyChange(Action<string> callback)
        {
            // A callback that is already registered is not added again, so each Action fires at
            // most once per invoke.
            if (m_dicMoneyChange != null && !m_dicMoneyChange.ContainsKey(callback))
            {
           
                MyMoneyChange tempC = new MyMoneyChange(callback);
                m_dicMoneyChange.Add(callback, tempC);
                m_MyMoneyChangeEvent += tempC;
            }
            else Debug.Log("UIManager __RegisterMoneyChange m_dicMoneyChange is null or has Key");
        }
        private void __UnregisterMoneyChange(Action<string> callback)
        {
            // An Action that was never registered, or whose registration failed, is only logged.
            if (m_dicMoneyChange != null && m_dicMoneyChange.ContainsKey(callback))
            {
                MyMoneyChange tempC = m_dicMoneyChange[callback];
                m_MyMoneyChangeEvent -= tempC;
                m_dicMoneyChange.Remove(callback);
            }
            else Debug.Log("UIManager __UnregisterMoneyChange m_dicMoneyChange is null or has Key");
        }


        private void __RegisterParameter1Change(Action<int> callback)
        {
            // This is the same duplicate guard, applied to the first int channel.
            if (m_dicParameter1Change != null && !m_dicParameter1Change.ContainsKey(callback))
            {

                MyParameter1Change tempC = new MyParameter1Change(callback);
                m_dicParameter1Change.Add(callback, tempC);
                m_MyParameter1ChangeEvent += tempC;
            }
            else Debug.Log("UIManager __RegisterKeyChange m_dicKeyChange is null or has Key");
        }
        private void __UnregisterParameter1Change(Action<int> callback)
        {
            if (m_dicParameter1Change != null && m_dicParameter1Change.ContainsKey(callback))
            {
                MyParameter1Change tempC = m_dicParameter1Change[callback];
                m_MyParameter1ChangeEvent -= tempC;
                m_dicParameter1Change.Remove(callback);
            }
            else Debug.Log("UIManager __UnregisterKeyChange m_dicKeyChange is null or has Key");
        }


        private void __RegisterParameter2Change(Action<int> callback)
        {
            // This is the same duplicate guard, applied to the second int channel.
            if (m_dicParameter2Change != null && !m_dicParameter2Change.ContainsKey(callback))
            {

                MyParameter2Change tempC = new MyParameter2Change(callback);
                m_dicParameter2Change.Add(callback, tempC);
                m_MyParameter2ChangeEvent += tempC;
            }
            else Debug.Log("UIManager __RegisterCrownChange m_dicCrownChange is null or has Key");
        }
        private void __UnregisterParameter2Change(Action<int> callback)
        {
            if (m_dicParameter2Change != null && m_dicParameter2Change.ContainsKey(callback))
            {
                MyParameter2Change tempC = m_dicParameter2Change[callback];
                m_MyParameter2ChangeEvent -= tempC;
                m_dicParameter2Change.Remove(callback);
            }
            else Debug.Log("UIManager __UnregisterCrownChange m_dicCrownChange is null or has Key");
        }
 
        void __ShowPanelHandle<T>() where T : BasePanel, new()
        {
            string str = typeof(T).ToString();
            if (str == "proEscapeMasters.PanelRaffle" || str == "proEscapeMasters.PanelTreasureChest")
            {
               
            }

        }

        //
        //------------------单例---------------------
        //
        static AllDataManager instance = null;
        private AllDataManager() { }
        public static AllDataManager Instance
        {
            get
            {
                // The instance is created on first access and reused afterward; the private
                // constructor leaves this as the only way to get one.
                if (instance == null)
                {
                    instance = new AllDataManager();
                }
                return instance;
            }
        }
    }
}
