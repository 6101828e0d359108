/*
 * Lottery panel: its constructor hands ABpath the asset path, _OnInit looks up imgBg/btnClose
 * under m_myTran, and _AddEvent wires that button so a press plays audio clip 1 and hides this
 * panel through UIManager.
 */
using Jalviro.Manager;
using UnityEngine.UI;

namespace Jalviro
{
    /// <summary>
    /// The lottery panel, opened from the HUD and from a red packet.
    /// </summary>
    public class Panel_ChouJiang : BasePanel
    {
        private Button btnClose;

        public Panel_ChouJiang()
        {
            ABpath("Panel/Panel_ChouJiang");
        }

        protected override void _OnInit()
        {
            btnClose = m_myTran.Find("imgBg/btnClose").GetComponent<Button>();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnClose.onClick.AddListener(__BtnClose);
        }

        private void __BtnClose()
        {
            ToolsManager.Instance.PlayAudio(1, false);
            UIManager.Instance.HidePanel<Panel_ChouJiang>();
        }
    }
}
