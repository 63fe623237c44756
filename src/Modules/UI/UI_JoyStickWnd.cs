/*
 * Shows or hides the joystick node in response to four bool messages. A value of true hides it and
 * false shows it. The listeners are added in RegisterMessage and removed in RemoveMessage with the
 * same names and handler, so that a closed window gets no callbacks.
 */
using UnityEngine;
using Common;
using Common.Messenger;
using ClientData;
using UnityEngine.UI;


namespace Modules.UI
{
    public class UI_JoyStickWnd : UIWndBase
    {
        [SerializeField] private GameObject joyStickNode;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_joy_stick;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<bool>.AddListener("IsShowGodBlessUI", RefresJoyStatus);
            Messenger<bool>.AddListener("ChangeFollowTargetBone", RefresJoyStatus);
            Messenger<bool>.AddListener("IsShowFishUI", RefresJoyStatus);
            Messenger<bool>.AddListener("SetJoyStickShow", RefresJoyStatus);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            
            Messenger<bool>.RemoveListener("IsShowGodBlessUI", RefresJoyStatus);
            Messenger<bool>.RemoveListener("ChangeFollowTargetBone", RefresJoyStatus);
            Messenger<bool>.RemoveListener("IsShowFishUI", RefresJoyStatus);
            Messenger<bool>.RemoveListener("SetJoyStickShow", RefresJoyStatus);
            
        }

        private void RefresJoyStatus(bool isBlessing)
        {
            // The parameter is named for one message, but all four messages share this handler,
            // each with the same meaning: true hides the joystick.
            NGUITools.SetActive(joyStickNode,!isBlessing);

        }
        
        
    }
}
