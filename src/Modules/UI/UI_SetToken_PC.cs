/*
 * PC security-question setup, run after login. The window first asks for the account password and
 * sends it to the SDK's UpdateToken together with the stored uid and token. On success it switches
 * to the question panel and fetches the question list, which fills the three popup lists. Each
 * selection maps its list position back to a question id, which is kept in QuestionId1-3 and in
 * the matching answer item. Submitting rejects repeated ids, copies the current answers, adds the
 * token, uid and update token from ClientLogin, and posts everything. On success, or when the user
 * backs out, a login result is serialised to JSON and passed to the SDK's LoginCallback.
 */
#region 系统命名空间

using System;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Drarito;
using static Drarito.Sdk;
using UnityEngine;
using JallaRa.Network.Utility;

#endregion

namespace Modules.UI
{
    public class UI_SetToken_PC : MonoBehaviour
    {
        /// <summary>
        /// The three answer items are reused across submissions: popup changes set their question
        /// ids, and submit refreshes their answer text.
        /// </summary>
        private Drarito.Sdk.QuestionAnswerItem _answerItem1 = new Drarito.Sdk.QuestionAnswerItem();

        private Drarito.Sdk.QuestionAnswerItem _answerItem2 = new Drarito.Sdk.QuestionAnswerItem();

        private Drarito.Sdk.QuestionAnswerItem _answerItem3 = new Drarito.Sdk.QuestionAnswerItem();

        private void Awake()
        {
        }

        public void Start()
        {
            // The password check panel is shown first; the question panel appears only after the
            // password is accepted.
            m_CheckWnd.SetActive(true);
            m_SetTokenWnd.SetActive(false);

            Init();
            UIEventListener.Get(m_Back).onClick = ClickBtnBack;
            UIEventListener.Get(m_Close).onClick = ClickBtnClose;
            // 密码验证按钮
            UIEventListener.Get(m_BtnvalidationPassWord).onClick = ClickBtnValidationPassWord;

            UIEventListener.Get(m_BtnSubmitToken).onClick = ClickBtnSubmitToken;

            // The selected item's position indexes _questionInfo, which relies on the popup items
            // being added in the same order as that list, as ShowTokenInfo does; for example, if
            // the second entry is picked, index is 1 and QuestionId1 becomes
            // _questionInfo[1].QuestionId.
            EventDelegate.Add(_popupList1.onChange, () =>
            {
                m_Question1.text = Localization.Get(_popupList1.value);
                int index = _popupList1.items.IndexOf(_popupList1.value);
                QuestionId1 = _questionInfo[index].QuestionId;
                // The answer copied here is overwritten at submit with the field's latest value.
                _answerItem1.Answer = m_Ansnwer1.value;
                _answerItem1.QuestionId = QuestionId1;
            });
            EventDelegate.Add(_popupList2.onChange, () =>
            {
                m_Question2.text = Localization.Get(_popupList2.value);

                // The same position-to-id mapping as the first list, here for the second slot.
                int index = _popupList2.items.IndexOf(_popupList2.value);
                QuestionId2 = _questionInfo[index].QuestionId;
                _answerItem2.Answer = m_Ansnwer2.value;
                _answerItem2.QuestionId = QuestionId2;
            });
            EventDelegate.Add(_popupList3.onChange, () =>
            {
                m_Question3.text = Localization.Get(_popupList3.value);
                int index = _popupList3.items.IndexOf(_popupList3.value);
                QuestionId3 = _questionInfo[index].QuestionId;
                _answerItem3.Answer = m_Ansnwer3.value;
                _answerItem3.QuestionId = QuestionId3;
            });
        }

        private void ClickBtnSubmitToken(GameObject go)
        {
            // An untouched slot keeps the int default of 0, so leaving two popups unselected
            // counts as a repeat.
            int[] array = new int[] {QuestionId1, QuestionId2, QuestionId3};
            bool isRepeat = IsRepeat(array);
            if (isRepeat)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("密码问题重复"));
                return;
            }

            // Answers are read again here so that edits made after the last popup change are sent.
            _answerItem1.Answer = m_Ansnwer1.value;
            _answerItem2.Answer = m_Ansnwer2.value;
            _answerItem3.Answer = m_Ansnwer3.value;

