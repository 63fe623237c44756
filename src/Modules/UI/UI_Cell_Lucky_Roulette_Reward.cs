/*
 * Shows one reward box on the lucky roulette progress bar: SetInfo stores a reward tier, the
 * current spin count and whether the tier was claimed, then picks the box sprite and threshold
 * label. Clicking an unclaimed box either requests that tier's reward from the server or previews
 * it.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;

namespace Modules.UI
{
    /// <summary>
    /// 幸运转盘礼盒
    /// </summary>
    public class UI_Cell_Lucky_Roulette_Reward : MonoBehaviour
    {
        #region 成员

        /// <summary>
        /// 奖励图标
        /// </summary>
        [SerializeField] private UISprite m_BtnSprite;

        /// <summary>
        /// 礼盒数字
        /// </summary>
        [SerializeField] private UILabel m_LblNum;

        /// <summary>
        /// 奖励信息
        /// </summary>
        private Item_t_luckyroulette_reward m_Reward;

        /// <summary>
        /// 是否已领取
        /// </summary>
        private bool m_IsGet;

        /// <summary>
        /// 当前转盘次数
        /// </summary>
        private ushort m_CurNum;

        #endregion

        #region Unity 消息

        private void Awake()
        {
            // The click handler reads m_Reward, so SetInfo has to run before the box is clicked.
            UIEventListener.Get(m_BtnSprite.gameObject).onClick = OnClickBox;
        }

        #endregion

        #region 按钮事件

        private void OnClickBox(GameObject go)
        {
            // Clicks on a box that has already been claimed do nothing.
            if (!m_IsGet)
            {
                // 是否可领取
                if (m_CurNum >= m_Reward.f_CumulativeNum)
                {
                    // Once the count reaches f_CumulativeNum, the claim is sent by quest group;
                    // below it, the click opens a preview of the tier's items instead.
                    JallaRa.Network.Utility.CSingleton<ClientData.ClientActivity>.Singleton.SendMsgGetRouletteCountReward((byte)m_Reward.f_QuestGroup);
                }
                else
                {
                    // 预览
                    UI_ItemRewardPreviewWnd.Create(GameHelper.ParseItemList(m_Reward.f_Reward, true).ToArray());

                }

            }
        }

        #endregion

        #region 外部接口

        /// <summary>
        /// 设置信息
        /// </summary>
        /// <param name="reward"></param>
        /// <param name="curNum"></param>
        /// <param name="isGet"></param>
        public void SetInfo(Item_t_luckyroulette_reward reward, ushort curNum, bool isGet)
        {
            m_Reward = reward;
            m_IsGet = isGet;
            m_CurNum = curNum;

            // Claimed boxes show "box_open"; others use "box" plus the group number, so group 2
            // gives "box2".
            m_BtnSprite.spriteName = isGet ? "box_open" : string.Format("box{0}", m_Reward.f_QuestGroup.ToString());
            m_LblNum.text = reward.f_CumulativeNum.ToString();
        }

        #endregion


    }
}
