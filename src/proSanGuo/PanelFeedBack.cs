/*
 * Runs the feedback panel. The constructor sets the panel's resource path, _OnInit finds two
 * buttons and two input fields under "window", and _AddEvent wires the buttons. Submit plays a
 * sound, shows a toast and closes the panel. Closing clears both fields and hides the panel
 * through UIManager.
 */
using proCommon; 

using UnityEngine.UI;
using welvabex;
using Jalviro;
using Jalviro.Manager;

namespace proSanGuo
{
    public class PanelFeedBack : BasePanel
    {  
        private Button m_btnSubmit;
        private Button m_btnCloseBtn;
        private InputField m_inputTitle;
        private InputField m_inputDescription;

        public PanelFeedBack()
        {
            ABpath("Panel/PanelFeedBack");
        }
        protected override void _OnInit()
        { 
            // These paths must match the prefab's hierarchy. A missing child makes Find return
            // null, and GetComponent then throws.
            m_btnSubmit = m_myTran.Find("window/btnSubmit").GetComponent<Button>();
            m_btnCloseBtn = m_myTran.Find("window/btnClose").GetComponent<Button>();
            m_inputTitle = m_myTran.Find("window/title").GetComponent<InputField>();
            m_inputDescription = m_myTran.Find("window/description").GetComponent<InputField>();
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnSubmit.onClick.AddListener(__Submit);
            m_btnCloseBtn.onClick.AddListener(__OnExit);
        }
        private void __Submit()
        {
            ToolsManager.Instance.PlayAudio(0);
            LyGames.showToast("提交成功");
            // Closing through __OnExit plays the same click sound again and clears the entered
            // text.
            __OnExit();
        }
        private void __OnExit()
        { 
            ToolsManager.Instance.PlayAudio(0);
            // Clearing the fields here means the panel opens empty the next time it is shown.
            m_inputTitle.text = string.Empty;
            m_inputDescription.text = string.Empty;
            UIManager.Instance.HidePanel<PanelFeedBack>();
        }
    }
}
