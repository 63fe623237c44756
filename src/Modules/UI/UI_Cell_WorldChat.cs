/*
 * Shows one chat message as a row in a scrolling list. SetData passes the message to the base list
 * item and then to Init. Init picks the channel tag and background and builds a markup string from
 * VIP padding, sender name and text. ChatCommonDef then cuts the emoticons and stickers out of
 * that string and returns their positions. Init colours the name and body, places a VIP icon and
 * borrows emoticon and sticker cells from the owning UI_WorldChat_Ctrl. Those cells go back
 * through HideSymbol and HideSticker before each refill and in HideUI, which recycle them only
 * while m_Ctrl is still set.
 */
using ClientData;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_Cell_WorldChat : DFSItemCtrl
    {
        [SerializeField] UISprite           m_SprieChannelBG;
        [SerializeField] UILabel            m_LabelChannel;
        [SerializeField] UILabel            m_LabelContent;
        [SerializeField] GameObject         applyJoinDanceGroupBtn;   //申请加入舞团按钮（有此按钮则是舞团喇叭消息)

        private List<UI_Cell_ChatSymbol> m_ListSymbol = new List<UI_Cell_ChatSymbol>(); // 当前表情
        private List<UI_Cell_ChatSticker> m_ListSticker = new List<UI_Cell_ChatSticker>();// 当前贴纸

        /// <summary>
        /// Bounds of the whole row relative to its own transform. They are recomputed at the end of
        /// Init, after every child is placed, and exposed through ObjBounds.
        /// </summary>
        private Bounds m_bounds;
        private ChatInfo m_ChatInfo;
        private UI_WorldChat_Ctrl m_Ctrl;

        private UI_VIPIcon m_vipIcon;

        private float hight = 0;

        private static string StrColon = " ：";
        /// <summary>
        /// Leading full-width padding that leaves room for the VIP icon laid over the start of the
        /// content label.
        /// </summary>
        private static string StrVipSpace = "　　　";
        //为了在文字前加上众人可加入舞团的标识，采取多补一个空格的方式
        private static string StrJoinGroupSpace = "　  　　";
        /// <summary>
        /// Local offsets of the VIP icon under the content label. VipPos2 sits further right for
        /// horn messages that also carry the leading join padding.
        /// </summary>
        private static Vector3 VipPos1 = new Vector3(30, -13, 0);
        private static Vector3 VipPos2 = new Vector3(97, -13, 0);

        public Bounds ObjBounds
        {
            get { return m_bounds; }
        }

        public ChatInfo ChatInfoData
        {
            get { return m_ChatInfo; }
        }

        void Awake()
        {
            // Clicking the message body opens the sender's player board. The apply button is wired
            // only when the prefab provides one.
            UIEventListener.Get(m_LabelContent.cachedGameObject).onClick = OnClickOpenPlayerBoard;
            if (null != applyJoinDanceGroupBtn)
            {
                UIEventListener.Get(applyJoinDanceGroupBtn).onClick = OnClickApplyJoinDanceGroup;
            }
        }

        /// <summary>
        /// A null message is ignored, leaving whatever content the row showed before.
        /// </summary>
        public void SetData(ChatInfo data, UI_WorldChat_Ctrl chatCtrl,int index)
        {
            if (null == data) return;
            base.SetData(data, index);
            Init(data, chatCtrl);

        }

        /// <summary>
        /// Can run again on a reused row, so cells borrowed by the previous message are returned
        /// before anything is rebuilt.
        /// </summary>
        public void Init(ChatInfo info, UI_WorldChat_Ctrl ctrl)
        {
            cachedGameObject.SetActive(true);
            m_Ctrl = ctrl;
            m_ChatInfo = info;

            // 先隐藏 表情
            HideSymbol();
            HideSticker();

            eChatChannel eChannel = m_ChatInfo.Channel;
            // A message with no sender role ID on any channel other than System, Admin, DanceGroup
            // or Idol is treated as System. This also drops the name prefix and makes the body red
            // further down.
            if (m_ChatInfo.SenderRoleID == 0 && eChannel != eChatChannel.System
                && eChannel != eChatChannel.Admin
                && eChannel != eChatChannel.DanceGroup
                && eChannel != eChatChannel.Idol)
            {
                eChannel = eChatChannel.System;
            }

            m_SprieChannelBG.spriteName = ChatCommonDef.GetChannelBGSpriteName(eChannel, m_ChatInfo.SenderRoleID);
            // Offline messages get a fixed localized label instead of the channel name.
            if (info.isOffline)
            {
                m_LabelChannel.text = Localization.Get("留言");
            }
            else
            {
                m_LabelChannel.text = ChatCommonDef.GetChannelName(eChannel, (HornType)m_ChatInfo.HornType, m_ChatInfo.SenderRoleID);
            }

            // 组织发言的内容
            StringBuilder strContent = new StringBuilder();
            Sex_Type eSexType = m_ChatInfo.SenderRoleSex;
            // Non-system channels get a prefix of optional VIP padding, the sender name and a
            // colon. For the local player's own messages, VIP status comes from the local role's
            // VIP level rather than the message's IsVIP flag.
            if (eChannel != eChatChannel.System && eChannel != eChatChannel.Admin)
            {
                if (info.IsSenderSelf)
                {
                    if (JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel > 0)
                    {
                        strContent.Append(StrVipSpace);
                    }
                }
                else
                {
                    if (info.IsVIP)
                    {
                        strContent.Append(StrVipSpace);
                    }
                }

                // 私聊的处理
                if (eChannel == eChatChannel.Private && m_ChatInfo.IsSenderSelf)
                {
                    // For a private message sent by the local player, the name and the sex used
                    // for its colour come from the local role, with NGUI symbols stripped from the
                    // name.
                    eSexType = JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
                    strContent.Append(NGUIText.StripSymbols(JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName));
                }
                else
                {
                    strContent.Append(m_ChatInfo.SenderRoleName);
                }
                strContent.Append(StrColon);
            }

            Vector3 vipPos = VipPos1;
            // Group horn and master messages get extra padding inserted before everything else.
            // The VIP icon therefore moves right to VipPos2 and the apply button is shown; every
            // other message hides the button.
            if (info.HornType == (int)HornType.GroupHorn || info.HornType == (int)HornType.Master)
            {
                vipPos = VipPos2;
                strContent.Insert(0, StrJoinGroupSpace);
                applyJoinDanceGroupBtn.SetActive(true);
            }
            else
            {
                applyJoinDanceGroupBtn.SetActive(false);
            }

            // Marks where the prefix ends and the body begins. Colour tags are later inserted at
            // this index in the symbol-free string, which relies on CalculateSymbolSize leaving
            // the prefix characters where they were.
            int insertPos = strContent.Length;

            // Voice messages add no text, so only the prefix is laid out.
            if (!info.IsVoice)
            {
                strContent.Append(m_ChatInfo.OriginContent);
            }

            List<SymbolInfo> lstSymbol = new List<SymbolInfo>();// 表情列表
            List<StickerInfo> lstSticker = new List<StickerInfo>();// 贴纸列表
            StringBuilder strContentWithoutSymbol = new StringBuilder();
            // Splits the combined text into plain label text plus emoticon and sticker lists, with
            // positions measured against m_LabelContent's font and width.
            ChatCommonDef.CalculateSymbolSize(m_LabelContent, strContent.ToString(), ref lstSymbol, ref lstSticker, ref strContentWithoutSymbol);

            // 计算出来的内容使用域外字体高度,这边需要加上国服字体高度的偏移量(一共10个)
            bool removedFirstLine = ChatCommonDef.RemoveFirstLine(ref strContentWithoutSymbol);
            // When RemoveFirstLine drops a line, each emoticon and sticker is shifted by one line
            // height so it stays over the text that moved. NGUIText.finalLineHeight comes from the
            // layout just done.
            if (removedFirstLine)
            {
                for (int i = 0, icount = lstSymbol.Count; i < icount; i++)
                {
                    lstSymbol[i].pos.y += NGUIText.finalLineHeight;
                }
            }
            if (removedFirstLine)
            {
                for (int i = 0, icount = lstSticker.Count; i < icount; i++)
                {
                    lstSticker[i].pos.y += NGUIText.finalLineHeight;
                }
            }

            // 系统频道不要名字，而且显示成不同颜色
            if (eChannel != eChatChannel.System && eChannel != eChatChannel.Admin)
            {
                //原始消息者分享服饰内容下划线+白字显示
                if (m_ChatInfo.shareClothes.Count > 0)
                {
                    // Shared-clothes body is underlined white; the name colour opens at index 0
                    // and the trailing tags close underline and both colours. Inserting at
                    // insertPos before inserting at 0 matters: the reverse order would move the
                    // body start and put the tag inside the name.
                    strContentWithoutSymbol.Insert(insertPos, "[u][ffffff]");
                    strContentWithoutSymbol.Insert(0, ChatCommonDef.NameColor_World[(byte)eSexType]);
                    strContentWithoutSymbol.Append("[/u][-][-]");
                }
                else
                {
                    // Only the name is coloured by sex. The end tag at insertPos closes that
                    // colour, so the body keeps the label's default colour.
                    strContentWithoutSymbol.Insert(insertPos, ChatCommonDef.BBColorEndStr);
                    strContentWithoutSymbol.Insert(0, ChatCommonDef.NameColor_World[(byte)eSexType]);
                }
            }
            else
            {
                // System and Admin bodies are red from insertPos to the end. Appending first
                // leaves insertPos unaffected. Here insertPos is 0, or the join padding length for
                // horn messages.
                strContentWithoutSymbol.Append(ChatCommonDef.BBColorEndStr);
                strContentWithoutSymbol.Insert(insertPos, ChatCommonDef.BBColorRed);
            }

            // The VIP icon is created once per row and afterwards only has its level changed. A
            // non-VIP message sets level 0 on an icon left over from an earlier message.
            if (info.IsSenderSelf)
            {
                if (JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel > 0)
                {
                    if (m_vipIcon == null)
                    {
                        m_vipIcon = UI_VIPIcon.AddNewVipIcon((int)JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel,
                                                                                                                m_LabelContent.cachedTransform,
                                                                                                                vipPos, 0.8f);
                    }
                    else
                    {
                        m_vipIcon.SetVipLevel((int)JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel);
                    }
                    // VIP rows give the label's click collider a fixed 150 by 30 box centred at
                    // (75, -10).
                    m_LabelContent.GetComponent<BoxCollider>().size = new Vector3(150, 30, 0);
                    m_LabelContent.GetComponent<BoxCollider>().center = new Vector3(75, -10, 0);
                }
                else if (m_vipIcon != null)
                {
                    m_vipIcon.SetVipLevel(0);
                }
            }
            else
            {
                if (info.IsVIP)
                {
                    if (m_vipIcon == null)
                    {
                        m_vipIcon = UI_VIPIcon.AddNewVipIcon((int)info.VIPLevel, m_LabelContent.cachedTransform, vipPos, 0.8f);
                    }
                    else
                    {
                        m_vipIcon.SetVipLevel((int)info.VIPLevel);
                    }
                    m_LabelContent.GetComponent<BoxCollider>().size = new Vector3(150, 30, 0);
                    m_LabelContent.GetComponent<BoxCollider>().center = new Vector3(75, -10, 0);
                }
                else if (m_vipIcon != null)
                {
                    m_vipIcon.SetVipLevel(0);
                }
            }

            // 设置文本
            m_LabelContent.text = strContentWithoutSymbol.ToString();

            // 表情显示
            UI_Cell_ChatSymbol symbol = null;
            // Emoticon cells come from the controller's pool. Each is parented to the content
            // label at 0.9 scale and recorded in m_ListSymbol so HideSymbol can return it. Without
            // a controller none are shown.
            for (int i = 0, icount = lstSymbol.Count; i < icount; i++)
            {
                if (m_Ctrl == null)
                {
                    break;
                }
                symbol = m_Ctrl.GetSymbolCell();
                symbol.cachedTransform.localScale = new Vector3(0.9f, 0.9f, 1);
                symbol.cachedTransform.parent = m_LabelContent.cachedTransform;
                symbol.Show(lstSymbol[i]);
                m_ListSymbol.Add(symbol);
            }

            // 贴纸显示
            UI_Cell_ChatSticker sticker = null;
            // Stickers follow the same borrow, parent, scale and record steps as emoticons,
            // tracked in m_ListSticker.
            for (int i = 0, icount = lstSticker.Count; i < icount; i++)
            {
                if (m_Ctrl == null)
                {
                    break;
                }
                sticker = m_Ctrl.GetStickerCell();
                sticker.cachedTransform.localScale = new Vector3(0.9f, 0.9f, 1);
                sticker.cachedTransform.parent = m_LabelContent.cachedTransform;
                sticker.Show(lstSticker[i], true);
                m_ListSticker.Add(sticker);
            }

            // Computed last so the bounds include the VIP icon, emoticons and stickers placed
            // above.
            m_bounds = NGUIMath.CalculateRelativeWidgetBounds(cachedGameObject.transform, true);
        }

        /// <summary>
        /// Cells are returned before m_Ctrl is cleared, because the Hide methods recycle only while
        /// a controller is set.
        /// </summary>
        public void HideUI()
        {
            HideSymbol();
            HideSticker();

            m_Ctrl = null;
            m_ChatInfo = null;

            if (null != m_vipIcon)
            {
                GameObject.DestroyImmediate(m_vipIcon.gameObject);
            }

            m_LabelContent.text = "";

            cachedGameObject.SetActive(false);
        }

        private void HideSymbol()
        {
            // Every cell is hidden, but it returns to the controller's pool only when a controller
            // is set. The list is cleared in either case.
            for (int i = 0, icount = m_ListSymbol.Count; i < icount; i++)
            {
                m_ListSymbol[i].Hide();
                if (m_Ctrl != null)
                {
                    m_Ctrl.RecycleSymbolCell(m_ListSymbol[i]);
                }
            }
            m_ListSymbol.Clear();
        }

        private void HideSticker()
        {
            for (int i = 0, icount = m_ListSticker.Count; i < icount; i++)
            {
                m_ListSticker[i].Hide();
                if (m_Ctrl != null)
                {
                    m_Ctrl.RecycleStickerCell(m_ListSticker[i]);
                }
            }
            m_ListSticker.Clear();
        }

        void OnClickOpenPlayerBoard(GameObject go)
        {
            // Opens the board only for player messages: not System or Admin, and not sender ID 0.
            // For the local player's own messages the local role ID is sent.
            if (m_Ctrl != null && m_ChatInfo.Channel != eChatChannel.System && m_ChatInfo.Channel != eChatChannel.Admin
                && m_ChatInfo.SenderRoleID != 0)
            {
                m_Ctrl.OpenPlayerBoard(m_ChatInfo.IsSenderSelf ? JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID : m_ChatInfo.SenderRoleID, m_ChatInfo.OriginContent);
            }
        }

        //舞团大喇叭消息（public dance）：点击允许玩家一键申请加入公会
        //师徒消息（Master）：点击发送师徒申请
        void OnClickApplyJoinDanceGroup(GameObject go)
        {
            HornType hornType = (HornType)m_ChatInfo.HornType;
            switch (hornType)
            {
                case HornType.GroupHorn:
                    {
                        // Being already in a dance group, or having the dance group feature still
                        // locked, shows a tip and stops before any request is sent.
                        if(JallaRa.Network.Utility.CSingleton<ClientData.ClientDanceRegiment>.Singleton.IsJoinDanceGroup)
                        {
                            UIMessageMgr.ShowMessageTipsById("Chat_JoinedInDanceGroup");
                            return;
                        }

                        bool enable = FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.DanceGroup);
                        if(!enable)
                        {
                            UIMessageMgr.ShowMessageTipsById("NoEnoughLevelCantJoinDG");
                            return;
                        }


                        if (m_ChatInfo != null)
                        {
                            GameMsg_C2S_DanceGroup_Apply applyMsg = new GameMsg_C2S_DanceGroup_Apply();
                            applyMsg.m_nDanceGroupID = m_ChatInfo.danceGroupId;

                            // A wait overlay covers the request until the reply arrives. A nonzero
                            // reply code is shown as a tip looked up by that code.
                            UIMessageMgr.ShowMsgWait(true, "");
                            Common.AppInterface.ClientHandle.SendMsgDanceGroupApply(applyMsg, (res) =>
                            {
                                UIMessageMgr.ShowMsgWait(false, "");
                                if (res.m_nMsgCode != 0)
                                {
                                    UIMessageMgr.ShowMessageTipsById(res.m_nMsgCode.ToString());
                                }
                            });
                        }
                    }
                    break;
                case HornType.Master:
                    {
                        // Master messages send an apply request straight to the message's
                        // masterId, with no local checks.
                        JallaRa.Network.Utility.CSingleton<ClientMaster>.Singleton.SendMasterApply(m_ChatInfo.masterId);
                    }
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// The list sizes this row by the content label's height.
        /// </summary>
        public override float GetContentHeight()
        {
            return m_LabelContent.height;
        }
    }
}
