/*
 * Shows the diary-writing popup. On show it works out today's remaining posts as the configured
 * frequency minus ClientCouple.PublishCount. While typing it shows the input length as half its
 * width units. OK requires remaining posts and non-empty text, then sends a publish request,
 * either directly or after the tips window answers through "OnCoupleDiaryTipsRes". OnPublishRes
 * filters the text, posts it and broadcasts "OnPostCoupleDiarySuc" so the diary list reloads, and
 * every publish result closes the popup.
 */
using System;
using UnityEngine;
using Modules.UI;
using Common;
using Common.Messenger;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// UI_LoverDiaryWritingWnd
    /// 情侣日记 写日记界面
    /// </summary>
    public sealed class UI_LoverDiaryWritingWnd : UI_PopupWnd
    {
        /// <summary>
        /// Limit in displayed units; input is truncated at twice this many width units.
        /// </summary>
        private int maxChar = 30; //最大字符数

        [SerializeField] private UILabel lblLeftCount; //今日剩余记录次数
        [SerializeField] private UILabel lblCharCount; //输入字符数量
        [SerializeField] private UIInput inputContent; //输入框
        private uint leftCount; //剩余记录次数

        public static void CreateWnd()
        {
            UIManager.ShowUISync(UIFlag.ui_lover_diary, UIFlag.ui_lover_diary_writing, UIFlag.none, false, null, UIFlag.none);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_lover_diary_writing;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            Messenger<bool>.AddListener("OnCoupleDiaryTipsRes", OnTipsRes);
            Messenger<uint>.AddListener(ClientData.ClientCouple.str_CouplePublishRes, OnPublishRes);
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();

            EventDelegate.Add(inputContent.onChange, OnChangeInput);
            EventDelegate.Add(inputContent.onSubmit, OnSubmitInput);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<bool>.RemoveListener("OnCoupleDiaryTipsRes", OnTipsRes);
            Messenger<uint>.RemoveListener(ClientData.ClientCouple.str_CouplePublishRes, OnPublishRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            leftCount = 0;
            // leftCount stays 0 once the publish count reaches the frequency, so the subtraction
            // never goes below zero. Example: frequency 3 with 1 published leaves 2.
            if (Config_t_lovers_diary.Singleton.Array[0].f_Frequency >= CSingleton<ClientCouple>.Singleton.PublishCount)
            {
                leftCount = Config_t_lovers_diary.Singleton.Array[0].f_Frequency - CSingleton<ClientCouple>.Singleton.PublishCount;
            }
            lblLeftCount.text = leftCount.ToString();
            // Red shows that no posts remain today.
            lblLeftCount.color = leftCount == 0 ? new Color32(255, 0, 0, 255) : new Color32(50, 50, 50, 255);
            lblCharCount.text = string.Format("{0}/{1}", 0, maxChar);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        private void OnChangeInput()
        {
            // Truncates first, then counts Chinese characters as 2 and others as 1, and shows half
            // rounded down. Example: "ab中" counts 4 and shows 2/30, and "a" shows 0/30.
            inputContent.value = CommonFunc.GetStringByLength(inputContent.value, maxChar * 2);
            string stringValue = inputContent.value;
            int charCount = 0;
            for (int i = 0; i < stringValue.Length; i++)
            {
                if (CommonFunc.HasChinese(stringValue[i].ToString()))
                {
                    charCount += 2;
                }
                else
                {
                    charCount += 1;
                }
            }

            lblCharCount.text = string.Format("{0}/{1}", Mathf.Floor(charCount * 0.5f), maxChar);
        }

        /// <summary>
        /// On submit, sensitive words in the field are replaced with the filtered text.
        /// </summary>
        private void OnSubmitInput()
        {
            string content = inputContent.value;
            string badWords = string.Empty;
            //过滤敏感词
            if (FilterSensitiveWords.IsContainSensitiveWords(ref content, out badWords))
            {
                inputContent.value = content;
            }
        }

        /// <summary>
        /// Empty text does nothing; no remaining posts shows a tip instead.
        /// </summary>
        protected override void OnClickBtnOk(GameObject go)
        {
            if (leftCount == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("当日已无剩余记录次数"));
                return;
            }

            if (!string.IsNullOrEmpty(inputContent.value))
            {
                // A client setting decides whether the confirmation window appears; without it,
                // the post proceeds as if confirmed.
                if (CSingleton<ClientData.ClientSetting>.Singleton.IsOpenLoverDiaryTips())
                {
                    UI_LoverDiaryTipsWnd.CreateWnd();
                }
                else
                {
                    OnTipsRes(true);
                }
            }
        }

        private void OnTipsRes(bool isOK)
        {
            if (isOK)
            {
                CSingleton<ClientData.ClientCouple>.Singleton.SendMsgCouplePublish();
            }
        }

        /// <summary>
        /// An error code is shown and the popup closes without posting.
        /// </summary>
        private void OnPublishRes(uint msgCode)
        {
            if (msgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msgCode.ToString()));
                UIManager.HideUIWnd(UIID);
                return;
            }

            string content = inputContent.value;
            string badWords = string.Empty;
            //过滤敏感词
            if (FilterSensitiveWords.IsContainSensitiveWords(ref content, out badWords))
            {
                inputContent.value = content;
            }

            CSingleton<ClientData.ClientCouple>.Singleton.PostOneLoverDiary(content, delegate (string res)
            {
                // Success makes the diary window reload its list from page 1.
                if (string.IsNullOrEmpty(res))
                {//发表成功
                    Messenger.Broadcast("OnPostCoupleDiarySuc");
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("日记提交失败"));
                }
                UIManager.HideUIWnd(UIID);
            });
        }
    }
}
