/*
 * Lets the player pick which casual-battle modes to queue for, then sends the match request. Slot
 * i in m_TexMode stands for mode number i+1 in ClientCasualBattle. On show and after every click,
 * each redrawn slot's height, background texture and toggle follow ContainsMode. The start button
 * is usable only while GetModes is non-empty. Start sends the selected modes, and the start-match
 * reply shows an error tip when it carries a failure code.
 */
using UnityEngine;
using ClientData;
using Common;
using Common.Messenger;
using Dance;
using JallaRa;
using JallaRa.Network.Utility;
using System.Text;

namespace Modules.UI
{
    /// <summary>
    /// 休闲竞技:选曲模式
    /// </summary>
    public class UI_CasualBattleModeWnd : UIWndBase
    {
        [SerializeField]
        private GameObject m_BtnBack;

        [SerializeField]
        private GameObject m_BtnStart;

        [SerializeField]
        private UISprite m_SpriteStart;

        [SerializeField]
        private BoxCollider m_BtnStartColl;

        [SerializeField]
        private UITexture[] m_TexMode;

        [SerializeField]
        private UIToggle[] m_Toggles;

        /// <summary>
        /// One loaded background per mode slot, indexed like m_TexMode; the array is fixed at four
        /// entries, so m_TexMode and m_Toggles may hold at most four slots.
        /// </summary>
        MainImageAssetItem[] m_ModeAsset = new MainImageAssetItem[4];
        /// <summary>
        /// Format pattern for the background asset name: the mode enum's name fills the
        /// placeholder, and RefreshModeAsset appends a selected or unselected suffix.
        /// </summary>
        string m_ModeBgName = "bg_{0}";

        #region 生命周期与调用顺序

        /// <summary>
        /// 提供UIID
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_casual_battle_mode;
        }

