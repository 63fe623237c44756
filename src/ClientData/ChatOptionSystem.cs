/*
 * Lays out chat text for NGUI labels and maps chat channels and tags to display names and sprite
 * names. ChatCommonDef holds shared constants, the channel and tag lookups, and the measuring
 * routines. CalculateSymbolSize walks a message glyph by glyph against the label's region width
 * and inserts line breaks into the caller's StringBuilder. It also records a SymbolInfo or
 * StickerInfo with a position for each valid inline emoticon, then blanks their markup with
 * ReplaceSpace so icons can be drawn over the gap. The voice and dance-group variants insert at
 * most one line break and pad the text by a fixed blank width. Each measuring routine first calls
 * label.ProcessText and UpdateNGUIText, because NGUIText's static state supplies the widths,
 * spacing and region width.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace ClientData
{
    /// <summary>
    /// Compares eChatTagType values directly and hashes them by their byte value;
    /// ChatCommonDef.ChatTagComparer is the shared instance for collections keyed by chat tag.
    /// </summary>
    public class ChatTagEnumComparer : IEqualityComparer<eChatTagType>
    {
        public bool Equals(eChatTagType x, eChatTagType y)
        {
            return x == y;
        }

        public int GetHashCode(eChatTagType x)
        {
            return (byte)x;
        }
    }
    public class ChatCommonDef
    {
        /// <summary>
        /// Cap on stored lines per conversation; PrivChatInfo.AddChat drops the oldest message once
        /// a list exceeds it.
        /// </summary>
        public static byte ChatChannel_MaxLine = 200;
        public static byte ChatEditorMaxCount = 200;
        /// <summary>
        /// NGUI BBCode closing tag that ends a colour started by tags such as BBColorRed.
        /// </summary>
        public static string BBColorEndStr = "[-]";

        public static string BBColorRed = "[fe6476]";
        public static string BBColorBlack = "[000000]";

        /// <summary>
        /// Two-entry colour tag sets. NameColor_Chat matches NameColor_Boy and NameColor_Girl; for
        /// example, 24, 170, 255 out of 255 is hex 18, aa, ff.
        /// </summary>
        public static string[] NameColor_World = new string[2] { "[5dbcf9]", "[fe7ea7]" };
        public static string[] NameColor_Chat = new string[2] { "[18aaff]", "[ff3b80]" };

        public static Color NameColor_Boy = new Color(24.0f / 255.0f, 170.0f / 255.0f, 255.0f / 255.0f);
        public static Color NameColor_Girl = new Color(255.0f / 255.0f, 59.0f / 255.0f, 128.0f / 255.0f);
        public static ChatTagEnumComparer ChatTagComparer = new ChatTagEnumComparer();

        /// <summary>
        /// Blank placeholder substituted for each symbol or sticker markup in CalculateSymbolSize;
        /// its measured width is also the width each icon takes on the line.
        /// </summary>
        public static string ReplaceSpace = "　　";
        /// <summary>
        /// Padding measured by the voice and dance-group routines. The text gets two copies
        /// prepended, and the doubled width is reserved before wrapping.
        /// </summary>
        public static string VoiceMsgSpace = "       ";
        public static string ApplyJoinDanceGroupSpace = "      ";

        public const string Str_AddSymbolName = "AddSymbolName";
        public const string Str_AddStickerName = "AddStickerName";
        public const string Str_OnShowPrivChatWnd = "OnShowPrivChatWnd";

        public const string Str_RefreshAutoHornVoiceMsg = "Str_RefreshAutoHornVoiceMsg";
        public const string Str_RefreshAutoHornCount = "Str_RefreshAutoHornCount";

        /// <summary>
        /// Format strings whose {0} takes a numeric tag, channel or master type value.
        /// </summary>
        public const string ContentBGSpriteNameHead = "new/wnd/s_content_{0}";
        public const string ChannelBGSpriteNameHead = "new/type{0}";

        /// <summary>
        /// System and Admin share the System tag's content sprite. While the player has a master,
        /// master channels use the channel sprite format with GetMasterType. Without a master, they
        /// fall through to the content sprite named by the channel's byte value, like every other
        /// channel.
        /// </summary>
        public static string GetContentBGSpriteName(eChatChannel type,uint sendId = 0)
        {
            if (type == eChatChannel.System || type == eChatChannel.Admin)
                return string.Format(ContentBGSpriteNameHead, (byte)eChatTagType.System);
            if(type == eChatChannel.eChatMaster || type == eChatChannel.eChatMasterPromote)
            {
                if (CSingleton<ClientMaster>.Singleton.HasMaster)
                    return string.Format(ChannelBGSpriteNameHead, GetMasterType(sendId));
            }

            return string.Format(ContentBGSpriteNameHead, (byte)type);
        }

        /// <summary>
        /// Same selection as GetContentBGSpriteName, but every result uses the channel sprite
        /// format.
        /// </summary>
        public static string GetChannelBGSpriteName(eChatChannel type, uint sendId = 0)
        {
            if (type == eChatChannel.System || type == eChatChannel.Admin)
                return string.Format(ChannelBGSpriteNameHead, (byte)eChatTagType.System);
            if (type == eChatChannel.eChatMaster || type == eChatChannel.eChatMasterPromote)
            {
                if (CSingleton<ClientMaster>.Singleton.HasMaster)
                    return string.Format(ChannelBGSpriteNameHead, GetMasterType(sendId));
            }
           
            return string.Format(ChannelBGSpriteNameHead, (byte)type);
        }

        /// <summary>
        /// Picks the sprite number for a master-channel sender: 4 for the master, 2 for a member of
        /// m_mapPlayer, 3 otherwise. For example, a sender found in the map gives new/type2.
        /// </summary>
        static int GetMasterType(uint roleId)
        {
            MasterInfo masterInfo = CSingleton<ClientMaster>.Singleton.MasterInfo;
            if (masterInfo.m_nMasterRoleID == roleId)
                return 4;
            if (masterInfo.m_mapPlayer.ContainsKey(roleId))
                return 2;
            return 3;

        }


        /// <summary>
        /// Private, Current and Global map to fixed keys. World depends on hornType, and the
        /// default HornType.Max yields the Chat_Total key. On eChatMaster, the sender is labelled
        /// master when they hold the master role id, otherwise disciple or fellow depending on
        /// whether the local player leads. eChatMasterPromote compares the sender with
        /// PromoteMasterRoleID instead. Master channels without a master, and any other channel,
        /// return an empty string.
        /// </summary>
        public static string GetChannelName(eChatChannel type, HornType hornType = HornType.Max, uint sendId = 0)
        {
            if (type == eChatChannel.Private)
                return Localization.Get("Chat_Private");
            if (type == eChatChannel.Current)
                return Localization.Get("Chat_Current");
            if (type == eChatChannel.Global)
                return Localization.Get("Chat_SmallHorn");

            if (type == eChatChannel.World)
            {
                switch (hornType)
                {
                    case HornType.BigHorn:
                        return Localization.Get("Chat_BigHorn");
                    case HornType.GroupHorn:
                        return Localization.Get("Chat_GroupHorn");
                    case HornType.Master:
                        return Localization.Get("师门招募喇叭");
                    default:
                        return Localization.Get("Chat_Total");
                }
            }

            if (type == eChatChannel.DanceGroup)
                return Localization.Get("Chat_Group");
            if (type == eChatChannel.System || type == eChatChannel.Admin)
                return Localization.Get("Chat_System");
            if (type == eChatChannel.Idol)
                return Localization.Get("Chat_Idol"); //偶像
            if (type == eChatChannel.eChatMaster || type == eChatChannel.eChatMasterPromote)
            {
                if (CSingleton<ClientMaster>.Singleton.HasMaster)
                {
                    if (type == eChatChannel.eChatMaster)
                    {
                        MasterInfo masterInfo = CSingleton<ClientMaster>.Singleton.MasterInfo;
                        if (masterInfo.m_nMasterRoleID == sendId)
                        {
                            return Localization.Get("师父");
                        }
                        else
                        {
                            if (masterInfo.SelfIsLeader)
                            {
                                return Localization.Get("弟子");
                            }
                            else
                            {
                                return Localization.Get("同门");
                            }
                        }
                    }
                    else
                    {
                        if(sendId == CSingleton<ClientMaster>.Singleton.PromoteMasterRoleID)
                        {
                            return Localization.Get("师父");
                        }
                        else
                        {
                            return Localization.Get("同门");
                        }
                    }
                }
            }

            return "";
        }

         /// <summary>
         /// Maps each chat tab to its localized label; unlisted tags give an empty string.
         /// </summary>
         public static string GetChatTagName(eChatTagType type)
        {
            if (type == eChatTagType.Total)
                return Localization.Get("Chat_Total");
            if (type == eChatTagType.Current)
                return Localization.Get("Chat_Current");
            if (type == eChatTagType.Group)
                return Localization.Get("Chat_Group");
            if (type == eChatTagType.System)
                return Localization.Get("Chat_System");
            if (type == eChatTagType.Horn)
                return Localization.Get("Chat_Horn");
            if (type == eChatTagType.Priv)
                return Localization.Get("Chat_Private");
            if (type == eChatTagType.Idol)
                return Localization.Get("Chat_Idol");    //偶像
            if (type == eChatTagType.Master)
                return Localization.Get("我的师门");
            if (type == eChatTagType.MasterPromote)
                return Localization.Get("历史师门");
            return "";
        }
        
        /// <summary>
        /// Appends text to sb prefixed with two copies of ApplyJoinDanceGroupSpace, breaking at
        /// most one line where it first reaches NGUIText.regionWidth. An empty or null text appends
        /// nothing. CalculateVoiceMgsSize uses the same steps with a different padding string.
        /// </summary>
        public static void CalculateApplyJoinDanceGroupSize(UILabel label, bool isSelf,string text, ref StringBuilder sb)
        {
            if (null != label)
            {
                CommonFontLoader fontLoader = label.cachedGameObject.GetComponent<CommonFontLoader>();
                if (null != fontLoader)
                {
                    fontLoader.TryInitFont();
                }
            }
            // Fills NGUIText's static settings (region width, spacing, font) from this label; the
            // width calls below read them.
            label.ProcessText();
            label.UpdateNGUIText();

            float space = 0.0f;
            // Width of the padding string, including per-character spacing.
            for (int i = 0, count = ApplyJoinDanceGroupSpace.Length; i < count; ++i)
            {
                space += NGUIText.GetGlyphWidth(ApplyJoinDanceGroupSpace[i], 0);
                space += NGUIText.finalSpacingX;
            }

            if (!string.IsNullOrEmpty(text))
            {
                // Self messages count only glyph widths and add the doubled padding at each check,
                // breaking after the overflowing character. Other messages start at the doubled
                // padding and break before it. With regionWidth 100, padding 10 and glyphs 15
                // wide, the sixth character reaches 110, so self text breaks after it and other
                // text breaks before it.
                if (isSelf)
                {
                    float oldwidth = 0.0f;
                    for (int i = 0, slen = text.Length; i < slen; ++i)
                    {
                        oldwidth += NGUIText.GetGlyphWidth(text[i], 0);
                        if (Mathf.RoundToInt(oldwidth + space * 2) >= NGUIText.regionWidth)
                        {
                            // This return skips the padding prefix; only self text that fits
                            // reaches the padded append below.
                            sb.Append(text.Insert(i + 1, "\n"));
                            return;
                        }
                    }
                }
                else
                {
                    float oldWidth = space * 2;
                    for (int i = 0, slen = text.Length; i < slen; ++i)
                    {
                        oldWidth += NGUIText.GetGlyphWidth(text[i], 0);

                        if (Mathf.RoundToInt(oldWidth) >= NGUIText.regionWidth)
                        {
                            text = text.Insert(i, "\n");
                            sb.Append(text.Insert(0, ApplyJoinDanceGroupSpace + ApplyJoinDanceGroupSpace));
                            return;
                        }
                    }
                }

                sb.Append(text.Insert(0, ApplyJoinDanceGroupSpace + ApplyJoinDanceGroupSpace));
            }
        }
        /// <summary>
        /// Same layout as CalculateApplyJoinDanceGroupSize, measured and padded with VoiceMsgSpace
        /// instead.
        /// </summary>
        public static void CalculateVoiceMgsSize(UILabel label, bool isSelf, string text, ref StringBuilder sb)
        {
            if (null != label)
            {
                CommonFontLoader fontLoader = label.cachedGameObject.GetComponent<CommonFontLoader>();
                if (null != fontLoader)
                {
                    fontLoader.TryInitFont();
                }
            }
            label.ProcessText();
            label.UpdateNGUIText();

            float space = 0.0f;
            for (int i = 0, count = VoiceMsgSpace.Length; i < count; ++i)
            {
                space += NGUIText.GetGlyphWidth(VoiceMsgSpace[i], 0);
                space += NGUIText.finalSpacingX;
            }

            if (!string.IsNullOrEmpty(text))
            {
                if (isSelf)
                {
                    float oldwidth = 0.0f;
                    for (int i = 0, slen = text.Length; i < slen; ++i)
                    {
                        oldwidth += NGUIText.GetGlyphWidth(text[i], 0);
                        // The break goes after character i, and no padding is prepended on this
                        // path.
                        if (Mathf.RoundToInt(oldwidth + space * 2) >= NGUIText.regionWidth)
                        {
                            sb.Append(text.Insert(i + 1, "\n"));
                            return;
                        }
                    }
                }
                else
                {
                    float oldWidth = space * 2;
                    for (int i = 0, slen = text.Length; i < slen; ++i)
                    {
                        oldWidth += NGUIText.GetGlyphWidth(text[i], 0);

                        if (Mathf.RoundToInt(oldWidth) >= NGUIText.regionWidth)
                        {
                            text = text.Insert(i, "\n");
                            sb.Append(text.Insert(0, VoiceMsgSpace + VoiceMsgSpace));
                            return;
                        }
                    }
                }

                sb.Append(text.Insert(0, VoiceMsgSpace + VoiceMsgSpace));
            }
        }

        /// <summary>
        /// Measures text against the label width, appending it to sb with line breaks and
        /// collecting symbol and sticker entries with their positions. Both lists are cleared
        /// first. isWorld lets a 'name：^..^' message be treated as a single sticker.
        /// </summary>
        public static void CalculateSymbolSize(UILabel label,string text,ref List<SymbolInfo> listSymbol, ref List<StickerInfo> listSticker, ref StringBuilder sb, bool isWorld = false)
        {
            if (null != label)
            {
                CommonFontLoader fontLoader = label.cachedGameObject.GetComponent<CommonFontLoader>();
                if (null != fontLoader)
                {
                    fontLoader.TryInitFont();
                }
            }

            listSymbol.Clear();
            listSticker.Clear();
            label.ProcessText();
            label.UpdateNGUIText();

            if (!string.IsNullOrEmpty(text))
            {
                // With BBCode encoding on, NGUI markup is stripped so it is not measured as
                // visible characters.
                if (NGUIText.encoding == true)
                {
                    text = NGUIText.StripSymbols(text);
                }

                NGUIText.Prepare(text);
                // Makes sure the placeholder's glyphs are in the dynamic font texture before its
                // width is measured.
                NGUIText.dynamicFont.RequestCharactersInTexture(ReplaceSpace, label.fontSize);
                float space = 0.0f;
                for (int i = 0, count = ReplaceSpace.Length; i < count; ++i)
                {
                    space += NGUIText.GetGlyphWidth(ReplaceSpace[i], 0);
                    space += NGUIText.finalSpacingX;
                }

                // x and y are the pen position in label units. prev is the start of text not yet
                // copied to sb, and lastStop is the latest break point (a space, or the end of a
                // symbol or sticker).
                float x = 0.0f;
                float y = 0.0f;
                float maxWidth = 0.0f;
                int len = text.Length;
                int ch = 0;
                int prev = 0;
                SymbolInfo info = null;

                int lastStop = 0;
                string symbolName = null;
                uint symbolId = 0;
                uint symbolNum = 0;

                StickerInfo sticker = null;
                string stickerName = null;
                uint stickerGroupId = 0;
                uint stickerId = 0;

                //如果是大喇叭，第一个符号是表情
                if (!string.IsNullOrEmpty(text))
                {
                    // Single-sticker shortcut: either the whole text is wrapped in '^', or, for
                    // world messages, it ends with '^' and holds exactly two of them. For example,
                    // 'Tom：^23^' splits into three parts on '^', and the name is cut from just
                    // after the full-width colon (index 4) to the closing caret (index 7), giving
                    // '^23^'.
                    if (text.Substring(0,1).Equals("^") && text.Substring(text.Length-1,1).Equals("^") || (isWorld && text.Substring(text.Length - 1, 1).Equals("^") && text.Split('^').Length == 3 && text.Contains("^")) )
                    {
                        int index = 0;
                        int tagindex = 0;
                        if(text.Substring(0, 1).Equals("^"))
                        {
                            if (text.Length > 1)
                            {
                                // The search starts at index 2, so the closing caret must follow
                                // at least one character.
                                index = text.IndexOf('^', 2);
                            }
                        }
                        else
                        {
                            tagindex = text.Split('：')[0].Length+1;
                            index = text.IndexOf('^', tagindex + 1);
                        }
                        if (index > 0)
                        {
                            if (text.Substring(0, 1).Equals("^"))
                            {
                                // When the text starts with the caret, the whole message is taken
                                // as the sticker name.
                                stickerName = text;
                            }
                            else
                            {
                                stickerName = text.Substring(tagindex, index - tagindex+1);
                            }
                            if (CheckStickerValid(stickerName, ref stickerGroupId, ref stickerId))
                            {
                                sticker = new StickerInfo();
                                sticker.name = stickerName;
                                sticker.pos.x = x + NGUIText.fontSize / 3.0f;
                                sticker.pos.y = (float)(-(y + NGUIText.finalLineHeight - NGUIText.spacingY * 0.5f));
                                sticker.groupId = stickerGroupId;
                                sticker.id = stickerId;
                                listSticker.Add(sticker);

                                // Only the sender prefix up to the colon is appended; the sticker
                                // itself is drawn from listSticker, so nothing else goes into sb.
                                if (isWorld)
                                {
                                    sb.Append(text.Split('：')[0] + "：");
                                }
                                return;
                            }

                            // An invalid sticker clears sb, including anything the caller put
                            // there, and the text is then laid out by the general loop.
                            sb.Clear();
                        }
                       
                    }
                }
             

                for (int i = 0; i < len; ++i)
                {
                    ch = text[i];
                    // A newline or a control character adds no width and is not a break point; x
                    // is not reset.
                    if (ch == '\n')
                    {
                        ch = ' ';
                    }
                    else if (ch >= 32)
                    {
                        if (ch == ' ')
                        {
                            lastStop = i;
                        }

                        if (ch == NGUIText.SYMBOL_START)
                        {
                            //当尚未走完####表情的情况下，碰到时间表情：#xx#，处理方式已整体错误，应当处理成时间表情
                            int index = text.IndexOf(NGUIText.SYMBOL_START, i + 1);
                            // A symbol runs from this start marker to the next one, markers
                            // included; if no second marker follows, the character is measured as
                            // plain text.
                            if (index > 0)
                            {
                                symbolName = text.Substring(i, index - i + 1);
                                if (CheckSymbolValid(symbolName, ref symbolId, ref symbolNum))
                                {
                                    lastStop = i + symbolName.Length;
                                    // The icon takes the placeholder's width. If that overflows,
                                    // the pending text before the symbol is flushed and the symbol
                                    // starts the next line at x 0.
                                    if (Mathf.RoundToInt(x + space) > NGUIText.regionWidth)
                                    {
                                        x = 0;
                                        y += NGUIText.finalLineHeight;
                                        lastStop -= symbolName.Length;
                                        // lastStop was moved back to i, so this flushes only when
                                        // unflushed text lies before the symbol.
                                        if (lastStop > prev && i < len)
                                        {
                                            if (text[i] != ' ')
                                            {
                                                sb.Append(text.Substring(prev, lastStop - prev));
                                                EndLineSingle(ref sb);

                                                i = lastStop;
                                                prev = i;
                                            }
                                            else
                                            {
                                                sb.Append(text.Substring(prev, i - prev));
                                                EndLineSingle(ref sb);
                                                prev = i;
                                            }
                                        }
                                    }

                                    info = new SymbolInfo();
                                    info.name = symbolName;
                                    // Positions are relative to the label. x is shifted by a third
                                    // of the font size, and y is negative because lines go down,
                                    // sitting at the line's baseline less half the line spacing.
                                    info.pos.x = x + NGUIText.fontSize / 3.0f;
                                    info.pos.y = (float)(-(y + NGUIText.finalLineHeight - NGUIText.spacingY * 0.5f));
                                    info.id = symbolId;
                                    info.num = symbolNum;
                                    listSymbol.Add(info);

                                    x = x + space;
                                    // Skips the rest of the markup; the loop's ++i then moves past
                                    // the closing marker.
                                    i += symbolName.Length - 1;
                                    continue;
                                }
                            }
                        }

                        // Inline stickers follow the same wrapping steps as symbols, but are
                        // placed at x itself and 5 units below the line height.
                        if (ch == NGUIText.STICKER_START)
                        {
                            int index = text.IndexOf(NGUIText.STICKER_START, i + 1);
                            if (index > 0)
                            {
                                stickerName = text.Substring(i, index - i + 1);
                                if (CheckStickerValid(stickerName, ref stickerGroupId, ref stickerId))
                                {
                                    lastStop = i + stickerName.Length;
                                    if (Mathf.RoundToInt(x + space) > NGUIText.regionWidth)
                                    {
                                        x = 0;
                                        y += NGUIText.finalLineHeight;
                                        lastStop -= stickerName.Length;
                                        if (lastStop > prev && i < len)
                                        {
                                            if (text[i] != ' ')
                                            {
                                                sb.Append(text.Substring(prev, lastStop - prev));
                                                EndLineSingle(ref sb);

                                                i = lastStop;
                                                prev = i;
                                            }
                                            else
                                            {
                                                sb.Append(text.Substring(prev, i - prev));
                                                EndLineSingle(ref sb);
                                                prev = i;
                                            }
                                        }
                                    }

                                    sticker = new StickerInfo();
                                    sticker.name = stickerName;
                                    sticker.pos.x = x;
                                    sticker.pos.y = (float)(-(y + NGUIText.finalLineHeight + 5));
                                    sticker.groupId = stickerGroupId;
                                    sticker.id = stickerId;
                                    listSticker.Add(sticker);

                                    x = x + space;
                                    i += stickerName.Length - 1;
                                    continue;
                                }
                            }
                        }

                        float gWidth = NGUIText.GetGlyphWidth(ch, prev);
                        // A zero width leaves x unchanged and never triggers a wrap.
                        if (gWidth != 0.0f)
                        {
                            gWidth += NGUIText.finalSpacingX;
                            // On overflow, the character starts the new line (x becomes its
                            // width). If a break point exists after prev, text up to it is flushed
                            // with a newline, and a space at i is itself dropped (prev = i + 1).
                            // Without a break point nothing is flushed, so a word with no space is
                            // not split in sb.
                            if (Mathf.RoundToInt(x + gWidth) > NGUIText.regionWidth)
                            {
                                if (x > maxWidth)
                                {
                                    maxWidth = x - NGUIText.finalSpacingX;
                                }

                                x = gWidth;
                                y += NGUIText.finalLineHeight;
                                if (lastStop > prev && i < len )
                                {
                                    if (text[i] != ' ')
                                    {
                                        sb.Append(text.Substring(prev, lastStop - prev));
                                        EndLineSingle(ref sb);

                                        i = lastStop + 1;
                                        prev = i;
                                    }
                                    else
                                    {
                                        sb.Append(text.Substring(prev, i - prev));
                                        EndLineSingle(ref sb);
                                        prev = i + 1;
                                    }
                                }
                            }
                            else
                            {
                                x += gWidth;
                            }
                        }
                    }
                }

                // Whatever remains after the last break is appended unchanged.
                if (prev != len)
                {
                    sb.Append(text.Substring(prev, len - prev));
                }

                // Every symbol and sticker markup in sb becomes the placeholder, so the label
                // shows a gap where each icon is overlaid; Replace changes all copies of a name.
                for (int i = 0, count = listSymbol.Count; i < count; ++i)
                {
                    sb.Replace(listSymbol[i].name, ReplaceSpace);
                }
                for (int i = 0, count = listSticker.Count; i < count; ++i)
                {
                    sb.Replace(listSticker[i].name, ReplaceSpace);
                }
            }
        }

        /// <summary>
        /// Accepts names of at least four characters. Every '#' is removed; the first remaining
        /// digit is the symbol id and the rest is the count, which must be from 1 to the config's
        /// f_MaxNum. For example, '#312#' gives id 3 and count 12, valid if symbol 3 exists with
        /// f_MaxNum of at least 12.
        /// </summary>
        static bool CheckSymbolValid(string name, ref uint symbolId, ref uint symbolNum)
        {
            if (name.Length >= 4)
            {
                name = name.Replace("#", "");
                symbolId = 0;  //符号ID
                if (uint.TryParse(name.Substring(0, 1), out symbolId))
                {
                    Item_t_symbol symbol = Config_t_symbol.Singleton.GetConfig(symbolId);
                    if (null != symbol)
                    {
                        symbolNum = 0;
                        if (uint.TryParse(name.Remove(0, 1), out symbolNum) && symbolNum > 0 && symbolNum <= symbol.f_MaxNum)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The second character is the group id, and its config's f_Type decides the allowed
        /// marker: '&amp;' for types 1 and 3, '^' for type 2, otherwise false. After every marker
        /// is stripped, the first digit is the group and the rest is the sticker id, and some
        /// config row must match both. For example, '^23^' becomes group 2, id 3.
        /// </summary>
        static bool CheckStickerValid(string name, ref uint stickerGroupId, ref uint stickerId)
        {
            if (name.Length >= 4)
            {
                if (uint.TryParse(name.Substring(1, 1), out stickerGroupId))
                {
                    Item_t_sticker_details sticker = Config_t_sticker_details.Singleton.GetConfig(stickerGroupId);
                    if (null != sticker)
                    {
                        if ((name[0] == '&' && (sticker.f_Type == 1 || sticker.f_Type == 3)))
                        {
                            name = name.Replace("&", "");
                        }
                        else
                        {
                            if (name[0] == '^' && sticker.f_Type == 2)
                            {
                                name = name.Replace("^", "");
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }

                // When the first lookup fails, a name that starts with '&' or '^' is left
                // unchanged, so this parse fails and false is returned.
                stickerGroupId = 0;  //表情组ID
                if (uint.TryParse(name.Substring(0, 1), out stickerGroupId))
                {
                    Item_t_sticker_details stickerGroupConfig = Config_t_sticker_details.Singleton.GetConfig(stickerGroupId);
                    if (null != stickerGroupConfig)
                    {
                        stickerId = 0;
                        if (uint.TryParse(name.Remove(0, 1), out stickerId))
                        {
                            for (int i = 0; i < Config_t_sticker_details.Singleton.Array.Length; ++i)
                            {
                                if (Config_t_sticker_details.Singleton.Array[i].f_GroupID == stickerGroupId && Config_t_sticker_details.Singleton.Array[i].f_ID == stickerId)
                                    return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Appends one '\n' unless sb already ends with one. A builder of zero or one character is
        /// left unchanged, since len must be above 0.
        /// </summary>
        public static void EndLineSingle(ref StringBuilder s)
        {
            int len = s.Length - 1;
            if (len > 0)
            {
                if (!s[len].Equals('\n'))
                {
                    s.Append('\n');
                }
            }
        }
        /// <summary>
        /// Removes only a single leading '\n' and reports whether it did; the text after it is
        /// kept.
        /// </summary>
        public static bool RemoveFirstLine(ref StringBuilder s)
        {
            if (s.Length > 0)
            {
                if (s[0].Equals('\n'))
                {
                    s.Remove(0, 1);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Looks up the consumable item id for the horn type; any type without a case, such as
        /// HornType.Max, gives 0.
        /// </summary>
        public static uint GetHornID(HornType type)
        {
            uint itemid = 0;
            switch (type)
            {
                case HornType.SmallHorn:
                    itemid = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.SmallHorn);
                    break;
                case HornType.BigHorn:
                    itemid = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.BigHorn);
                    break;
                case HornType.GroupHorn:
                    itemid = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.GroupHorn);
                    break;
                case HornType.Master:
                    itemid = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.MasterHorn);
                    break;
            }
            return itemid;
        }
    }

    /// <summary>
    /// Inline emoticon found by CalculateSymbolSize. id and num come from CheckSymbolValid, name is
    /// the markup replaced in the text, and pos is the label-relative draw position.
    /// </summary>
    public class SymbolInfo
    {
        public uint id;
        public uint num;
        public Vector2 pos;
        public int index;
        public string name;
    }
    /// <summary>
    /// Inline sticker found by CalculateSymbolSize, with groupId and id from CheckStickerValid and
    /// the same meaning for name and pos as in SymbolInfo.
    /// </summary>
    public class StickerInfo
    {
        public uint groupId;
        public uint id;
        public Vector2 pos;
        public int index;
        public string name;
    }
}
