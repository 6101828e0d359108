/*
 * Base for UI panels: a panel keeps a prefab path and a level, asks UIManager.Instance to build
 * its GameObject, and then runs the hooks that subclasses override. Set the path through ABpath,
 * and set Com through SetCom, before calling Create, because creation reads m_path. Destruction
 * runs _OnDestroy first, then destroys the GameObject and clears the reference.
 */
using UnityEngine;

namespace Jalviro
{
    public class BasePanel : IBasePanel
    {
        public GameObject m_myGo;
        public Transform m_myTran;
        protected MainMono Com;
        protected string m_path;
        protected panelLevel m_level;

        public void ABpath(string str)
        {
            m_path = str;
        }

        public void SetLevel(panelLevel _level)
        {
            m_level = _level;
        }
        public void Create(panelLevel _level)
        {
            // Passes the level given here, not the one stored by SetLevel.
            __CreateMyself(m_path, _level);
        }

        public void RemoveAtAll()
        {
            _RemoveAtAll();
        }

        public void DestroyMyself()
        {
            _DestroyMyself();
        }

        public void SetCom(MainMono com)
        {
            Com = com;
        }


        public void OnShow()
        {
            _OnShow();
        }

        protected virtual void __CreateMyself(string str, panelLevel level)
        {
            // If the object already exists it is reused, yet _OnInit, _OnShow and _AddEvent still
            // run again, so a repeat Create registers events twice.
            if (m_myGo == null)
            {
                m_myGo = UIManager.Instance.CreatePanel(str, level);
                m_myTran = m_myGo.transform;
            }
            _OnInit();
            _OnShow();
            _AddEvent();

        }
        protected virtual void _OnInit()
        {

        }

        protected virtual void _OnShow()
        {

        }
        protected virtual void _RemoveAtAll()
        {

        }
        protected virtual void _AddEvent()
        {

        }

        protected virtual void _OnDestroy()
        {

        }

        protected virtual void _DestroyMyself()
        {
            _OnDestroy();
            GameObject.Destroy(m_myGo);
            // Clearing the reference lets a later Create build a fresh object.
            m_myGo = null;
        }


    }
}
