/*
 * A modal prompt box driven by messenger events. Two show events share ShowMessageBox; one
 * currency event runs ShowMessageBox and then RefreshCurrency; another currency event has its own
 * layout logic, which adds an Ad button. Each show first clears the stored OK and cancel callbacks
 * and the countdown flag, then fills the title, the content and a button layout chosen by
 * MsgBoxType. The content is either the text label or a GameObject passed in by the caller. The
 * type is kept in currentBoxType, so the close button and the background can later choose which
 * callback to run.
 */
using ClientData;
using Common;
using Common.Messenger;
using System;
using UnityEngine;

namespace Modules.UI
{
    public class UI_MessageBoxWnd : MonoBehaviour
    {
        /// <summary>
        /// UI根节点
        /// </summary>
        [SerializeField]
        private GameObject m_Root = null;

        /// <summary>
        /// 只有确定的ROOT
        /// </summary>
        [SerializeField]
        private GameObject m_OnlyOKRoot = null;
        /// <summary>
        /// 有确定和取消的ROOT
        /// </summary>
        [SerializeField]
        private GameObject m_OKAndCancelRoot = null;

        /// <summary>
        /// 只有确定的按钮
        /// </summary>
        [SerializeField]
        private GameObject m_BtnOnlyOK = null;
        /// <summary>
        /// 确定的按钮
        /// </summary>
        [SerializeField]
        private GameObject m_BtnOK = null;
        /// <summary>
        /// 取消的按钮
        /// </summary>
        [SerializeField]
        private GameObject m_BtnCancel = null;

        /// <summary>
        /// Ad button, shown only by ShowMessageBoxAndCurrency for MsgBoxType.Ad; its open-state
        /// callback swaps it with the cancel button.
        /// </summary>
        [SerializeField]
        private UI_AdWnd m_BtnAd = null;

        /// <summary>
        /// 关闭提示框的按钮
        /// </summary>
        [SerializeField]
        private GameObject m_Close = null;

        /// <summary>
        /// 内容
        /// </summary>
        [SerializeField]
        private UILabel m_Content = null;
        /// <summary>
        /// 标题
        /// </summary>
        [SerializeField]
        private UILabel m_Tip = null;

        /// <summary>
        /// 货币图标
        /// </summary>
        [SerializeField]
        private UISprite m_Currency = null;

        /// <summary>
        /// 自定义内容
        /// </summary>
        [SerializeField]
        private Transform m_CustomContent = null;

        /// <summary>
        /// Panel shown only for MsgBoxType.ScrollTip; that type writes its text to ScrollTipContent
        /// and empties m_Content.
        /// </summary>
        [SerializeField]
        private Transform ScrollTip = null;

        [SerializeField]
        private UILabel ScrollTipContent = null;

        [SerializeField]
        private UITextureEx bg_new = null;

        /// <summary>
        /// OK label of the two-button layout; for OKAndCancelLeftTime, Update rewrites it every
        /// frame with the whole seconds left.
        /// </summary>
        [SerializeField]
        private UILabel lbl_ok_multiple = null;

        //点击空白处关闭
        [SerializeField]
        private GameObject m_grewBg = null;

        //确定回调
        private Common.Messenger.Callback m_OKCallBack = null;
        //取消回调
        private Common.Messenger.Callback m_CancelCallBack = null;

        /// <summary>
        /// Added to the glyph position computed in RefreshCurrency to nudge the currency icon, 20
        /// along x and 4 along y in the icon's local coordinates.
        /// </summary>
        public Vector2 offsetPos = new Vector2(20, 4);

        //自定义字体颜色
        const string m_FontColorNew = "[3C7ACF]{0}[-]";

        /// <summary>
        /// Type of the box now shown; ClickGrewBg and ClickCloseBtn read it to decide which
        /// callback a dismissal runs.
        /// </summary>
        MsgBoxType currentBoxType;

