/*
 * Runs the PC forgotten-password flow as three panels in sequence: check the user name, answer two
 * security questions, then set a new password. A successful name check fetches the user's
 * questions; with at least two, the question panel shows the first question and a random second
 * one. The answers are sent with the chosen question ids. A LoginBack reply supplies a token that
 * the final SecurityPassword request must carry. The question ids live in info1 and info2, which
 * the popup handlers, the question fetch and the confirm click all share. Back and close both
 * return to the login window.
 */
using Common;
using ClientData;

namespace Modules.UI
{
    using System.Collections.Generic;
    using Localization = global::Localization;
    using static Drarito.Sdk;
    using UnityEngine;
    using JallaRa.Network.Utility;

    public class UI_MissPassWordCtrl_PC : MonoBehaviour
    {
        [SerializeField]
        public GameObject m_Back = null;
        [SerializeField]
        public GameObject m_Close = null;
        [SerializeField]
        public UIInput m_Account = null;
        public GameObject m_BtnCheckUserId = null;

        [SerializeField]
        public GameObject m_LoginWnd = null;
        [SerializeField]
        public GameObject m_MissPasswordWnd = null;
        [SerializeField]
        public GameObject m_CheckUserIdWnd = null;
        [SerializeField]
        public GameObject m_VerificationQuestionWnd = null;

        [SerializeField]
        private UIPopupList _popupList1 = null;
        [SerializeField]
        private UIPopupList _popupList2 = null;

        [SerializeField]
        public UILabel m_Question1 = null;
        [SerializeField]
        public UILabel m_Question2 = null;
        [SerializeField]
        public UIInput m_Answer1 = null;
        [SerializeField]
        public UIInput m_Answer2 = null;

        [SerializeField]
        public GameObject m_BtnConfim = null;


        [SerializeField]
        public GameObject m_setNewPasswordWnd = null;
        [SerializeField]
        public UIInput Input_NewPassword = null;
        [SerializeField]
        public UIInput Input_ConfimPassword = null;
        [SerializeField]
        public GameObject Btn_SetNewPassword = null;

        /// <summary>
        /// Ids of the questions currently shown; they are copied into info1 and info2 whenever they
        /// change.
        /// </summary>
        private int QuestionId1 = 0;
        private int QuestionId2 = 0;

        /// <summary>
        /// Questions from the last fetch. The popup handlers index into it by the popup item's
        /// position.
        /// </summary>
        List<QuestionGetBack> _questionInfo = null;

        /// <summary>
        /// Reused across confirm clicks. Only Answer and QuestionId are overwritten, and both items
        /// go into a fresh list each time.
        /// </summary>
        QuestionAnswerItem info1 = new QuestionAnswerItem();
        QuestionAnswerItem info2 = new QuestionAnswerItem();

        /// <summary>
        /// Token from the question check that SecurityPassword needs. It stays empty until
        /// ValidatedPassword runs.
        /// </summary>
        string confimPasswordToken = "";
        private void Awake()
        {
            // Every Awake starts the flow at the user-name check.
            m_CheckUserIdWnd.SetActive(true);
            m_VerificationQuestionWnd.SetActive(false);
            m_setNewPasswordWnd.SetActive(false);

            UIEventListener.Get(m_Back).onClick = ClickBtnBack;
            UIEventListener.Get(m_Close).onClick = ClickBtnClose;
            UIEventListener.Get(m_BtnCheckUserId).onClick = ClickBtnBtnCheckUserId;
            UIEventListener.Get(m_BtnConfim).onClick = ClickBtnBtnConfim;
            UIEventListener.Get(Btn_SetNewPassword).onClick = ClickSetNewPasswordBtn; 
        }

        void Start()
        {
            // Picking a popup entry shows its localized text and maps the entry's position in
            // items to the same position in _questionInfo, so the popup items must follow the
            // fetched question order. A value not found in items gives index -1, which throws.
            EventDelegate.Add(_popupList1.onChange, () =>
            {
                m_Question1.text = Localization.Get(_popupList1.value);
                int index = _popupList1.items.IndexOf(_popupList1.value);
                QuestionId1 = _questionInfo[index].QuestionId;
                info1.QuestionId = QuestionId1;
            });

            EventDelegate.Add(_popupList2.onChange, () =>
            {
                m_Question2.text = Localization.Get(_popupList2.value);
                int index = _popupList2.items.IndexOf(_popupList2.value);
                QuestionId2 = _questionInfo[index].QuestionId;
                info2.QuestionId = QuestionId2;
            });
        }

