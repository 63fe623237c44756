/*
 * Shows an incoming dance invitation with a timed slider. InitInfo fills the sender's head icon,
 * shows both buttons and starts a ten-second countdown that Update drains each frame. Confirm and
 * cancel forward the sender's role ID to the room window, and a countdown reaching zero is handled
 * as a cancel. ShowCancelTips switches the same timer to a three-second notice, after which Update
 * calls Hide. The public InitInfo overload must be used first, because the window reference is set
 * only there.
 */
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_DanceBall_InviteDance : MonoBehaviour
    {
        [SerializeField]
        protected GameObject hide;

        [SerializeField]
        protected UISlider slider;

        [SerializeField]
        protected HeadItem headItem;

        [SerializeField]
        protected UILabel lblNick;

        [SerializeField]
        protected GameObject btnConfirm;

        [SerializeField]
        protected GameObject btnCancel;


        [HideInInspector]
        public bool isShow = false;

        [HideInInspector]
        public uint roleID;

        protected float cutDownTime = 10;

        /// <summary>
        /// Slider scale per second, so cutDownTime times this runs from about 1 down to 0: 10
        /// seconds times 0.1 gives 1.0, and the notice's 3 times 0.33 gives 0.99.
        /// </summary>
        protected float evertValue = 10 / 100f;

        protected bool isCutDown = false;

        private UI_DanceBall_RoomWnd wnd;

        protected bool isInvite = false;

        protected string strNick;

        protected bool isCancelInvite;

        void Awake()
        {
            UIEventListener.Get(btnConfirm).onClick = OnClickConfirm;
            UIEventListener.Get(btnCancel).onClick = OnClickCancel;
        }

        /// <summary>
        /// Destroying the cell while an invite is shown declines it through the same path as the
        /// cancel button.
        /// </summary>
        private void OnDestroy()
        {
            if (isShow)
            {
                OnClickCancel(null);
            }
        }

        protected virtual void OnClickConfirm(GameObject go)
        {
            wnd.AcceptInvite(roleID);
        }

        public virtual void OnClickCancel(GameObject go)
        {
            wnd.ReduceInvite(roleID);
        }

        public void InitInfo(uint roleID, string strNick, Sex_Type sex, uint headFrame, UI_DanceBall_RoomWnd wnd,
            bool isInvite)
        {
            this.wnd = wnd;
            InitInfo(roleID, strNick, sex, headFrame,isInvite);
        }

        protected void InitInfo(uint roleID, string strNick, Sex_Type sex, uint headFrame, bool isInvite)
        {
            this.roleID = roleID;
            this.isInvite = isInvite;
            this.strNick = strNick;

            evertValue = 10 / 100f;
            btnConfirm.SetActive(true);
            btnCancel.SetActive(true);
            isCutDown = true;
            cutDownTime = 10f;
            headItem.InitInfo(roleID, sex, headFrame);
            SetShow(true);
        }

        public void ShowCancelTips()
        {
            btnConfirm.SetActive(false);
            btnCancel.SetActive(false);
            // isCancelInvite makes the timer end in Hide instead of another decline; the buttons
            // are hidden so the notice cannot be answered.
            isCancelInvite = true;
            lblNick.text = string.Format(Localization.Get("[{0}]取消了邀请"), strNick);
            cutDownTime = 3;
            evertValue = 0.33f;
            roleID = 0;
            strNick = "";

        }

        void Update()
        {
            if (isCutDown)
            {
                cutDownTime -= Time.deltaTime;
                if (cutDownTime > 0)
                {
                    slider.value = cutDownTime * evertValue;
                    return;
                }

                // Timeout of a live invite stops the timer first, then declines it as if cancel
                // had been clicked.
                if (!isCancelInvite)
                {
                    isCutDown = false;
                    OnClickCancel(null);
                }
                else
                {
                    Hide();
                }
            }
        }

        public virtual void Hide()
        {
            roleID = 0;
            isCutDown = false;
            cutDownTime = 0;
            strNick = "";
            isCancelInvite = false;
            SetShow(false);
        }

        void SetShow(bool show)
        {
            isShow = show;
            HideObj(show);
        }

        /// <summary>
        /// The hide object appears only while the cell is shown and only for cells not set up with
        /// isInvite.
        /// </summary>
        public void HideObj(bool show)
        {
            hide.SetActive(show && !isInvite);
        }
    }
}