        /// <summary>
        /// Hides the box until a show event arrives, routes both OK buttons to ClickOK and
        /// subscribes to the messenger events. OnDestroy removes each subscription with the same
        /// event name and type arguments, so the two lists must stay in step.
        /// </summary>
        private void Awake()
        {
            bg_new.SetMainTexture("CommonTex", "panel_bg_new");
            m_Root.SetActive(false);

            UIEventListener.Get(m_BtnOK).onClick = ClickOK;
            UIEventListener.Get(m_BtnCancel).onClick = ClickCancel;
            UIEventListener.Get(m_BtnOnlyOK).onClick = ClickOK;
            UIEventListener.Get(m_Close).onClick = ClickCloseBtn;
            UIEventListener.Get(m_grewBg).onClick = ClickGrewBg;

            Messenger<MsgBoxType, string, string, Common.Messenger.Callback, Common.Messenger.Callback, GameObject>.AddListener("ShowMsgBox", ShowMessageBox);
            Messenger<MsgBoxType, string, string, Common.Messenger.Callback, Common.Messenger.Callback, GameObject>.AddListener("ShowMsgBox_New", ShowMessageBoxNew);
            Messenger<MsgBoxType, string, MallCurrencyType, Common.Messenger.Callback, Common.Messenger.Callback>.AddListener("ShowMsgBoxNewAndCurrency", ShowMessageBoxNewAndCurrency);
            Messenger<MsgBoxType, string, MallCurrencyType, Common.Messenger.Callback, Common.Messenger.Callback>.AddListener("ShowMsgBoxAndCurrency", ShowMessageBoxAndCurrency);
            Messenger.AddListener("HideMsgBoxImmediate", HideMessageBoxImmediate);
            // Ad results come in here; only the catch-sprite type closes the box.
            Messenger<EADType>.AddListener("Str_ActivityADRes", ActivityADRes);
        }
        private void OnDestroy()
        {
            Messenger<MsgBoxType, string, string, Common.Messenger.Callback, Common.Messenger.Callback, GameObject>.RemoveListener("ShowMsgBox", ShowMessageBox);
            Messenger<MsgBoxType, string, string, Common.Messenger.Callback, Common.Messenger.Callback, GameObject>.RemoveListener("ShowMsgBox_New", ShowMessageBoxNew);
            Messenger<MsgBoxType, string, MallCurrencyType, Common.Messenger.Callback, Common.Messenger.Callback>.RemoveListener("ShowMsgBoxNewAndCurrency", ShowMessageBoxNewAndCurrency);
            Messenger<MsgBoxType, string, MallCurrencyType, Common.Messenger.Callback, Common.Messenger.Callback>.RemoveListener("ShowMsgBoxAndCurrency", ShowMessageBoxAndCurrency);
            Messenger.RemoveListener("HideMsgBoxImmediate", HideMessageBoxImmediate);
            Messenger<EADType>.RemoveListener("Str_ActivityADRes", ActivityADRes);
        }

        /// <summary>
        /// Pure forwarder, so ShowMsgBox and ShowMsgBox_New behave the same.
        /// </summary>
        private void ShowMessageBoxNew(MsgBoxType type, string tip, string content, Common.Messenger.Callback ok, Common.Messenger.Callback cancel, GameObject customContent)
        {
            ShowMessageBox(type, tip, content, ok, cancel, customContent);
        }

        /// <summary>
        /// No title is passed, so ShowMessageBox falls back to "Hint". RefreshCurrency must run
        /// second: ShowMessageBox writes plain content and hides m_Currency at its end, and
        /// RefreshCurrency then overwrites the text and shows the icon again.
        /// </summary>
        private void ShowMessageBoxNewAndCurrency(MsgBoxType type, string content, MallCurrencyType currencyType, Common.Messenger.Callback ok, Common.Messenger.Callback cancel)
        {
            ShowMessageBoxNew(type, "", content, ok, cancel, null);
            RefreshCurrency(content, currencyType);
        }

