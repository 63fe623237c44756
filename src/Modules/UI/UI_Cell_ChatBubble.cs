/*
 * Shows one chat message as a bubble whose text, inline symbols, stickers and skin are rebuilt on
 * every Show call. Show filters the text, has ChatCommonDef lay it out, fills pooled symbol and
 * sticker cells under the label, then calls RefreshBubbleById to fit the label and pick a skin
 * from the beautify-bubble config, and PlayOpenAnim to run the scale tween. PlayOpenAnim starts a
 * 5-second timer that calls HideChatBubble, which plays the position and alpha tweens and starts a
 * 0.5-second timer that calls Hide. The two timer fields are shared by these steps, and ClearTimer
 * empties them before each new timer and when the object is destroyed.
 */
using System; using GameHelper = JallaRa.GameHelper;
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using Common;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_ChatBubble : MonoBehaviour
    {
        [SerializeField]
        private UILabel lblContent;
        [SerializeField]
        private GameObject bubbleObj;
        [SerializeField]
        private GameObject prefabSymbol;
        [SerializeField]
        private GameObject prefabSticker;
        [SerializeField]
        private UISprite chatBubbleText;
        [SerializeField]
        private UISprite[] chatBubbleFrame;
        /// <summary>
        /// Anchor widgets for bubble type 4: one effect instance is placed on each, and those named
        /// "RightTop" or "LeftBottom" are mirrored.
        /// </summary>
        [SerializeField]
        private UIWidget[] m_EffectPos;
        /// <summary>
        /// Effect asset for bubble type 4, captured by the load callback in RefreshBubbleById.
        /// </summary>
        private EffectAssetItem effect;
        /// <summary>
        /// Cell pools that only grow, to the largest count any message has needed; cells beyond the
        /// current message's count are hidden, not removed.
        /// </summary>
        private List<UI_Cell_ChatSymbol> m_ListSymbol = new List<UI_Cell_ChatSymbol>();
        private List<UI_Cell_ChatSticker> m_ListSticker = new List<UI_Cell_ChatSticker>();
        /// <summary>
        /// Effect instances made by the type-4 load callback; ClearEffects and Hide destroy them
        /// and empty the list.
        /// </summary>
        private List<GameObject> m_ListEffect = new List<GameObject>();

        private const int BUBBLE_CHATTEXT_WIDTHOFFSET = 30;
        private const int BUBBLE_CHATTEXT_HEIGHTOFFSET = 20;
        /// <summary>
        /// Label width used while the text is laid out, so lines wrap at 370 before the label is
        /// shrunk to its printed width.
        /// </summary>
        private const int MAX_CONTENT_SIZE = 370;
        /// <summary>
        /// Lower bound on the label width after it is shrunk to its printed width.
        /// </summary>
        private const int MIN_CONTENT_SIZE = 40;

        private TweenAlpha ta;
        private TweenPosition tp;
        private TweenScale ts;
        /// <summary>
        /// Each getter fetches its tween from bubbleObj on first use and caches it.
        /// </summary>
        private TweenAlpha TA { get { if (ta == null) { ta = bubbleObj.GetComponent<TweenAlpha>(); } return ta; } }
        private TweenPosition TP { get { if (tp == null) { tp = bubbleObj.GetComponent<TweenPosition>(); } return tp; } }
        private TweenScale TS { get { if (ts == null) { ts = bubbleObj.GetComponent<TweenScale>(); } return ts; } }

        /// <summary>
        /// playHideTimer starts the fade-out after 5 seconds, and hideTimer deactivates the bubble
        /// 0.5 seconds later; ClearTimer removes both.
        /// </summary>
        private Timer playHideTimer;
        private Timer hideTimer;

        /// 实例化特效Prefab
        private GameObject GetEffectObj(EffectAssetItem effect)
        {
            GameObject go = GameObject.Instantiate(effect.Prefab, lblContent.cachedTransform) as GameObject;
            return go;
        }

        /// 回收特效
        private void RecycleEffectCell(GameObject cell)
        {
            GameObject.Destroy(cell);
        }

        /// 回收全部特效
        private void ClearEffects()
        {
            // Destroys every tracked effect and empties the list, so effects from an earlier
            // message or an earlier load never pile up.
            for (int i = 0; i < m_ListEffect.Count; i++)
            {
                RecycleEffectCell(m_ListEffect[i]);
            }
            m_ListEffect.Clear();
        }

        public void Show(string content, uint id = 0)
        {
            gameObject.SetActive(true);
            // Resets the width RefreshBubbleById shrank for the previous message, so a short
            // earlier message does not force the new text to wrap narrowly.
            lblContent.width = MAX_CONTENT_SIZE;
            string strContent = content;
            string replace;
            // strContent is replaced in place with the filtered text; the out value and the return
            // value are not used.
            FilterSensitiveWords.IsContainSensitiveWords(ref strContent, out replace);
            StringBuilder strBuilder = new StringBuilder();
            List<SymbolInfo> symbolList = new List<SymbolInfo>();
            List<StickerInfo> stickerList = new List<StickerInfo>();
            // Fills strBuilder with the text to print, and fills the two lists with the symbols
            // and stickers found; the cells later apply each info's pos.
            ChatCommonDef.CalculateSymbolSize(lblContent, strContent, ref symbolList, ref stickerList, ref strBuilder);
            lblContent.text = strBuilder.ToString();

            // Adds cells only for the shortfall: with 2 pooled cells and 5 symbols, 3 are created,
            // and a later message with 1 symbol creates none and hides the other 4.
            for (int i = m_ListSymbol.Count; i < symbolList.Count; i++)
            {
                GameObject symbolObj = NGUITools.AddChild(lblContent.cachedGameObject, prefabSymbol);
                symbolObj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                m_ListSymbol.Add(symbolObj.GetComponent<UI_Cell_ChatSymbol>());
            }

            for (int i = m_ListSticker.Count; i < stickerList.Count; i++)
            {
                GameObject stickerObj = NGUITools.AddChild(lblContent.cachedGameObject, prefabSticker);
                stickerObj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                m_ListSticker.Add(stickerObj.GetComponent<UI_Cell_ChatSticker>());
            }
            UI_Cell_ChatSymbol symbol = null;
            // Walks the whole pool: the first symbolList.Count cells show this message's symbols
            // and the rest are hidden.
            for (int i = 0, iMax = m_ListSymbol.Count; i < iMax; i++)
            {
                symbol = m_ListSymbol[i];
                if (i < symbolList.Count)
                {
                    symbol.cachedTransform.parent = lblContent.cachedTransform;
                    symbol.Show(symbolList[i]);
                }
                else
                {
                    symbol.Hide();
                }

            }

            UI_Cell_ChatSticker sticker = null;
            // Set when any sticker shown for this message has type 2; RefreshBubbleById uses it to
            // decide whether to hide the text background.
            bool isDynamicSticker = false;
            for (int i = 0, iMax = m_ListSticker.Count; i < iMax; i++)
            {
                sticker = m_ListSticker[i];
                if (i < stickerList.Count)
                {
                    sticker.cachedTransform.parent = lblContent.cachedTransform;
                    sticker.Show(stickerList[i]);
                }
                else
                {
                    sticker.Hide();
                }

                // Only cells used by the current message are checked.
                if (i < stickerList.Count && sticker.GetStickerType() == 2)
                {
                    isDynamicSticker = true;
                    // Replaces the position that sticker.Show set for type 2 with the label's
                    // local position offset by (-20, -100).
                    sticker.cachedTransform.localPosition = lblContent.cachedTransform.localPosition + new Vector3(-20, -100, 0);
                }
            }
            RefreshBubbleById(id, symbolList.Count, isDynamicSticker);
            PlayOpenAnim();
        }

        void PlayOpenAnim()
        {
            // Position and alpha tweens are reset to their start values and stopped, so a bubble
            // that was fading out reopens in its start pose; only the scale tween plays.
            TP.ResetToBeginning();
            TP.enabled = false;
            TA.ResetToBeginning();
            TA.enabled = false;
            TS.ResetToBeginning();
            TS.PlayForward();

            // Cancels the pending timers first, so a new message shown while a bubble is visible
            // restarts the 5-second window and is not hidden by the old timer.
            ClearTimer();
            //五秒内关闭泡泡
            playHideTimer = TimerManager.AddTimerReturn(5, HideChatBubble);
        }

        private void HideChatBubble()
        {
            // Removes the 5-second timer that led here and any pending hide before the 0.5-second
            // timer is stored.
            ClearTimer();
            TP.ResetToBeginning();
            TP.PlayForward();
            TA.ResetToBeginning();
            TA.PlayForward();
            hideTimer = TimerManager.AddTimerReturn(0.5f, Hide);
        }

        void Hide()
        {
            // Destroys the effect instances and deactivates the bubble; the pooled symbol and
            // sticker cells stay under the label for reuse.
            for (int i = 0; i < m_ListEffect.Count; i++)
            {
                m_ListEffect[i].SetActive(false);
                RecycleEffectCell(m_ListEffect[i]);
            }
            m_ListEffect.Clear();
            ClearTimer();
            gameObject.SetActive(false);
        }

        private void ClearTimer()
        {
            if (playHideTimer != null)
            {
                TimerManager.Remove(playHideTimer);
                playHideTimer = null;
            }
            if (hideTimer != null)
            {
                TimerManager.Remove(hideTimer);
                hideTimer = null;
            }
        }

        void OnDestroy()
        {
            // Removes pending timers so their callbacks do not run on a destroyed object.
            ClearTimer();
        }

        /// <param name="isDynamicSticker">是否为动态表情</param>
        private void RefreshBubbleById(uint id, int symbolCount, bool isDynamicSticker)
        {
            // Destroys effects from the previous skin, then shrinks the label to its printed
            // width: a printed width of 120.7 gives 120, and 15 is raised to 40.
            ClearEffects();
            var vec2 = lblContent.printedSize;
            lblContent.width = (int)vec2.x;
            if (lblContent.width < MIN_CONTENT_SIZE)
            {
                lblContent.width = MIN_CONTENT_SIZE;
            }
            // Finds the config row whose f_Index equals id; its fields are read only when id is
            // not 0.
            Item_t_beautify_bubble itemData = Array.Find(Config_t_beautify_bubble.Singleton.Array, (Item_t_beautify_bubble a) => { return a.f_Index == id; });
            // The background is hidden only when a type-2 sticker is present and there are no
            // symbols; the text itself is not taken into account.
            if (isDynamicSticker && symbolCount == 0)//1个表情时，不显示背景
            {
                chatBubbleText.gameObject.SetActive(false);
            }
            else
            {
                chatBubbleText.gameObject.SetActive(true);
            }
            // Starts as the background's widget; a matching frame slot below switches it to that
            // frame's widget.
            UIWidget widget = chatBubbleText.GetComponent<UIWidget>();

            // Id 0 uses the default background with fixed margins around the label and hides every
            // frame.
            if (id == 0)
            {
                chatBubbleText.spriteName = "ChatBubble/ChatBubbleText_Lv0";
                widget.bottomAnchor.Set(0f, -7 );
                widget.leftAnchor.Set(0f, -23f );
                widget.rightAnchor.Set(1f, 13f);
                widget.topAnchor.Set(1f, 14 );
                for (int i = 0; i < chatBubbleFrame.Length; i++)
                {
                    chatBubbleFrame[i].gameObject.SetActive(false);
                }
            }
            else
            {
                chatBubbleText.spriteName = "ChatBubble/" + itemData.f_BgName;
                // Type 4 creates the effect here; the frame loop creates it again before loading
                // when chatBubbleFrame has a fourth slot.
                if (itemData.f_BubbleType == 4)//这个类型是由一个背景和一个特效组成
                {
                    effect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_ChatWindow, itemData.f_TopName);
                }
                // Type 5 uses f_Resource as the whole sprite name, without the "ChatBubble/"
                // prefix, and wider fixed margins; no frame slot matches it.
                if (itemData.f_BubbleType == 5)
                {
                    chatBubbleText.spriteName = itemData.f_Resource;
                    widget.leftAnchor.Set(0f, -73f);
                    if (lblContent.width < 35)
                    {
                        widget.rightAnchor.Set(1f, lblContent.printedSize.x + 38f);
                    }
                    else
                    {
                        widget.rightAnchor.Set(1f, 73f);
                    }
                    widget.bottomAnchor.Set(0f, -55);
                    widget.topAnchor.Set(1f, 68f);
                        
                }

                // Frame slot i serves bubble type i + 1. The matching slot resets the background's
                // margins, shows the frame with sprite f_TopName, and moves widget to the frame,
                // so the type branches below anchor the frame.
                for (int i = 0; i < chatBubbleFrame.Length; i++)
                {
                    if (itemData.f_BubbleType == (uint)(i + 1))
                    {
                        widget.leftAnchor.Set(0f, -16f);
                        widget.rightAnchor.Set(1f, 23);
                        widget.bottomAnchor.Set(0f, -10);
                        widget.topAnchor.Set(1f, 16f);
                        chatBubbleFrame[i].gameObject.SetActive(true);
                        chatBubbleFrame[i].spriteName = "ChatBubble/" + itemData.f_TopName;
                        widget = chatBubbleFrame[i].GetComponent<UIWidget>();
                        // The sprite's atlas data gives its native size plus padding, used by
                        // types 1 and 2.
                        UISpriteData data = chatBubbleFrame[i].GetAtlasSprite();
                        if (itemData.f_BubbleType == 1)//边框上下弹性（背部只扩充边框上下）
                        {
                            // Type 1: the first two values of f_BubblePos are horizontal offsets
                            // from the target's right edge. The height is fixed at the native
                            // height times pixelSize, so height 30, padding 2 and 2, and pixelSize
                            // 1 give 34.
                            float[] posList = GameHelper.ParseFloatArray(itemData.f_BubblePos);
                            widget.leftAnchor.Set(1, posList[0]);
                            widget.rightAnchor.Set(1, posList[1]);
                            widget.bottomAnchor.Set(0, -10);
                            widget.topAnchor.Set(1, 16);
                            int height = Mathf.RoundToInt(chatBubbleFrame[i].pixelSize * (data.height + data.paddingTop + data.paddingBottom));
                            chatBubbleFrame[i].height = height;                         
                        }
                        else if (itemData.f_BubbleType == 2)//左右弹性
                        {
                            // Type 2: the width is fixed at the native width, and the frame is
                            // centred on the target's right edge; a width of 60 gives offsets of
                            // -30 and +30.
                            int width = Mathf.RoundToInt(chatBubbleFrame[i].pixelSize * (data.width + data.paddingLeft + data.paddingRight));
                            chatBubbleFrame[i].width = width;
                            widget.leftAnchor.Set(1, -width / 2f);
                            widget.rightAnchor.Set(1, width / 2f);
                            widget.bottomAnchor.Set(0, -14);
                            widget.topAnchor.Set(1, 20);
                        }
                        else if (itemData.f_BubbleType == 3)//自适应文字长短类型
                        {
                            // Type 3: four values from f_BubblePos give the left, right, bottom
                            // and top offsets, so the frame stretches with the text; at least four
                            // values must be present.
                            float[] posList = GameHelper.ParseFloatArray(itemData.f_BubblePos);
                            widget.leftAnchor.Set(0, posList[0]);
                            widget.rightAnchor.Set(1, posList[1]);
                            widget.bottomAnchor.Set(0, posList[2]);
                            widget.topAnchor.Set(1, posList[3]);
                        }
                        else if (itemData.f_BubbleType == 4)//边框为特效（边框只能没有背景），边框上
                        {
                            effect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_ChatWindow, itemData.f_TopName);
                            // The callback first clears any effects, so a reload does not
                            // duplicate them, then creates one instance on each m_EffectPos
                            // widget.
                            effect.Load(() => 
                            {
                                ClearEffects();
                                //添加特效
                                for (int j = 0; j < m_EffectPos.Length; j++)
                                {
                                    // Created under the label, then moved to the position widget
                                    // with zero position and unit scale.
                                    GameObject effectObj = GetEffectObj(effect);
                                    effectObj.transform.parent = m_EffectPos[j].transform;
                                    effectObj.name = "effecttxBubble";
                                    effectObj.transform.localPosition = Vector3.zero;
                                    effectObj.transform.localScale = Vector3.one;
                                    effectObj.SetActive(true);
                                    m_ListEffect.Add(effectObj);
                                    // A 180° turn about Y mirrors the effect at these two corners.
                                    if (m_EffectPos[j].name == "RightTop" || m_EffectPos[j].name == "LeftBottom")
                                    {
                                        effectObj.transform.localRotation = Quaternion.Euler(0, 180, 0);
                                    }
                                }
                            });
                           
                        }
                    }
                    else
                    {
                        chatBubbleFrame[i].gameObject.SetActive(false);
                    }
                
                }
            }
        }
    }
}
