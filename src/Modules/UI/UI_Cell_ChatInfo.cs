/*
 * Renders one chat message row in a pooled chat list and handles clicks on it. Init copies a
 * ChatInfo and its owning chat window into the cell, then fills in the sender block, the message
 * text, inline symbols, stickers and the bubble frame. It calls SetContentPos last to size and
 * anchor the background. Symbol, sticker and effect pieces come from the window's pools and are
 * tracked in lists, so HideUI must run before the cell is reused or dropped; it returns those
 * pieces and clears the stored message and window. The click handlers read m_ChatInfo, m_ChatWnd
 * and m_OwnRoleID as Init left them.
 */
#region using

using System.Collections.Generic;
using System.Globalization;
using System;
using System.Text;
using ClientData;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

#endregion

namespace Modules.UI
{
    public class UI_Cell_ChatInfo : MonoBehaviour
    {
        /// <summary>
        /// Chosen per prefab in the inspector. Self and Other decide which side the content label
        /// is placed on, and System skips the whole sender block (portrait, name, VIP, title) in
        /// Init.
        /// </summary>
        public enum eChatCellType : byte
        {
            Self = 1,
            Other,
            System,
        }

        [SerializeField] private UITexture m_TxPortrait;
        [SerializeField] private UITexture m_TxFrame;
        [SerializeField] private UILabel m_LabelName;
        [SerializeField] private UILabel m_LabelContent;
        [SerializeField] private UILabel m_LabelChannel;

        [SerializeField] private UISprite m_SpriteContentBG;

        /// <summary>
        /// Decoration frames indexed by a bubble config's f_BubbleType minus one. SetContentPos
        /// activates at most the one that matches and hides the rest.
        /// </summary>
        [SerializeField] private UISprite[] m_SpriteContentFrame;

        [SerializeField] private UISprite m_SpriteChannelBG;
        [SerializeField] private UISprite m_SpritePortraitBG;
        [SerializeField] private eChatCellType m_ChatCellType;
        [SerializeField] private GameObject m_BtnInfo;
        [SerializeField] private GameObject m_BtnContentInfo;
        [SerializeField] private GameObject m_BtnApplyJoinDanceGroup;
        [SerializeField] private UILabel m_LabelTime;
        [SerializeField] private GameObject m_NodeTitle;
        [SerializeField] private UILabel m_TitleName;
        [SerializeField] private UISprite m_TitleSprite;
        [SerializeField] private GameObject m_NodeVip;
        [SerializeField] private UISprite m_PlayerSex;
        /// <summary>
        /// Anchor points for bubble effects: one pooled effect instance is placed under each, and
        /// those named RightTop or LeftBottom are mirrored by a 180° Y rotation.
        /// </summary>
        [SerializeField] private UIWidget[] m_EffectPos;
        [SerializeField] private GameObject m_BtnShareCloth;

        /// <summary>
        /// Symbol cells borrowed from m_ChatWnd in Init and handed back in HideUI; the sticker and
        /// effect lists below follow the same borrow-and-return cycle.
        /// </summary>
        private List<UI_Cell_ChatSymbol> m_ListSymbol = new List<UI_Cell_ChatSymbol>();

        private List<UI_Cell_ChatSticker> m_ListSticker = new List<UI_Cell_ChatSticker>();

        private List<GameObject> m_ListEffect = new List<GameObject>();
        private Bounds m_bounds;
        private GameObject m_Obj;

        private Transform m_Tf;
        private ChatInfo m_ChatInfo;
        private UI_ChatWnd m_ChatWnd;
        /// <summary>
        /// Role whose portrait is loaded and whose player board opens on click. Init resets it to
        /// 0, and it stays 0 for System cells, so OnClickBtnInfo ignores clicks on them.
        /// </summary>
        private uint m_OwnRoleID;
        /// <summary>
        /// Copy of the message channel that Init may remap to System for sender 0. It drives the
        /// channel label and background sprites, while the other checks read m_ChatInfo.Channel
        /// directly.
        /// </summary>
        private eChatChannel channel;

        private UI_Chat_VoiceMsgBtnCtrl voiceMsgCtrl;
        private EffectAssetItem effect;

        public GameObject cachedGameObject
        {
            // Caches the GameObject on first access and returns the cached reference after that.
            get { return (m_Obj == null) ? m_Obj = gameObject : m_Obj; }
        }

        public Transform cachedTransform
        {
            get { return (m_Tf == null) ? m_Tf = transform : m_Tf; }
        }

        public eChatCellType ChatCellType
        {
            get { return m_ChatCellType; }
        }

        public Bounds ObjBounds
        {
            get { return m_bounds; }
        }

        /// <summary>
        /// Only meaningful after Init, since SetContentPos resizes the label to the printed text.
        /// </summary>
        public float LabelContentHeight
        {
            get { return m_LabelContent.height; }
        }

        private UI_VIPIcon vipIcon;

        private MainImageAssetItem frameAsset;
        private ModelAssetItem modelAssetItem;

        /// <summary>
        /// Replaced by info.shareClothes in Init. Count is read there without a null check, so Init
        /// needs a non-null list.
        /// </summary>
        private List<ClientItemData> m_shareClothes = new List<ClientItemData>();
        /// <summary>
        /// True when the message carries shared clothes. OnClickShareCloth acts only while it is
        /// true.
        /// </summary>
        private bool m_IsShareContent = true;