        private void ShowMessageBox(MsgBoxType type, string tip, string content, Common.Messenger.Callback ok, Common.Messenger.Callback cancel, GameObject customContent)
        {
            // Resetting the callbacks and the countdown first keeps the previous box's callbacks
            // or timer from acting on this one.
            currentBoxType = type;
            CleanCallBack();
            m_IsLeftTimeType = false;
            ScrollTip.gameObject.SetActive(type == MsgBoxType.ScrollTip);
            //设置tip
            if (string.IsNullOrEmpty(tip))
            {
                m_Tip.text = Localization.Get("Hint");
            }
            else
            {
                m_Tip.text = tip;
            }

            //设置内容
            if (customContent == null)
            {
                m_Content.cachedGameObject.SetActive(true);

                m_CustomContent.gameObject.SetActive(false);
                m_Content.text = string.Format(m_FontColorNew, content);
            }
            else
            {
                // Custom content path: the caller's GameObject takes the place of the text label.
                m_CustomContent.gameObject.SetActive(true);
                //销毁之前生成的内容
                if (m_CustomContent.childCount > 0)
                {
                    // Only the first existing child is removed. Unity's Destroy takes effect at
                    // the end of the frame, so the old child is still counted in childCount until
                    // then.
                    UnityEngine.Object.Destroy(m_CustomContent.GetChild(0).gameObject);
                }
                m_Content.cachedGameObject.SetActive(false);

                customContent.SetActive(true);
                // With worldPositionStays set to false, the object keeps its local transform
                // values under the new parent; it is then centred.
                customContent.transform.SetParent(m_CustomContent, false);
                customContent.transform.localPosition = Vector3.zero;
            }

            // OnlyOK: a single OK button, and no cancel callback is stored.
            if (MsgBoxType.OnlyOK == type)
            {
                m_OKCallBack = ok;
                m_OnlyOKRoot.SetActive(true);
                m_OKAndCancelRoot.SetActive(false);
            }
            else if (MsgBoxType.None == type)
            {
                // None: no buttons at all. The close button dismisses it and runs OK; a background
                // tap dismisses it and runs nothing.
                m_OKCallBack = ok;
                m_OnlyOKRoot.SetActive(false);
                m_OKAndCancelRoot.SetActive(false);
            }
            else if (MsgBoxType.ScrollTip == type)
            {
                // ScrollTip: the main label is cleared and the text goes into the scroll panel.
                // The OK button appears only when an OK callback was given.
                m_Content.text = "";
                ScrollTip.gameObject.SetActive(true);
                m_OKCallBack = ok;
                m_OnlyOKRoot.SetActive(m_OKCallBack != null);
                m_OKAndCancelRoot.SetActive(false);
                ScrollTipContent.text = string.Format(m_FontColorNew, content);
            }
            else
            {
                // Every other type, including OKAndCancel and OKAndCancelLeftTime, gets the
                // two-button layout and stores both callbacks; the Ad button stays hidden on this
                // path.
                m_OKCallBack = ok;
                m_CancelCallBack = cancel;
                m_OnlyOKRoot.SetActive(false);
                m_OKAndCancelRoot.SetActive(true);
                m_BtnCancel.SetActive(true);
                m_BtnAd.gameObject.SetActive(false);
                string lblOk = "";

                if (MsgBoxType.OKAndCancelLeftTime == type)
                {
                    m_IsLeftTimeType = true;
                    // The countdown starts at 20 seconds; Update decrements it and fires ClickOK
                    // when it runs out.
                    m_LeftTime = 20f;
                    // The first label formats 20 with the "确定{0}" key; from the next frame Update
                    // uses the "确定({0})" key instead.
                    lblOk = string.Format(Localization.Get("确定{0}"), m_LeftTime);
                }
                else
                {
                    m_IsLeftTimeType = false;
                    lblOk = Localization.Get("确定");
                }

                lbl_ok_multiple.text = lblOk;
            }
            // The currency variants show this icon themselves after this point.
            m_Currency.cachedGameObject.SetActive(false);
            m_Root.SetActive(true);
        }


        float m_LeftTime;
        /// <summary>
        /// True while the countdown runs, so that the auto-confirm fires only once when the time
        /// reaches zero.
        /// </summary>
        bool m_bLeftTime;
        /// <summary>
        /// Enables the countdown in Update; reset at the start of each show and cleared by ClickOK.
        /// </summary>
        bool m_IsLeftTimeType;

        /// <summary>
        /// Counts down only for OKAndCancelLeftTime. The label shows the truncated whole seconds:
        /// after a first frame of about 0.016 s, 19.98 shows as 19, and the final second shows 0.
        /// When the time reaches zero or below, m_bLeftTime lets ClickOK run once, and ClickOK also
        /// clears m_IsLeftTimeType, which stops the countdown.
        /// </summary>
        private void Update()
        {
            if (m_IsLeftTimeType)
            {
                if (m_LeftTime > 0)
                {
                    m_bLeftTime = true;
                    m_LeftTime -= Time.deltaTime;

                    lbl_ok_multiple.text = string.Format(Localization.Get("确定({0})"), (int)m_LeftTime);
                }
                else
                {
                    if (m_bLeftTime)
                    {
                        m_bLeftTime = false;
                        ClickOK(null);
                    }
                }
            }
        }