        void ClickBtnBtnConfim(GameObject go) {
            List<QuestionAnswerItem> info = new List<QuestionAnswerItem>();
            info1.Answer = m_Answer1.value;
            info2.Answer = m_Answer2.value;
            info.Add(info1);
            info.Add(info2);
            Drarito.Sdk.SendVerificationQuestion questions = new Drarito.Sdk.SendVerificationQuestion();
            questions.QuestionAnswer = info;
            questions.UserName = m_Account.value;

            // A LoginBack reply goes to ValidatedPassword, and any generic reply goes to
            // GenericReturn.
            Drarito.DraritoSdkMsg.CreateInstance().VerificationQuestion(questions, ValidatedPassword, GenericReturn);
        }

        /// <summary>
        /// A null reply leaves the question panel open.
        /// </summary>
        void ValidatedPassword(LoginBack loginback) {
            if (loginback == null)
            {
                return;
            }
            confimPasswordToken = loginback.Token;
            m_VerificationQuestionWnd.SetActive(false);
            m_setNewPasswordWnd.SetActive(true);
        }
        
        /// <summary>
        /// Code 0 shows the reset-success tip; any other code shows the server's message.
        /// </summary>
        void GenericReturn(GenericReturn genericReturn) {
            if (genericReturn.Code == 0)
            {
                UIMessageMgr.ShowMessageTips("重置密码成功");
            }
            else
            {
                UIMessageMgr.ShowMessageTips(genericReturn.Message);
            }
        }
        
        void ClickBtnBtnCheckUserId(GameObject go) {
            Drarito.DraritoSdkMsg.CreateInstance().CheckUserName(m_Account.value, CheckCallBack);
        }

        /// <summary>
        /// Code 0 means the user name exists. Any other code shows the no-such-user tip and stays
        /// on this panel. Errors from the question fetch go to the empty GenericReturnBack.
        /// </summary>
        void CheckCallBack(GenericReturn msg) {
            if (msg.Code == 0)
            {
                Drarito.DraritoSdkMsg.CreateInstance().GetPartQuestion(m_Account.value, GetQuestionBack, GenericReturnBack);
            }
            else{
                UIMessageMgr.ShowMessageTips(Localization.Get("没有此用户名"));
            }
        }

        void GetQuestionBack(List<QuestionGetBack> questionGetBack) {
            _questionInfo = questionGetBack;
            // Fewer than two questions send the user back to the login window, because the confirm
            // step needs two answers.
            if (questionGetBack.Count < 2) {
                UIMessageMgr.ShowMessageTips("您未設定密保問題");
                m_LoginWnd.SetActive(true);
                m_MissPasswordWnd.SetActive(false);
                return;
            }
            else
            {
                m_CheckUserIdWnd.SetActive(false);
                m_VerificationQuestionWnd.SetActive(true);
            }

            m_Question1.text = questionGetBack[0].QuestionName;
            // The int overload of Random.Range excludes its upper bound. With two questions the
            // second is always index 1; with three or more it is index 1 or 2. Index 0 is always
            // the first question, so the two never coincide.
            int q2 = UnityEngine.Random.Range(1, Mathf.Min(3, questionGetBack.Count));
            m_Question2.text = questionGetBack[q2].QuestionName;
            QuestionId1 = questionGetBack[0].QuestionId;
            QuestionId2 = questionGetBack[q2].QuestionId;
            info1.QuestionId = QuestionId1;
            info2.QuestionId = QuestionId2;
        }

        public static void GenericReturnBack(GenericReturn genericReturn)
        {
        }

        //点击返回
        void ClickBtnBack(GameObject go)
        {
            m_LoginWnd.SetActive(true);
            m_MissPasswordWnd.SetActive(false);
        }
        //关闭
        void ClickBtnClose(GameObject go)
        {
            m_LoginWnd.SetActive(true);
            m_MissPasswordWnd.SetActive(false);
        }

        void ClickSetNewPasswordBtn(GameObject go)
        {
            string newPassword = Input_NewPassword.value;
            string confimPassword = Input_ConfimPassword.value;
            // A mismatch shows a tip and sends nothing.
            if (newPassword != confimPassword)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("两次密码输入不一致"));
                return;
            }
            Drarito.DraritoSdkMsg.CreateInstance().SecurityPassword(m_Account.value, newPassword, confimPasswordToken, SetNewPasswordReturn);
        }

        /// <summary>
        /// Only a code 0 reply returns to the login window. Other codes leave the set-password
        /// panel open with no tip.
        /// </summary>
        void SetNewPasswordReturn(GenericReturn genericReturn)
        {
            if (genericReturn.Code == 0) {
                UIMessageMgr.ShowMessageTips(Localization.Get("重置密码成功"));
                m_LoginWnd.SetActive(true);
                m_setNewPasswordWnd.SetActive(false);
                m_MissPasswordWnd.SetActive(false);
            }
        }
    }
}