        /// <summary>
        /// Wires the click handlers once per instance. The optional buttons are missing in some
        /// prefabs, which is why each is null-checked.
        /// </summary>
        private void Awake()
        {
            if (m_BtnInfo != null)
            {
                UIEventListener.Get(m_BtnInfo).onClick = OnClickBtnInfo;
            }

            if (m_BtnContentInfo != null)
            {
                UIEventListener.Get(m_BtnContentInfo).onClick = OnClickBtnContentInfo;
            }

            if (null != m_BtnApplyJoinDanceGroup)
            {
                UIEventListener.Get(m_BtnApplyJoinDanceGroup).onClick = OnClickApplyJoinDanceGroup;
            }

            if (m_BtnShareCloth != null)
            {
                UIEventListener.Get(m_BtnShareCloth).onClick = OnClickShareCloth;
            }
        }

        /// <summary>
        /// Keeps x and z and sets y to CONTENT_ORIGIN_POS (-55), for player messages drawn without
        /// a bubble background.
        /// </summary>
        private void ResetNoBubblePos()
        {
            m_LabelContent.cachedTransform.localPosition = new Vector3(m_LabelContent.cachedTransform.localPosition.x,
                CONTENT_ORIGIN_POS, m_LabelContent.cachedTransform.localPosition.z);
        }

