/*
 * Shows an exchange panel over the shared HD_JsonData instance from HD_DataManager. It fills a
 * phone input field from that data and shows the huaFei balance. The bind button copies non-empty
 * input back into the data. The close button hides the panel through UIManager. All three exchange
 * buttons share one handler that plays a sound and spawns a pooled tip with text id 9. The view
 * fields are looked up in _OnInit, and _AddEvent uses them.
 */
using Jalviro.Const;
using Jalviro.Manager;
using UnityEngine;
using UnityEngine.UI;
using Jalviro;
using PathologicalGames;

namespace Jalviro
{
    public class PanelDuiHuan : BasePanel
    {
        Button btnClose;
        Button btnBang;
        Button btnDui_1;
        Button btnDui_2;
        Button btnDui_3;

        Text txtHuaFei;

        InputField inputField;


        HD_JsonData hD_JsonData;

        public PanelDuiHuan()
        {
            ABpath("Panel/Panel_DuiHuan");
        }
        protected override void _OnInit()
        {
            hD_JsonData = HD_DataManager.Instance.data;

            btnClose = m_myTran.Find("imgBg/btnClose").GetComponent<Button>();
            btnBang= m_myTran.Find("imgBg/btnBang").GetComponent<Button>();
            txtHuaFei = m_myTran.Find("imgBg/img/txtHuaFei").GetComponent<Text>();

            btnDui_1 = m_myTran.Find("imgBg/imgDi/item1/btnDui").GetComponent<Button>();
            btnDui_2 = m_myTran.Find("imgBg/imgDi/item2/btnDui").GetComponent<Button>();
            btnDui_3 = m_myTran.Find("imgBg/imgDi/item3/btnDui").GetComponent<Button>();

            inputField = m_myTran.Find("imgBg/InputField").GetComponent<InputField>();

            // An empty stored phone leaves the field blank; otherwise the saved number is shown
            // for editing.
            if (hD_JsonData.phone =="")
            {
                inputField.text = "";
            }
            else
            {
                inputField.text = hD_JsonData.phone;
            }

            // Uses the float's default string form rather than the fixed one decimal used on the
            // sign panel.
            txtHuaFei.text = hD_JsonData.huaFei + "元";
        }

        protected override void _AddEvent()
        {
            btnClose.onClick.AddListener(__BtnCloseClick);
            btnBang.onClick.AddListener(__BtnBangClick);

            btnDui_1.onClick.AddListener(__BtnDuiHuanClick);
            btnDui_2.onClick.AddListener(__BtnDuiHuanClick);
            btnDui_3.onClick.AddListener(__BtnDuiHuanClick);

        }
        void __BtnCloseClick()
        {
            ToolsManager.Instance.PlayAudio(1);
            UIManager.Instance.HidePanel<PanelDuiHuan>();
        }
        void __BtnBangClick()
        {
            ToolsManager.Instance.PlayAudio(1);

            // Empty input is ignored, so a blank field never overwrites a stored phone; only the
            // in-memory data object is changed here.
            if (inputField.text!="")
            {
                hD_JsonData.phone = inputField.text;


            }
        }
        void __BtnDuiHuanClick()
        {
            ToolsManager.Instance.PlayAudio(1);
            PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<Jalviro.UITipCol>().TxtId(9);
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