            List<QuestionAnswerItem> questionAnswerItems = new List<QuestionAnswerItem>();
            questionAnswerItems.Add(_answerItem1);
            questionAnswerItems.Add(_answerItem2);
            questionAnswerItems.Add(_answerItem3);
            postInfo.QuestionAnswer = questionAnswerItems;
            // Token and UId come from the stored login. The question panel opens only from the
            // UpdateToken success callback, so this submit follows a successful password check.
            postInfo.Token = CSingleton<ClientLogin>.Singleton.LoginInfo.LoginBack.Token;
            postInfo.UId = CSingleton<ClientLogin>.Singleton.LoginInfo.LoginBack.UId;
            postInfo.UpdateToken = CSingleton<ClientLogin>.Singleton.UpdateTokenBack.UpdateToken;
            DraritoSdkMsg.CreateInstance().PostQuestion(postInfo, PostQuestionGenericReturn);
        }

        private void PostQuestionGenericReturn(GenericReturn callback)
        {
            // A code of 0 is treated as success. Any other code shows the SDK message and keeps
            // the question panel open.
            if (callback.Code == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("密保设置成功"));
                var Account = CSingleton<ClientLogin>.Singleton.LoginInfo.getLoginBack();
                m_SetTokenWnd.SetActive(false);
                loginWnd.SetActive(false);
                // Unlike PcLoginTo, this path sends the callback without saving the account or
                // calling setLoginBack.
                ClientData.DraritoSDKLoginRes draritoSDKLoginRes = new ClientData.DraritoSDKLoginRes()
                {
                    cuid = Account.UId,
                    cuname = Account.UserName,
                    channelid = "20", //"20受保护"
                    token = Account.Token,
                    idfa = "", //"用户邮箱"
                    email = ""
                };
                string jsonMessage = JsonUtility.ToJson(draritoSDKLoginRes);
                DraritoSDKManager.Singleton.DraritoSDK.LoginCallback(jsonMessage);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(callback.Message);
                m_SetTokenWnd.SetActive(true);
            }
        }


        // 检查数组重复元素
        public bool IsRepeat(int[] array)
        {
            // Each value is checked against those already seen, and the method returns at the
            // first one found again: {3,5,3} returns true at index 2, while {3,5,7} and an empty
            // array return false.
            Hashtable hashtable = new Hashtable();
            for (int i = 0; i < array.Length; i++)
                if (hashtable.Contains(array[i]))
                {
                    return true;
                }
                else
                {
                    hashtable.Add(array[i], array[i]);
                }

            return false;
        }

        private void Init()
        {
            m_Title.text = Localization.Get("验证密码");
            // The label shows the stored login's user name; the user only types the password.
            m_Account.text = CSingleton<ClientLogin>.Singleton.LoginInfo.LoginBack.UserName;
            // The search starts at the parent so this window's own GameObject is skipped.
            var obj = transform.parent.GetComponentInParent<Component>();
            // loginWnd is hidden later, when the security questions are saved.
            loginWnd = obj.gameObject;
        }

        /// <summary>
        /// 返回事件
        /// </summary>
        /// <param name="go"></param>
        private void ClickBtnBack(GameObject go)
        {
            // Back and Close both skip question setup: they hide this window and continue the
            // login with the stored account.
            m_thisWnd.SetActive(false);
            PcLoginTo();
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        /// <param name="go"></param>
        private void ClickBtnClose(GameObject go)
        {
            m_thisWnd.SetActive(false);
            PcLoginTo();
        }

        public void PcLoginTo()
        {
            LoginBack Account = CSingleton<ClientLogin>.Singleton.LoginInfo.getLoginBack();
            ClientData.DraritoSDKLoginRes draritoSDKLoginRes = new ClientData.DraritoSDKLoginRes()
            {
                cuid = Account.UId,
                cuname = Account.UserName,
                channelid = "20", //"20受保护"
                token = Account.Token,
            };

            // The stored login is given to the SDK manager and the account is saved before the
            // callback.
            DraritoSDKManager.setLoginBack(Account);

            // Saves whatever the password field holds at this moment, which is empty if the user
            // never typed in it.
            CSingleton<ClientLogin>.Singleton.SavePcAccount(CSingleton<ClientLogin>.Singleton.LoginInfo.LoginBack.UserName,
                m_Password.value);

            draritoSDKLoginRes.idfa = ""; //"用户邮箱"
            string jsonMessage = JsonUtility.ToJson(draritoSDKLoginRes);
            DraritoSDKManager.Singleton.DraritoSDK.LoginCallback(jsonMessage);
        }

        /// <summary>
        /// 密码验证按键
        /// </summary>
        /// <param name="go"></param>
        private void ClickBtnValidationPassWord(GameObject go)
        {
            // Sends the typed password with the current login's uid and token. Success goes to
            // UpdateTokenBack; failure only shows the message and leaves the check panel open.
            string id = CSingleton<ClientLogin>.Singleton.LoginInfo.LoginBack.UId;
            string pass = m_Password.value;
            string token = CSingleton<ClientLogin>.Singleton.LoginInfo.LoginBack.Token;

            DraritoSdkMsg.CreateInstance().UpdateToken(id, pass, token, UpdateTokenBack, UpdateTokenGenericReturn);
        }

        private void UpdateTokenBack(UpdateTokenBack updateTokenBack)
        {
            m_SetTokenWnd.SetActive(true);
            m_CheckWnd.SetActive(false);

            m_Title.text = Localization.Get("绑定密保");
            // Questions are fetched only after the password is accepted; a failure is logged and
            // shown through GenericReturnBack.
            DraritoSdkMsg.CreateInstance().GetQuestion(ShowTokenInfo, GenericReturnBack);

            Debug.Log("UpdateTokenBack--opentockenwindow");
        }

        private void UpdateTokenGenericReturn(GenericReturn genericReturn)
        {
            UIMessageMgr.ShowMessageTips(genericReturn.Message);
        }

        private void ShowTokenInfo(List<QuestionGetBack> questionGetBack)
        {
            // The new list is replaced at once, so _questionInfo ends up holding the list that was
            // passed in.
            _questionInfo = new List<QuestionGetBack>();
            _questionInfo = questionGetBack;
            int count = questionGetBack.Count;
            // Each question is added to all three popups in list order, which keeps popup
            // positions aligned with _questionInfo indexes.
            for (int i = 0; i < count; i++)
            {
                _popupList1.AddItem(questionGetBack[i].QuestionName);
                _popupList2.AddItem(questionGetBack[i].QuestionName);
                _popupList3.AddItem(questionGetBack[i].QuestionName);
            }
        }

        [SerializeField] public GameObject m_Back;

        [SerializeField] public GameObject m_Close;

        /// <summary>
        /// 登录账号
        /// </summary>
        [SerializeField] public UILabel m_Account;

        /// <summary>
        /// 账号密码
        /// </summary>
        [SerializeField] public UIInput m_Password;

        /// <summary>
        /// 密码验证按钮
        /// </summary>
        [SerializeField] public GameObject m_BtnvalidationPassWord;

        /// <summary>
        /// 提交密保按钮
        /// </summary>
        [SerializeField] public GameObject m_BtnSubmitToken;

        [SerializeField] public GameObject m_CheckWnd;
        [SerializeField] public GameObject m_SetTokenWnd;
        /// <summary>
        /// The object that Back and Close hide.
        /// </summary>
        [SerializeField] public GameObject m_thisWnd;

        [SerializeField] public UILabel m_Title;

        /// <summary>
        /// Public, but Init overwrites it in Start from the parent hierarchy.
        /// </summary>
        public GameObject loginWnd;

        [SerializeField] private UIPopupList _popupList1;
        [SerializeField] private UIPopupList _popupList2;
        [SerializeField] private UIPopupList _popupList3;

        /// <summary>
        /// 密保1Select
        /// </summary>
        [SerializeField] public UILabel m_Question1;

        /// <summary>
        /// 密保2Select
        /// </summary>
        [SerializeField] public UILabel m_Question2;

        /// <summary>
        /// 密保3Select
        /// </summary>
        [SerializeField] public UILabel m_Question3;

        /// <summary>
        /// 答案1Select
        /// </summary>
        [SerializeField] public UIInput m_Ansnwer1;

        /// <summary>
        /// 答案2
        /// </summary>
        [SerializeField] public UIInput m_Ansnwer2;

        /// <summary>
        /// 答案3
        /// </summary>
        [SerializeField] public UIInput m_Ansnwer3;

        /// <summary>
        /// Each stays 0 until its popup reports a selection.
        /// </summary>
        private int QuestionId1;
        private int QuestionId2;
        private int QuestionId3;

        /// <summary>
        /// 问题信息
        /// </summary>
        private List<QuestionGetBack> _questionInfo;

        /// <summary>
        /// Reused for every submission; each submit overwrites its question list, token, uid and
        /// update token.
        /// </summary>
        private SendQuestionPostBack postInfo = new SendQuestionPostBack();

        public static void GenericReturnBack(GenericReturn genericReturn)
        {
            // Logs the whole return as JSON before showing its message to the user.
            Debug.LogError(string.Format("GenericReturnBack :{0}", JsonUtility.ToJson(genericReturn)));
            UIMessageMgr.ShowMessageTips(genericReturn.Message);
        }
    }
}