        /// <summary>
        /// 在打开局部UI面板资源加载完成后立即调用，调用一次，对组件进行初始化时使用
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnBack).onClick = OnClickBack;
            UIEventListener.Get(m_BtnStart).onClick = OnClickStart;
            // Every mode texture shares one click handler, and OnClickMode tells them apart by the
            // GameObject's name, which must be the slot's zero-based index.
            for (int i = 0, count = m_TexMode.Length; i < count; i++)
                UIEventListener.Get(m_TexMode[i].gameObject).onClick = OnClickMode;

            SafeArea.AddComponent(transform.Find("Panel15/Sprite_back"), ESafeArea.Left, null, true, ESafeAreaOffset.ThirdFourth);
        }

        /// <summary>
        /// 允许子类进行本地消息的注册
        /// </summary>
        public override void RegisterMessage() 
        { 
            base.RegisterMessage();
            Messenger<GameMsg_S2C_PVP_StartMatchRes>.AddListener(ClientData.ClientCasualBattle.str_CallStartMatchRes, CallStartMatchRes);
        }

        /// <summary>
        /// 允许子类进行本地消息的移除
        /// </summary>    
        public override void RemoveMessage() 
        { 
            base.RemoveMessage();
            Messenger<GameMsg_S2C_PVP_StartMatchRes>.RemoveListener(ClientData.ClientCasualBattle.str_CallStartMatchRes, CallStartMatchRes);
        }

        /// <summary>
        /// 在每次打开局部UI面板时，立即调用,在OnShowWnd前调用
        /// </summary>    
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Mode state is initialized before any ContainsMode query below, so the slots are
            // drawn from it.
            CSingleton<ClientCasualBattle>.Singleton.InitMode();
            for (int i = 0, count = m_TexMode.Length; i < count; i++)
            {
                bool contains = CSingleton<ClientCasualBattle>.Singleton.ContainsMode((byte)(i + 1));
                // Slots sit 262 units apart on x, and a selected mode is lifted to y = 33; for
                // example, slot 2 selected goes to (524, 33, 0) and unselected to (524, 0, 0).
                m_TexMode[i].transform.localPosition = contains ? new Vector3(262 * i, 33f, 0) : new Vector3(262 * i, 0f, 0);
                RefreshModeAsset(contains, i);
            }

            RefreshBtn();
        }

        private void RefreshModeAsset(bool contains, int index)
        {
            // The slot's previous texture asset is destroyed before a new one is created, so
            // repeated clicks do not pile up loaded assets.
            if (m_ModeAsset[index] != null)
            {
                m_ModeAsset[index].Destroy();
                m_ModeAsset[index] = null;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(m_ModeBgName,(eDanceGameMode)(index + 1));
            // Selected modes load the "_01" variant and unselected ones "_02", and the whole name
            // is lowercased; for example, mode value 1 selected gives "bg_" plus that enum value's
            // name plus "_01", all in lower case.
            string ab = contains ? sb.Append("_01").ToString().ToLowerInvariant() : sb.Append("_02").ToString().ToLowerInvariant();
            m_ModeAsset[index] = new MainImageAssetItem("CasualBattle/", ab, true, false);
            // The callback captures the index parameter, so each slot's asynchronous load writes
            // into its own texture even when several loads are in flight.
            m_ModeAsset[index].Load(delegate()
                {
                    m_TexMode[index].mainTexture = m_ModeAsset[index].TexObject;
                });
            // The toggle mirrors the same selected state used for the position and the art.
            m_Toggles[index].value = contains;
        }

        /// <summary>
        /// 在每次隐藏局部UI面板时，立即调用，只会在OnHideWnd后调用
        /// </summary>
        public override void OnHideWnd()
        {
            // Releases each slot's background on hide; OnShowWnd creates new ones on the next
            // open.
            for (int i = 0, count = m_TexMode.Length; i < count; i++)
            {
                m_ModeAsset[i].Destroy();
                m_ModeAsset[i] = null;
            }
            base.OnHideWnd();
        }

        void OnClickBack(GameObject go)
        {
            // Returns to the window that opened this one (PreUIID), passing this window's own ID
            // as the last argument.
            UIManager.ShowUISync(PreUIID, UIFlag.none, null, UIID);
        }

        void OnClickStart(GameObject go)
        {
            // Sends the current selection; the server's answer arrives through CallStartMatchRes.
            CSingleton<ClientCasualBattle>.Singleton.SendMsgPVPStartMatch(CSingleton<ClientCasualBattle>.Singleton.GetModes());
        }

        void OnClickMode(GameObject go)
        {
            // The clicked texture's name is parsed as its zero-based slot number, and byte.Parse
            // throws if the name is not a whole number from 0 to 255.
            byte index = byte.Parse(go.name);
            CSingleton<ClientCasualBattle>.Singleton.AddMode((byte)(index + 1));

            // The redraw below is driven by ContainsMode after AddMode, so the slot shows whatever
            // selection state AddMode leaves behind.
            bool contains = CSingleton<ClientCasualBattle>.Singleton.ContainsMode((byte)(index + 1));
            go.transform.localPosition = contains ? new Vector3(262 * index, 33f, 0) : new Vector3(262 * index, 0f, 0);
            RefreshModeAsset(contains, index);
            RefreshBtn();
        }

        void RefreshBtn()
        {
            // Start is usable only when at least one mode is selected; with none, the sprite turns
            // black and the collider stops clicks.
            bool enable = CSingleton<ClientCasualBattle>.Singleton.GetModes().Count > 0;
            m_SpriteStart.color = enable ? Color.white : Color.black;
            m_BtnStartColl.enabled = enable;
        }

        #region RecvMsg

        /// <summary>
        /// 回包
        /// </summary>
        void CallStartMatchRes(GameMsg_S2C_PVP_StartMatchRes msg)
        {
            // A code of 0 means success and needs nothing here; any other code is shown as a tip
            // looked up by its number.
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
            }
        }

        #endregion

        #endregion
    }
}