        /// <summary>
        /// 显示只有确定和取消按钮的提示框（带货币类型）
        /// </summary>
        /// <param name="type">按钮类型</param>
        /// <param name="content">提示的内容</param>
        /// <param name="currencyType">货币类型</param>
        /// <param name="ok">确定回调</param>
        /// <param name="cancel">取消回调</param>
        private void ShowMessageBoxAndCurrency(MsgBoxType type, string content, MallCurrencyType currencyType, Common.Messenger.Callback ok, Common.Messenger.Callback cancel)
        {
            // Uses the fixed "Hint" title and plain text with a currency icon. Unlike
            // ShowMessageBox it takes no custom content and has no ScrollTip layout, but it
            // handles MsgBoxType.Ad.
            m_Root.SetActive(true);
            currentBoxType = type;
            CleanCallBack();
            m_IsLeftTimeType = false;
            ScrollTip.gameObject.SetActive(false);

            //设置tip
            m_Tip.text = Localization.Get("Hint");

            //设置内容
            m_Content.cachedGameObject.SetActive(true);
            m_CustomContent.gameObject.SetActive(false);
            // Writes the content, then places and shows the currency icon; nothing later in this
            // method hides the icon again.
            RefreshCurrency(content, currencyType);

            if (MsgBoxType.OnlyOK == type)
            {
                m_OKCallBack = ok;
                m_OnlyOKRoot.SetActive(true);
                m_OKAndCancelRoot.SetActive(false);
            }
            else if (MsgBoxType.None == type)
            {
                m_OKCallBack = ok;
                m_OnlyOKRoot.SetActive(false);
                m_OKAndCancelRoot.SetActive(false);
            }
            else
            {
                // Types other than OnlyOK and None get both buttons and both callbacks; the Ad
                // button stays hidden unless the type is Ad.
                m_OKCallBack = ok;
                m_CancelCallBack = cancel;
                m_OnlyOKRoot.SetActive(false);
                m_OKAndCancelRoot.SetActive(true);
                m_BtnCancel.SetActive(true);
                m_BtnAd.gameObject.SetActive(false);

                if (MsgBoxType.Ad == type)
                {
                    // For Ad, UI_AdWnd reports through this callback whether the ad is open. True
                    // swaps the cancel button out for the ad button; false swaps them back.
                    m_BtnAd.gameObject.SetActive(true);
                    //通知广告广告更新
                    m_BtnAd.SetActionOpen((open) =>
                    {
                        m_BtnCancel.SetActive(!open);
                        m_BtnAd.gameObject.SetActive(open);
                    });
                }
            }

            m_Root.SetActive(true);
        }

