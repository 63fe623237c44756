/*
 * Controls the task-over panel, with a confession balloon, a like button and a give-up button.
 * Each Show resets the balloon and re-enables the heart, then reads m_nLikedRole and compares it
 * with the match role and the local role to decide between showing the balloon and disabling the
 * heart. Clicks send give-up (after a confirm dialog) or like requests to ClientCouple, behind the
 * message-wait display.
 */
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    /// <summary>
    /// “任务结束界面的”告白气球、心形按钮控制器
    /// </summary>
    public class OverTaskNodeCtrl : MonoBehaviour
    {
        [SerializeField] GameObject tipNode; // 告白气球节点
        [SerializeField] UILabel tipsLbl;    // 告白气球文本

        [SerializeField] GameObject dropBtn;
        [SerializeField] GameObject heartBtn; //  "喜欢"按钮
        UISprite heartSpr;    // “喜欢” 按钮sprite 组件
        /// <summary>
        /// Gates OnClickHeartBtn; it is reset to true on each Show and cleared only when the liked
        /// role is the local player.
        /// </summary>
        bool hearBtnEnabled = true;

        GameObject obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj)
                {
                    obj = gameObject;
                }
                return obj;
            }
        }

        private void Start()
        {
            UIEventListener.Get(dropBtn).onClick = OnClickDropBtn;

            UIEventListener.Get(heartBtn).onClick = OnClickHeartBtn;
        }

        /// <summary>
        /// 显示
        /// </summary>
        public void Show()
        {
            tipNode.SetActive(false);

            // The sprite is fetched lazily here instead of in Start, so it is available even if
            // Show runs before Start.
            if (null == heartSpr)
            {
                heartSpr = heartBtn.GetComponent<UISprite>();
            }
            heartSpr.color = Color.white;
            hearBtnEnabled = true;
            // “喜欢” 按钮颜色
            uint likeId = CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_nLikedRole;
            // A liked role of 0 means no like is recorded, so the heart stays white and enabled
            // and the balloon stays hidden.
            if (likeId != 0)
            {
                // 我喜欢对方
                if (CSingleton<ClientCouple>.Singleton.CurrMeetInfo.m_nMatchRole == likeId)
                {
                    RefreshTips();
                }
                // 对方喜欢我
                else if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID == likeId)
                {
                    heartSpr.color = Color.black;
                    hearBtnEnabled = false;
                }
            }

            cachedGameObject.SetActive(true);
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// 刷新提示
        /// </summary>
        public void RefreshTips()
        {
            tipsLbl.text = Localization.Get("对方已对你心心相惜");
            tipNode.SetActive(true);
        }

        // 点击“放弃”按钮
        private void OnClickDropBtn(GameObject go)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("相逢不如偶遇，确定要放弃吗？"), () =>
            {
                UIMessageMgr.ShowMsgWait(true);

                //发送放弃请求
                CSingleton<ClientCouple>.Singleton.SendMsg_MeetGiveUp();
            });
        }

        // 点击“喜欢”按钮
        private void OnClickHeartBtn(GameObject go)
        {
            // The disabled state is enforced only by this flag; the button is still clickable and
            // only looks dark.
            if (!hearBtnEnabled)
            {
                return;
            }

            // 发送喜欢
            UIMessageMgr.ShowMsgWait(true);
            CSingleton<ClientCouple>.Singleton.SendMsg_Meet_Like();
        }
    }
}
