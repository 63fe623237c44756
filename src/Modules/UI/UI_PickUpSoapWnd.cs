/*
 * Popup shown when the player picks up a soap another dance group member threw. It fills the icon,
 * a colored tip and the sender's message from the server response. It stores the sender's role ID
 * and name so the OK button can send that sender a friend request. Any items in the response open
 * a separate reward window.
 */
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_PickUpSoapWnd : UI_PopupWnd
    {
        [SerializeField] private UISprite soapIconSp;
        [SerializeField] private UILabel tipsLbl;
        [SerializeField] private UILabel contentLbl;

        /// <summary>
        /// NGUI color tags indexed by the soap config's f_Files value minus one. A value of 2 picks
        /// the second tag, and values above the array length give no color tag.
        /// </summary>
        private static string[] soapFontColor = new[]{ "[00aeff]", "[ff00f0]", "[ffad00]" };

        private uint senderRoleID;

        private string senderName;

        /// <summary>
        /// Opens the popup over the dance regiment window and passes the response as ExData, which
        /// OnShowWnd casts back.
        /// </summary>
        public static void CreateUI(GameMsg_S2C_DanceGroup_PickUpSoapRes res)
        {
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_pickup_soap,UIFlag.none,false,res);
        }
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_pickup_soap;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if(wndData.ExData != null){
                GameMsg_S2C_DanceGroup_PickUpSoapRes msg = (GameMsg_S2C_DanceGroup_PickUpSoapRes)wndData.ExData;
                var soap = msg.m_soap;
                var itemConfg = Config_t_dance_company_soap.Singleton.GetConfig(soap.m_nSoapLv);
                if(itemConfg != null)
                {
                    //宝物图标
                    soapIconSp.spriteName = string.Format("new/soap_{0}", itemConfg.f_Files.ToString());
                    string fontColor = (itemConfg.f_Files <= soapFontColor.Length) ? soapFontColor[itemConfg.f_Files - 1] : "";
                    // The sender's name gets a color chosen by m_nSex. StripSymbols removes NGUI
                    // markup from the name, so a name cannot inject its own color tags.
                    string nameStr = ChatCommonDef.NameColor_Chat[soap.m_nSex] + NGUIText.StripSymbols(soap.m_strName) + ChatCommonDef.BBColorEndStr;
                    tipsLbl.text = string.Format(Localization.Get("[585858]大惊喜！您捡到了 {0} 丢的{1}{2}[-]！[-]"), 
                        nameStr, fontColor, itemConfg.f_SoapName);
                    //宝物内容
                    if(string.IsNullOrEmpty(soap.m_strContent)) {
                        contentLbl.text = Localization.Get("我们的缘分，皂滑弄人！");
                    }else{
                        contentLbl.text = soap.m_strContent;
                    }
                    //记录发送人信息
                    senderRoleID = soap.m_nRoleID;
                    senderName = soap.m_strName;
                }else{
                    Debug.LogError("PickUp Soap Not Find Lvl: "+soap.m_nSoapLv);
                }


                //先弹出扔皂皂滑得到的奖励,后弹出扔皂的奖励
                if(msg.m_listItems != null && msg.m_listItems.Count > 0)
                {
                    UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.none, msg.m_listItems);
                }
            }
         
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        /// <summary>
        /// Sends a friend request to the recorded sender using Sex_Type.Both.
        /// </summary>
        protected override void OnClickBtnOk(GameObject go)
        {
             CSingleton<ClientFriend>.Singleton.FriendApply(senderRoleID, Sex_Type.Both, senderName);
        }
    }
}