        /// <summary>
        /// 刷新货币类型的位置偏移
        /// </summary>
        /// <param name="content"></param>
        /// <param name="currencyType"></param>
        private void RefreshCurrency(string content, MallCurrencyType currencyType)
        {
            //空格
            string space = "　　";
            //合成提示的完整内容
            content = string.Format(m_FontColorNew, content);
            //最后一个货币所在的位置
            int lastCurrencyIndex = content.LastIndexOf("####");
            // Converts the last marker's index in the formatted string into its index after
            // replacement. Each earlier "####" (four characters) becomes two full-width spaces, so
            // the index moves two places left for each earlier marker. Example:
            // "[3C7ACF]a####b####[-]" has its last marker at 14; the prefix "[3C7ACF]a####b"
            // becomes 12 characters long, so the index becomes 12.
            if (lastCurrencyIndex > 0) lastCurrencyIndex = content.Substring(0, lastCurrencyIndex).Replace("####", space).Length;
            //需要替换空格
            content = content.Replace("####", space);
            // The label text is set before processedText and UpdateNGUIText are read, because both
            // take their values from the label.
            m_Content.text = content;
            string processedText = m_Content.processedText;
            m_Content.UpdateNGUIText();
            // Fills mTempVerts with two vertices per printed character and mTempIndices with each
            // printed character's index in the string.
            NGUIText.PrintExactCharacterPositions(processedText, mTempVerts, mTempIndices);
            // Shifts the vertices by the label's offset, starting at vertex 0.
            m_Content.ApplyOffset(mTempVerts, 0);

            // Maps the marker's string index to its position among the printed characters, since
            // not every character of the string has an entry.
            for (int i = 0; i < mTempIndices.size; i++)
            {
                if (mTempIndices[i] == lastCurrencyIndex)
                {
                    lastCurrencyIndex = i;
                    break;
                }
            }
            // Uses the vertex pair of the printed character just before the marker: x comes from
            // its second vertex, and y is the midpoint of both. Example: position 4 reads vertices
            // 6 and 7.
            Vector2 pos;
            pos.x = mTempVerts[lastCurrencyIndex * 2 - 1].x;
            pos.y = (mTempVerts[lastCurrencyIndex * 2 - 2].y + mTempVerts[lastCurrencyIndex * 2 - 1].y) * 0.5f;
            m_Currency.cachedTransform.localPosition = pos + offsetPos;//位置微调
            m_Currency.spriteName = CommonClass.GetCurrencySpriteName(currencyType);
            m_Currency.cachedGameObject.SetActive(true);

            // The buffers are static and shared by every instance, so they are emptied after each
            // use.
            mTempVerts.Clear();
            mTempIndices.Clear();
        }

        /// <summary>
        /// Callbacks are cleared before hiding, so dismissing this way runs neither callback.
        /// </summary>
        private void HideMessageBoxImmediate()
        {
            CleanCallBack();
            m_Root.SetActive(false);
        }

        private void CleanCallBack()
        {
            m_OKCallBack = null;
            m_CancelCallBack = null;
        }

        /// <summary>
        /// Hides the box, stops any countdown, then runs OK; the stored callbacks stay assigned
        /// until the next show or hide resets them.
        /// </summary>
        private void ClickOK(GameObject go)
        {
            m_Root.SetActive(false);
            m_IsLeftTimeType = false;
            if (m_OKCallBack != null) m_OKCallBack();
        }

        /// <summary>
        /// The cancel callback runs before CleanCallBack, so it is still set when it is invoked.
        /// </summary>
        private void ClickCancel(GameObject go)
        {
            m_Root.SetActive(false);
            if (m_CancelCallBack != null) m_CancelCallBack();
            CleanCallBack();
        }

        private static BetterList<Vector3> mTempVerts = new BetterList<Vector3>();
        private static BetterList<int> mTempIndices = new BetterList<int>();

        /// <summary>
        /// Background tap: OnlyOK runs OK, OKAndCancel runs cancel, and every other type just
        /// closes.
        /// </summary>
        private void ClickGrewBg(GameObject go)
        {
            m_Root.SetActive(false);
            if (currentBoxType == MsgBoxType.OnlyOK)
            {
                if (m_OKCallBack != null)
                    m_OKCallBack();
            }
            else if (currentBoxType == MsgBoxType.OKAndCancel)
            {
                if (m_CancelCallBack != null)
                    m_CancelCallBack();
            }

            CleanCallBack();
        }


        /// <summary>
        /// Close button: OKAndCancel runs cancel, and OnlyOK and None run OK. Any other type closes
        /// without a callback.
        /// </summary>
        private void ClickCloseBtn(GameObject go)
        {
            m_Root.SetActive(false);
            if (currentBoxType == MsgBoxType.OKAndCancel)
            {
                if (m_CancelCallBack != null)
                    m_CancelCallBack();
            }
            else if (currentBoxType == MsgBoxType.OnlyOK || currentBoxType == MsgBoxType.None)
            {
                if (m_OKCallBack != null)
                    m_OKCallBack();
            }
            CleanCallBack();
        }

        /// <summary>
        /// Only EADType_CatchSprite closes the box, through ClickCancel, so the stored cancel
        /// callback runs.
        /// </summary>
        private void ActivityADRes(EADType type)
        {
            if (EADType.EADType_CatchSprite == type)
            {
                ClickCancel(null);
            }
        }
    }
}