        /// <summary>
        /// Goes through the content background's children and sets the label y for each active one,
        /// so the last active child decides. Both offsets are -80, so any active child gives y =
        /// -80, and with no active child the position is left as it was.
        /// </summary>
        private void SetBubblePos()
        {
            Transform child = null;
            int childCount = m_SpriteContentBG.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                child = m_SpriteContentBG.transform.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    if (child.gameObject.name == "Frame1")
                    {
                        m_LabelContent.cachedTransform.localPosition = new Vector3(
                            m_LabelContent.cachedTransform.localPosition.x,
                            BUBBLE_FRAME1_OFFSET, m_LabelContent.cachedTransform.localPosition.z);
                    }
                    else
                    {
                        m_LabelContent.cachedTransform.localPosition = new Vector3(
                            m_LabelContent.cachedTransform.localPosition.x,
                            BUBBLE_FRAME2_OFFSET, m_LabelContent.cachedTransform.localPosition.z);
                    }
                }
            }
        }

        /// <summary>
        /// Layout constants in NGUI local units. MAX_POS is the first x used for Self labels,
        /// before Init replaces it with a width-based x.
        /// </summary>
        private const float MAX_POS = -355.0f;
        private const float MAX_CONTENT_SIZE = 272.0f;
        /// <summary>
        /// Wrap width given to the label before the text is measured. SetContentPos then shrinks it
        /// to the printed width.
        /// </summary>
        private const int CONTENT_WITH_SIZE = 370;
        private const int BUBBLE_OFFSET = 30;
        private const int BUBBLE_FRAME1_OFFSET = -80;
        private const int BUBBLE_FRAME2_OFFSET = -80;
        private const int BUBBLE_MINSIZE = 100;
        private const int JOINGROUP_OFFSET_SELFX = 30;
        private const int JOINGROUP_OFFSET_OTHERX = 35;
        private const int JOINGROUP_OFFSET_Y = -10;
        /// <summary>
        /// Leading blank run put in front of group and master horn text, so the join button placed
        /// at the label's left edge covers no words.
        /// </summary>
        private static string StrJoinGroupSpace = "　  　　";
        private const int CONTENT_ORIGIN_POS = -55;
        private const int CONTENT_SYSTEM_ORIGIN_POS = -17;
        /// <summary>
        /// Floor for the label width after shrinking, so very short messages still get a usable
        /// bubble.
        /// </summary>
        private const int MIN_CONTENT_SIZE = 40;

        /// <summary>
        /// Builds the whole row from info. Steps run in this order: reset the label position, set
        /// the channel or offline label, fill the sender block, build and measure the text, attach
        /// symbols and stickers, then run SetContentPos and the final x and y fixes. Nothing is
        /// released here, so a cell that was shown before must go through HideUI first.
        /// </summary>
        public void Init(ChatInfo info, UI_ChatWnd wnd, bool isAutoPlay = false)
        {
            m_ChatInfo = info;
            m_ChatWnd = wnd;

            m_shareClothes = info.shareClothes;
            // Kept for OnClickShareCloth, which passes it to the preview window together with the
            // shared clothes.
            m_modelID = info.modelID;

            channel = m_ChatInfo.Channel;
            m_LabelContent.width = CONTENT_WITH_SIZE;
            if (m_ChatCellType == eChatCellType.Self)
            {
                // Starting x for the wrap measurement only. For player messages the lines at the
                // end of Init replace it once the label width is known.
                m_LabelContent.cachedTransform.localPosition = new Vector3(MAX_POS, CONTENT_ORIGIN_POS);
            }
            else
            {
                m_LabelContent.cachedTransform.localPosition =
                    new Vector3(-441f, CONTENT_ORIGIN_POS);
            }

            // Sender 0 means a server or system message. It sits higher (y = -17), and its bubble
            // ID is cleared on the shared ChatInfo so SetContentPos takes the plain background
            // path.
            if (m_ChatInfo.SenderRoleID == 0)
            {
                m_LabelContent.cachedTransform.localPosition = new Vector3(-441f,
                    CONTENT_SYSTEM_ORIGIN_POS);
                m_ChatInfo.chatBubbleID = 0;
            }


            // Sender-0 messages on channels other than System, Admin, DanceGroup and Idol get the
            // system channel label and background.
            if (m_ChatInfo.SenderRoleID == 0 && channel != eChatChannel.System && channel != eChatChannel.Admin &&
                channel != eChatChannel.DanceGroup && channel != eChatChannel.Idol)
            {
                channel = eChatChannel.System;
            }

            // Offline messages show a fixed localized label in place of the channel name, plus the
            // send day formatted year-month-day without zero padding.
            if (info.isOffline)
            {
                m_LabelChannel.text = Localization.Get("留言");
                if (m_LabelTime != null)
                {
                    m_LabelTime.cachedGameObject.SetActive(true);
                    DateTime time = Common.CommonFunc.ConvertIntDateTime(info.offlineTime);
                    m_LabelTime.text = $"{time.Year}-{time.Month}-{time.Day}";
                }
            }
            else
            {
                if (m_LabelTime != null)
                {
                    m_LabelTime.cachedGameObject.SetActive(false);
                }

                m_LabelChannel.text = ChatCommonDef.GetChannelName(channel, (HornType)(m_ChatInfo.HornType),
                    m_ChatInfo.SenderRoleID);
            }

            // Reset so a reused cell does not keep the previous sender's role. System cells never
            // set it again.
            m_OwnRoleID = 0;
            m_SpriteContentBG.Update();

            if (m_ChatCellType != eChatCellType.System)
            {
                // Created once and reused on later Init calls; it is re-enabled every time because
                // sender-0 DanceGroup messages set its level to 0.
                if (vipIcon == null)
                {
                    vipIcon = UI_VIPIcon.AddNewVipIcon();
                }

                vipIcon.gameObject.SetActive(true);
                m_LabelName.cachedGameObject.SetActive(true);

                Sex_Type sex = Sex_Type.Boy;
                // For private messages sent by the local player, the name, sex, role and VIP come
                // from the local ClientPlayer rather than from the message.
                if (m_ChatInfo.Channel == eChatChannel.Private)
                {
                    if (m_ChatInfo.IsSenderSelf)
                    {
                        m_OwnRoleID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
                        sex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
                        // X offset is 0 for VIP 10 and above and 5 below that. For example, VIP 12
                        // gives (0, -30) and VIP 3 gives (5, -30), where -30 is -BUBBLE_OFFSET.
                        float offsetNoVip = (CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel >= 10) ? 0 : 5;
                        vipIcon.Init(CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel,
                            m_SpritePortraitBG.cachedTransform,
                            new Vector3(offsetNoVip, -BUBBLE_OFFSET), 0.7f, true);
                        m_LabelName.text = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName;
                    }
                    else
                    {
                        m_OwnRoleID = m_ChatInfo.SenderRoleID;
                        sex = m_ChatInfo.SenderRoleSex;
                        float offsetNoVip = (m_ChatInfo.VIPLevel >= 10) ? 0 : 5;
                        // When the sender hides their VIP, level 0 is passed to the icon.
                        vipIcon.Init(m_ChatInfo.bHideVIP ? 0 : m_ChatInfo.VIPLevel, m_SpritePortraitBG.cachedTransform,
                            new Vector3(offsetNoVip, -BUBBLE_OFFSET), 0.7f, true);
                        m_LabelName.text = m_ChatInfo.SenderRoleName;
                    }
                }
                else
                {
                    m_OwnRoleID = m_ChatInfo.SenderRoleID;
                    sex = m_ChatInfo.SenderRoleSex;
                    if (m_ChatInfo.IsSenderSelf)
                    {
                        float offsetNoVip =
                            (CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel >= 10) ? 0 : 5;
                        vipIcon.Init(CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel,
                            m_SpritePortraitBG.cachedTransform,
                            new Vector3(offsetNoVip, -BUBBLE_OFFSET), 0.7f, true);
                    }
                    else
                    {
                        float offsetNoVip = (m_ChatInfo.VIPLevel >= 10) ? 0 : 5;
                        vipIcon.Init(m_ChatInfo.bHideVIP ? 0 : m_ChatInfo.VIPLevel, m_SpritePortraitBG.cachedTransform,
                            new Vector3(offsetNoVip, -BUBBLE_OFFSET), 0.7f, true);
                    }

                    if (m_ChatInfo.Channel == eChatChannel.System)
                    {
                        m_LabelName.text = Localization.Get("Chat_System");
                    }
                    else if (m_ChatInfo.Channel != eChatChannel.Admin)
                    {
                        // A DanceGroup message with no sender hides the name and shows VIP level
                        // 0.
                        if (m_ChatInfo.Channel == eChatChannel.DanceGroup && m_ChatInfo.SenderRoleID == 0)
                        {
                            m_LabelName.cachedGameObject.SetActive(false);
                            vipIcon.SetVipLevel(0);
                        }
                        else
                        {
                            m_LabelName.text = m_ChatInfo.SenderRoleName;
                        }
                    }
                }


                ShowSex(sex);
                // Passes the new-player title ID from the first row of the common config;
                // ShowTitle shows a title only when the message's TitleId equals it.
                ShowTitle(Config_t_common.Singleton.Array[0].f_NewPlayerTitleID);
                ShowPlayerNameEffect(m_ChatInfo.NameColor);

                // Clears the previous portrait and frame textures and destroys the old frame asset
                // before new ones are requested.
                ClearTxIcon();
                if (m_TxFrame)
                {
                    uint frameID;
                    // Same rule as the name block: private messages from the local player use the
                    // local player's own head frame.
                    if (m_ChatInfo.Channel == eChatChannel.Private && m_ChatInfo.IsSenderSelf)
                    {
                        frameID = CSingleton<ClientPlayer>.Singleton.RoleInfo.HeadFrame;
                    }
                    else
                    {
                        frameID = m_ChatInfo.FrameID;
                    }

                    string frameName = ItemCommonDef.GetPlayerFrameName(frameID);
                    frameAsset = new MainImageAssetItem("ItemIcon/", frameName, true, false);
                    // The texture is set only when the asynchronous load completes; ClearTxIcon
                    // destroys this asset when the cell is hidden or reloaded.
                    frameAsset.Load(delegate { m_TxFrame.mainTexture = frameAsset.TexObject; });
                    GameHelper.LoadEffect_DynamicFrame(frameID, m_TxFrame, m_TxPortrait, Vector3.zero, 54);
                }

                // Portraits are looked up by the local player's server ID and m_OwnRoleID, and the
                // texture is set in the callback.
                PhotoLoadHelp.instance.LoadPhotoHeadItem(
                    CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,
                    m_OwnRoleID, sex, delegate(PhotoItem _data)
                    {
                        m_TxPortrait.mainTexture = _data.texture;
                    });
            }

            // Raw text to be measured. It stays empty for voice messages, whose display text comes
            // entirely from CalculateVoiceMgsSize.
            StringBuilder content = new StringBuilder();
            List<SymbolInfo> m_List = new List<SymbolInfo>();
            List<StickerInfo> m_MultiList = new List<StickerInfo>();
            StringBuilder m_StringBuilder = new StringBuilder();

            if (!m_ChatInfo.IsVoice)
            {
                // Group recruit and master horns get the spacing prefix that the join button sits
                // over.
                if (m_ChatInfo.HornType == (byte)HornType.GroupHorn || m_ChatInfo.HornType == (byte)HornType.Master)
                {
                    content.Append(StrJoinGroupSpace);
                }

                content.Append(m_ChatInfo.OriginContent);
            }

            string m_Content = content.ToString();
            if (m_ChatInfo.IsVoice)
            {
                // Both calculators measure against the label at its 370 wrap width. They write the
                // display text into m_StringBuilder, and the symbol version also fills the symbol
                // and sticker lists that are placed below.
                ChatCommonDef.CalculateVoiceMgsSize(m_LabelContent, m_ChatInfo.IsSenderSelf, m_Content,
                    ref m_StringBuilder);
            }
            else
            {
                ChatCommonDef.CalculateSymbolSize(m_LabelContent, m_Content, ref m_List,
                    ref m_MultiList,
                    ref m_StringBuilder);
            }

            if (m_shareClothes.Count > 0)
            {
                // The NGUI colour tag plus [u] makes shared-clothes messages look like an
                // underlined link; plain text gets a dark colour.
                m_LabelContent.text = $"[1449AD][u]{m_StringBuilder.ToString()}[/u][-]";
                m_IsShareContent = true;
            }
            else
            {
                m_LabelContent.text = $"[292828]{m_StringBuilder.ToString()}[-]";
                // This branch sets the flag to false.
                // OnClickShareCloth returns early when it is false.
                m_IsShareContent = false;
            }

            UI_Cell_ChatSymbol symbolCell = null;
            // Each symbol is taken from the window's pool, parented to the label at 0.9 scale and
            // recorded so HideUI can return it.
            for (int i = 0, len = m_List.Count; i < len; i++)
            {
                symbolCell = m_ChatWnd.GetSymbolCell();
                symbolCell.cachedTransform.localScale = new Vector3(0.9f, 0.9f, 1f);
                symbolCell.cachedTransform.parent = m_LabelContent.cachedTransform;
                symbolCell.Show(m_List[i]);
                m_ListSymbol.Add(symbolCell);
            }

            UI_Cell_ChatSticker stickerCell = null;
            // Background is switched on before the loop so that any full-size sticker can switch
            // it off again.
            m_SpriteContentBG.gameObject.SetActive(true);
            for (int i = 0, len = m_MultiList.Count; i < len; i++)
            {
                stickerCell = m_ChatWnd.GetStickerCell();
                stickerCell.cachedTransform.localScale = new Vector3(0.9f, 0.9f, 1f);
                stickerCell.cachedTransform.parent = m_LabelContent.cachedTransform;

                stickerCell.Show(m_MultiList[i]);
                m_ListSticker.Add(stickerCell);

                // The sticker config ID is the sprite name's part before the first underscore; for
                // example, "105_a" gives 105. uint.Parse throws if that part is not numeric.
                uint id = uint.Parse(stickerCell.GetSpriteName().Split('_')[0]);
                uint sicktype = Config_t_sticker_details.Singleton.GetConfig(id).f_Type;
                // Config types 2 and 3 drop the bubble background and write isShowBubble = false
                // back to the shared ChatInfo, so the layout below treats the row as bubble-less.
                // On Other cells the sticker also moves to x = 0.
                if (sicktype == 2 || sicktype == 3)
                {
                    m_SpriteContentBG.gameObject.SetActive(false);
                    info.isShowBubble = false;
                    if (m_ChatCellType == eChatCellType.Other)
                    {
                        stickerCell.cachedTransform.localPosition = new Vector3(0,
                            stickerCell.cachedTransform.localPosition.y, stickerCell.cachedTransform.localPosition.z);
                    }
                }
            }

            if (m_BtnApplyJoinDanceGroup != null)
            {
                // The join or apply button shows only for group recruit and master horns;
                // OnClickApplyJoinDanceGroup chooses the action by the same horn type.
                m_BtnApplyJoinDanceGroup.SetActive(info.HornType == (byte)ClientData.HornType.GroupHorn ||
                                                   info.HornType == (byte)ClientData.HornType.Master);
            }

            cachedGameObject.SetActive(true);

            // SetContentPos shrinks the label to its printed width, and the x fixes below depend
            // on that width, so they must come after it.
            SetContentPos(info);
            // Player messages without a bubble return to y = -55. Sender-0 messages without a
            // bubble keep their system y of -17.
            if (info.isShowBubble)
            {
                SetBubblePos();
            }
            else if (!info.isShowBubble && m_ChatInfo.SenderRoleID != 0)
            {
                ResetNoBubblePos();
            }

            if (info.IsSenderSelf)
            {
                // Self messages are right-aligned by placing the left edge at -(width + 120). For
                // example, a printed width of 200 gives x = -320, and the 40 minimum gives x =
                // -160.
                m_LabelContent.transform.localPosition = new Vector3(-m_LabelContent.width - 120, m_LabelContent.transform.localPosition.y,
                    m_LabelContent.transform.localPosition.z);
            }
            // Messages from other players always start at x = -420. System messages keep the -441
            // set at the top of Init.
            if (!info.IsSenderSelf && m_ChatInfo.SenderRoleID != 0)
            {
                m_LabelContent.transform.localPosition = new Vector3(-420, m_LabelContent.transform.localPosition.y,
                    m_LabelContent.transform.localPosition.z);
            }

            if (m_BtnApplyJoinDanceGroup != null)
            {
                // The button is centred half its sprite width to the right of the label's x and 10
                // units below the label's y, over the horn spacing prefix.
                m_BtnApplyJoinDanceGroup.transform.localPosition = new Vector3(
                    m_LabelContent.cachedTransform.localPosition.x +
                    m_BtnApplyJoinDanceGroup.GetComponent<UISprite>().width / 2,
                    m_LabelContent.cachedTransform.localPosition.y + -10, 0);
            }
        }

        /// <summary>
        /// Sets the channel background, shrinks the label to its printed width, hides every
        /// decoration frame, then anchors the content background. It takes one of three routes: a
        /// NewBox bubble, a framed or standard bubble, or the plain channel background. Each
        /// Anchor.Set call takes a relative factor (0 or 1) and a pixel offset.
        /// </summary>
        public void SetContentPos(ChatInfo info)
        {
            m_SpriteChannelBG.spriteName = ChatCommonDef.GetChannelBGSpriteName(channel, m_ChatInfo.SenderRoleID);
            UIWidget bg = m_SpriteContentBG.GetComponent<UIWidget>();

            Vector2 size = m_LabelContent.printedSize;
            // The cast truncates the fraction, so a printed width of 123.8 becomes 123, and any
            // result under 40 is raised to 40.
            m_LabelContent.width = (int)size.x;

            if (m_LabelContent.width < MIN_CONTENT_SIZE)
            {
                m_LabelContent.width = MIN_CONTENT_SIZE;
            }

            if (m_SpriteContentFrame != null)
            {
                for (int i = 0; i < m_SpriteContentFrame.Length; i++)
                {
                    m_SpriteContentFrame[i].gameObject.SetActive(false);
                }
            }

            if (m_ChatInfo.chatBubbleID != 0)
            {
                // Requires a bubble config row whose f_Index equals chatBubbleID; members of the
                // result are read without a null check.
                Item_t_beautify_bubble bubbleInfo = Array.Find<Item_t_beautify_bubble>(
                    Config_t_beautify_bubble.Singleton.Array,
                    (Item_t_beautify_bubble a) => a.f_Index == m_ChatInfo.chatBubbleID);

                // NewBox bubbles use their resource sprite directly with wide fixed margins and no
                // decoration frame, then return early.
                if (bubbleInfo.m_BeautifyButtlePosType == BeautifyButtlePosType.NewBox)
                {
                    m_SpriteContentBG.spriteName = bubbleInfo.f_Resource;
                    bg.leftAnchor.Set(0f, -73);
                    bg.rightAnchor.Set(1f, 73);
                    bg.bottomAnchor.Set(0f, -55);
                    bg.topAnchor.Set(1f, 68);

                    if (m_SpriteContentFrame != null)
                    {
                        for (int i = 0; i < m_SpriteContentFrame.Length; i++)
                        {
                            m_SpriteContentFrame[i].gameObject.SetActive(false);
                        }
                    }

                    return;
                }


                //气泡背景
                if (m_ChatInfo.IsSenderSelf)
                {
                    bg.leftAnchor.Set(0f, -16);
                    bg.rightAnchor.Set(1f, 23);
                    bg.bottomAnchor.Set(0f, -10);
                    bg.topAnchor.Set(1f, 16);
                }
                else
                {
                    bg.leftAnchor.Set(0f, -16);
                    bg.rightAnchor.Set(1f, 13);
                    bg.bottomAnchor.Set(0f, -10);
                    bg.topAnchor.Set(1f, 16);
                }

                m_SpriteContentBG.spriteName = "ChatBubble/" + bubbleInfo.f_BgName;

                // The effect asset is created here but loaded only in the frame loop below, so it
                // loads only if a frame slot matches f_BubbleType.
                if (bubbleInfo.m_BeautifyButtlePosType == BeautifyButtlePosType.Effect)
                {
                    effect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_ChatWindow, bubbleInfo.f_TopName);
                }

                if (m_SpriteContentFrame != null)
                {
                    for (int i = 0; i < m_SpriteContentFrame.Length; i++)
                    {
                        // f_BubbleType is 1-based: type 2 turns on m_SpriteContentFrame[1].
                        if (bubbleInfo.f_BubbleType == i + 1)
                        {
                            m_SpriteContentFrame[i].gameObject.SetActive(true);

                            //装饰边框
                            m_SpriteContentFrame[i].spriteName = "ChatBubble/" + bubbleInfo.f_TopName;

                            // From here bg refers to the frame's widget, so the anchors set below
                            // move the decoration frame, not the content background.
                            bg = m_SpriteContentFrame[i].GetComponent<UIWidget>();
                            var spriteData = m_SpriteContentFrame[i].GetAtlasSprite();
                            if (bubbleInfo.m_BeautifyButtlePosType == BeautifyButtlePosType.LeftTop)
                            {
                                // LeftTop reads up to three values: left offset, right offset and
                                // an optional local y. The height is the atlas sprite height plus
                                // top and bottom padding, times pixelSize. For example, 40 + 2 + 2
                                // at pixelSize 1 gives 44.
                                float[] pos = GameHelper.ParseFloatArray(bubbleInfo.f_BubblePos);
                                bg.leftAnchor.Set(1f, pos[0]);
                                bg.rightAnchor.Set(1f, pos[1]);
                                if (pos.Length > 2)
                                {
                                    m_SpriteContentFrame[i].cachedTransform.localPosition = new Vector3(
                                        m_SpriteContentFrame[i].cachedTransform.localPosition.x, pos[2],
                                        m_SpriteContentFrame[i].cachedTransform.localPosition.z);
                                }


                                int h = Mathf.RoundToInt(m_SpriteContentFrame[i].pixelSize *
                                                         (spriteData.height + spriteData.paddingTop +
                                                          spriteData.paddingBottom));
                                m_SpriteContentFrame[i].height = h;
                            }
                            else if (bubbleInfo.m_BeautifyButtlePosType == BeautifyButtlePosType.Left)
                            {
                                float[] pos = GameHelper.ParseFloatArray(bubbleInfo.f_BubblePos);
                                // Left sizes the frame to the sprite's padded width w and hangs it
                                // two thirds outside the right edge. For example, w = 60 gives a
                                // left offset of -40 and a right offset of +20, with bottom and
                                // top taken from the two config values.
                                int w = Mathf.RoundToInt(m_SpriteContentFrame[i].pixelSize *
                                                         (spriteData.width + spriteData.paddingLeft +
                                                          spriteData.paddingRight));
                                m_SpriteContentFrame[i].width = w;

                                bg.leftAnchor.Set(1f, -w / 1.5f);
                                bg.rightAnchor.Set(1f, w / 3f);
                                bg.bottomAnchor.Set(0f, pos[0]);
                                bg.topAnchor.Set(1f, pos[1]);
                            }
                            else if (bubbleInfo.m_BeautifyButtlePosType == BeautifyButtlePosType.Box)
                            {
                                // Box needs four values in the order left, right, bottom, top.
                                float[] pos = GameHelper.ParseFloatArray(bubbleInfo.f_BubblePos);
                                bg.leftAnchor.Set(0f, pos[0]);
                                bg.rightAnchor.Set(1f, pos[1]);
                                bg.bottomAnchor.Set(0f, pos[2]);
                                bg.topAnchor.Set(1f, pos[3]);
                            }
                            else if (bubbleInfo.m_BeautifyButtlePosType == BeautifyButtlePosType.Effect)
                            {
                                // When loading finishes, one pooled effect is placed at each
                                // anchor in m_EffectPos. Every instance is added to m_ListEffect
                                // so HideUI can return it to the window.
                                effect.Load(() =>
                                {
                                    for (int j = 0; j < m_EffectPos.Length; j++)
                                    {
                                        GameObject go = m_ChatWnd.GetEffectCell(effect);
                                        go.transform.parent = m_EffectPos[j].transform;
                                        go.name = "effecttx";
                                        go.transform.localPosition = Vector3.zero;
                                        go.transform.localScale = Vector3.one;
                                        go.SetActive(true);
                                        m_ListEffect.Add(go);

                                        if (m_EffectPos[j].name == "RightTop" || m_EffectPos[j].name == "LeftBottom")
                                        {
                                            go.transform.localRotation = Quaternion.Euler(0, 180f, 0);
                                        }
                                    }
                                });
                            }
                        }
                        else
                        {
                            m_SpriteContentFrame[i].gameObject.SetActive(false);
                        }
                    }

                    return;
                }
            }
            else
            { //没有用气泡，普通的设置下背景框
                // Without a bubble, the background sprite depends only on the possibly remapped
                // channel and on whether there is a sender.
                m_SpriteContentBG.spriteName = ChatCommonDef.GetContentBGSpriteName(channel, m_ChatInfo.SenderRoleID);

                //系统信息
                if (m_ChatInfo.SenderRoleID == 0)
                {
                    // System rows use tighter margins and skip the Self/Other margins below.
                    bg.leftAnchor.Set(0f, -23);
                    bg.rightAnchor.Set(1f, 13);
                    bg.bottomAnchor.Set(0f, -3);
                    bg.topAnchor.Set(1f, 14);
                    return;
                }

                if (m_ChatInfo.IsSenderSelf)
                {
                    bg.leftAnchor.Set(0f, -16);
                    bg.rightAnchor.Set(1f, 23);
                    bg.bottomAnchor.Set(0f, -10);
                    bg.topAnchor.Set(1f, 16);
                }
                else
                {
                    bg.leftAnchor.Set(0f, -16);
                    bg.rightAnchor.Set(1f, 13);
                    bg.bottomAnchor.Set(0f, -10);
                    bg.topAnchor.Set(1f, 16);
                }
            }
        }

        /// <summary>
        /// Undoes Init. It hides and returns every borrowed symbol, sticker and effect cell to the
        /// window's pools and clears the lists. It then deactivates the cell, drops the message and
        /// window, and releases textures, the title effect and the bubble effect asset. Effect
        /// instances go back to the pool before the effect asset is destroyed.
        /// </summary>
        public void HideUI()
        {
            if (m_ChatInfo != null && m_ChatInfo.IsVoice)
            {
                if (null != voiceMsgCtrl)
                {
                    voiceMsgCtrl = null;
                }
            }

            for (int i = 0, len = m_ListSymbol.Count; i < len; i++)
            {
                m_ListSymbol[i].Hide();
                m_ChatWnd.RecycleSymbolCell(m_ListSymbol[i]);
            }

            m_ListSymbol.Clear();
            for (int i = 0, len = m_ListSticker.Count; i < len; i++)
            {
                m_ListSticker[i].Hide();
                m_ChatWnd.RecycleStickerCell(m_ListSticker[i]);
            }

            m_ListSticker.Clear();
            for (int i = 0, len = m_ListEffect.Count; i < len; i++)
            {
                m_ListEffect[i].SetActive(false);
                m_ChatWnd.RecycleEffectCell(m_ListEffect[i]);
            }

            m_ListEffect.Clear();

            cachedGameObject.SetActive(false);
            m_ChatInfo = null;
            m_ChatWnd = null;
            ClearTxIcon();
            m_LabelContent.text = "";
            ClearEffectTitle();

            if (effect != null)
            {
                effect.Destroy();
                effect = null;
            }
        }

        /// <summary>
        /// Frees the portrait and frame textures and the frame asset even if HideUI never ran.
        /// </summary>
        private void OnDestroy()
        {
            ClearTxIcon();
        }

        /// <summary>
        /// Safe to call repeatedly, since every reference is checked before it is cleared.
        /// </summary>
        private void ClearTxIcon()
        {
            if (m_TxPortrait)
            {
                m_TxPortrait.mainTexture = null;
            }

            if (m_TxFrame)
            {
                m_TxFrame.mainTexture = null;
            }

            if (frameAsset != null)
            {
                frameAsset.Destroy();
                frameAsset = null;
            }
        }

        private void OnClickBtnInfo(GameObject go)
        {
            // Role 0 (system rows, or a cell that has been reset) has no player board to open.
            if (m_OwnRoleID == 0) return;
            m_ChatWnd.OnClickCellShowPlayerBoard(m_OwnRoleID, m_LabelContent.text);
        }

        private void OnClickBtnContentInfo(GameObject go)
        {
        }

        /// <summary>
        /// Group recruit horns first refuse players already in a dance group or without the dance
        /// group feature, then send an apply request for the message's group with a wait indicator.
        /// Master horns send a master application for masterId.
        /// </summary>
        private void OnClickApplyJoinDanceGroup(GameObject go)
        {
            ClientData.HornType hornType = (ClientData.HornType)m_ChatInfo.HornType;

            if (hornType == HornType.GroupHorn)
            {
                if (CSingleton<ClientDanceRegiment>.Singleton.IsJoinDanceGroup)
                {
                    UIMessageMgr.ShowMessageTipsById("Chat_JoinedInDanceGroup");
                    return;
                }

                if (!FuncOpenManager.Singleton.IsEnabled(eFuncOpenKey.DanceGroup))
                {
                    UIMessageMgr.ShowMessageTipsById("NoEnoughLevelCantJoinDG");
                    return;
                }

                if (m_ChatInfo != null)
                {
                    var msg = new GameMsg_C2S_DanceGroup_Apply();
                    msg.m_nDanceGroupID = m_ChatInfo.danceGroupId;

                    UIMessageMgr.ShowMsgWait(true);
                    AppInterface.ClientHandle.SendMsgDanceGroupApply(msg,
                        delegate(GameMsg_S2C_DanceGroup_ApplyRes res)
                        {
                            UIMessageMgr.ShowMsgWait(false);
                            if (res.m_nMsgCode != 0)
                            {
                                // A non-zero result code is turned into a string and used as the
                                // message tip ID.
                                UIMessageMgr.ShowMessageTipsById(res.m_nMsgCode.ToString());
                            }
                        });
                }
            }
            else if (hornType == HornType.Master)
            {
                CSingleton<ClientMaster>.Singleton.SendMasterApply(m_ChatInfo.masterId);
            }
        }

        private void OnClickShareCloth(GameObject go)
        {
            // Default fashion items are removed first, so a share holding only defaults shows a
            // notice instead of the preview.
            var alterClothinfoLst = Config_t_default_fashion.Singleton.EliminateDefault(m_shareClothes);
            if (m_IsShareContent)
            {
                if (alterClothinfoLst.Count > 0)
                {
                    UI_ItemInfoPreviewWnd.Create(new UI_ItemInfoPreviewWnd.ClothsShowParam()
                    {
                        isItemInfo = false, modelID = m_modelID, curShowClothsData = alterClothinfoLst
                    });
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("当前没有需要详情展示的装备"));
                }
            }
        }

        private GameObject effectTitleObj;
        private byte m_modelID = 0;

        /// <summary>
        /// Shows the title node only when the message's title equals titleId; otherwise the node is
        /// hidden and nothing else changes. Common titles use a text and sprite. Effect titles load
        /// a prefab once and keep it under the node. The sprite is shown only for Common titles and
        /// the effect object only for Effect titles.
        /// </summary>
        private void ShowTitle(uint titleId)
        {
            if (m_ChatInfo.TitleId != titleId)
            {
                if (null != this.m_NodeTitle)
                {
                    m_NodeTitle.SetActive(false);
                }

                return;
            }


            if (null != this.m_NodeTitle)
            {
                Item_t_title item =
                    Config_t_title.Singleton.GetConfig(titleId);

                // The format string "{0}" leaves f_TextBG unchanged as the sprite name.
                string m_titileSprite = "{0}";
                // Hidden until a config row is found; if the title ID has no row, the node stays
                // hidden.
                m_NodeTitle.SetActive(false);

                if (null != item)
                {
                    if (item.f_TitleType == (uint)E_TitleType.Common)
                    {
                        this.m_TitleName.text = item.f_TitleName;
                        this.m_TitleSprite.spriteName = string.Format(m_titileSprite, item.f_TextBG);
                    }
                    else if ((uint)E_TitleType.Effect == item.f_TitleType)
                    {
                        // Destroys any previous effect title, which also nulls effectTitleObj so
                        // the load below can run again.
                        ClearEffectTitle();

                        if (!string.IsNullOrEmpty(item.f_TextBG))
                            modelAssetItem = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther,
                                item.f_TextBG.ToLower());

                        // The prefab is instantiated only when no instance exists, which stops
                        // repeated calls from stacking copies.
                        if (null != modelAssetItem && null == this.effectTitleObj)
                        {
                            modelAssetItem.Load(delegate
                            {
                                effectTitleObj = UnityEngine.GameObject.Instantiate(modelAssetItem.Prefab) as GameObject;
                                // Moved to the NGUI layer so the instance renders under the UI
                                // camera with the chat list.
                                NGUITools.SetLayer(effectTitleObj, (int)CameraLayer.NGUI);
                                effectTitleObj.transform.parent = this.m_NodeTitle.transform;
                                effectTitleObj.transform.localPosition = new Vector3(0f, 0f, 0f);
                                effectTitleObj.transform.localRotation = Quaternion.identity;
                                float m_scale = 1f;
                                // Invariant culture makes a config value such as "1.5" parse the
                                // same on every device locale; a malformed value throws inside the
                                // load callback.
                                m_scale = float.Parse(item.f_TitleScale, CultureInfo.InvariantCulture);
                                effectTitleObj.transform.localScale = new UnityEngine.Vector3(m_scale, m_scale, m_scale);
                                effectTitleObj.AddComponent<EffectClip>();
                                effectTitleObj.gameObject.SetActive(true);
                                effectTitleObj.AddComponent<UISelfParticalEffectAutoSort>();
                                ScaleParticleEffect(effectTitleObj, m_scale);
                            });
                        }
                    }

                    this.m_TitleName.text = item.f_TitleName;
                    this.m_TitleSprite.spriteName = string.Format(m_titileSprite, item.f_TextBG);
                    m_NodeTitle.gameObject.SetActive(true);
                    m_TitleSprite.cachedGameObject.SetActive(item.f_TitleType == (uint)E_TitleType.Common);
                    if (null != effectTitleObj)
                    {
                        effectTitleObj.gameObject.SetActive(item.f_TitleType == (uint)E_TitleType.Effect);
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies each child particle system's local position, start size, gravity modifier and
        /// start speed, and each trail renderer's start and end widths, by the factor. For example,
        /// a factor of 0.5 turns start size 2 into 1 and a trail width of 0.4 into 0.2.
        /// </summary>
        private void ScaleParticleEffect(GameObject obj, float scaleMultiplier)
        {
            // 缩放所有粒子系统的位置和大小
            ParticleSystem[] particleSystems = obj.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particleSystem in particleSystems)
            {
                // 缩放位置
                particleSystem.transform.localPosition *= scaleMultiplier;

                // 缩放粒子大小
                particleSystem.startSize = particleSystem.startSize * scaleMultiplier;
                particleSystem.gravityModifier = particleSystem.gravityModifier * scaleMultiplier;
                particleSystem.startSpeed = particleSystem.startSpeed * scaleMultiplier;
            }

            // 缩放所有Trail Renderer的宽度
            TrailRenderer[] trailRenderers = obj.GetComponentsInChildren<TrailRenderer>();
            foreach (TrailRenderer trailRenderer in trailRenderers)
            {
                // 缩放Trail Renderer的宽度
                trailRenderer.startWidth *= scaleMultiplier;
                trailRenderer.endWidth *= scaleMultiplier;
            }
        }

        /// <summary>
        /// Does nothing unless a title model asset exists; when one does, it destroys both the
        /// asset and the spawned instance.
        /// </summary>
        private void ClearEffectTitle()
        {
            if (null != modelAssetItem)
            {
                modelAssetItem.Destroy();
                modelAssetItem = null;
                GameObject.Destroy(effectTitleObj);
                effectTitleObj = null;
            }
        }

        /// <summary>
        /// Any value other than Boy shows the girl icon.
        /// </summary>
        private void ShowSex(Sex_Type sex)
        {
            if (null != m_PlayerSex)
            {
                if (sex == Sex_Type.Boy)
                {
                    m_PlayerSex.spriteName = "chat_bubble2/gender_boy";
                }
                else
                {
                    m_PlayerSex.spriteName = "chat_bubble2/gender_girl";
                }
            }
        }


        /// <summary>
        /// An id of 0 clears any existing name effect.
        /// </summary>
        private void ShowPlayerNameEffect(uint id)
        {
            // The component is added to the name label the first time it is needed and then reused
            // for later non-zero IDs.
            if (id != 0)
            {
                if (null == nameEffect)
                {
                    nameEffect = m_LabelName.gameObject.AddComponent<UI_ChatInfoNameEffect>();
                }

                nameEffect.StartNameEffect(id);
            }
            else if (null != nameEffect)
            {
                // Destroyed, not only stopped: its colour loop starts in Start, so a later sender
                // with a name effect gets a new component whose loop runs again.
                Destroy(nameEffect);
                nameEffect = null;
            }
        }

        private void DestroyNameEffect()
        {
            if (null != nameEffect)
            {
                nameEffect.ClearEffect();
                nameEffect = null;
            }
        }

        private UI_ChatInfoNameEffect nameEffect;
    }
}
