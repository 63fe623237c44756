/*
 * Displays one group's row in the idol ranking list. Init fills in the name, the charm and call
 * totals, the rank supplied by the caller, the group logo and an optional debuff badge, using the
 * shared ClientIdol singleton. Clicking the row requests that group's battle history and clicking
 * the badge asks ClientIdol for debuff tips. Both use the group id stored by Init, so Init must
 * run before either click.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_IdolRankItem : MonoBehaviour
    {
        [SerializeField] private UITexture m_textureIcon;
        [SerializeField] private UILabel m_labelName;
        [SerializeField] private UILabel m_labelCharm;
        [SerializeField] private UILabel m_labelCall;
        [SerializeField] private UILabel m_labelNum;
        [SerializeField] private UISprite m_btnDebuff;

        /// <summary>
        /// Set by Init; every click handler reads its groupId.
        /// </summary>
        private JallaRa.IdolBattleGroupInfo m_item;

        private void Start()
        {
            UIEventListener.Get(gameObject).onClick = OnClickedShowBattleMessage;
            UIEventListener.Get(m_btnDebuff.cachedGameObject).onClick = OnClickDebuffTips;
        }

        public void Init(byte rank, JallaRa.IdolBattleGroupInfo item)
        {
            m_item = item;

            m_labelName.text = m_item.groupName;
            m_labelCharm.text = string.Format(Localization.Get("IdolAllCharmScore"), m_item.totalCharm);
            m_labelCall.text = string.Format(Localization.Get("IdolAllCallScore"), m_item.totalScore);
            m_labelNum.text = rank.ToString(); // 这儿需要显示排名，服务器的数据没有带着排名
            JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.SetGroupLogo(m_textureIcon, m_item.isCustomLogo, m_item.groupId, true);
            string msg = string.Empty;
            // IsConsecutiveWin fills msg with a sprite name. The badge is shown with that sprite
            // only when it returns true, and hidden otherwise so a reused row keeps no stale
            // badge.
            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.IsConsecutiveWin(item.groupId, ref msg))
            {
                m_btnDebuff.cachedGameObject.SetActive(true);
                m_btnDebuff.spriteName = msg;
            }
            else
            {
                m_btnDebuff.cachedGameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A one-shot lookup: the listener is added after the request and removes itself on the
        /// first msg_idolSearchGroupFinish it receives, whatever the result.
        /// </summary>
        private void ShowGroupMember(GameObject go)
        {
            JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.SendMsgSearchGroup(m_item.groupId);
            Common.Messenger.Messenger<bool, JallaRa.IdolGroupListInfo>.AddListener("msg_idolSearchGroupFinish", OnSearchGroupFinish);
        }

        private void OnSearchGroupFinish(bool isFind, JallaRa.IdolGroupListInfo info)
        {
            Common.Messenger.Messenger<bool, JallaRa.IdolGroupListInfo>.RemoveListener("msg_idolSearchGroupFinish", OnSearchGroupFinish);

            if (isFind)
            {
                // A found group is wrapped in ClientIdolGroupListInfo and opened in the member
                // window, which returns to ui_idol_compete.
                ClientData.ClientIdolGroupListInfo infoClient = new ClientData.ClientIdolGroupListInfo();
                infoClient.Init(info);
                UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_member, UIFlag.ui_idol_compete, false, infoClient);
                // 防止左边没清理掉
                UIManager.GetUIWnd(UIFlag.ui_idol_compete).CachedGameObject.SetActive(false);
            }
        }

        private void OnClickedShowBattleMessage(GameObject go)
        {
            // Requests the history for this single group at the WeedOut stage; nothing in this
            // class handles the result.
            System.Collections.Generic.List<uint> list = new System.Collections.Generic.List<uint>();
            list.Add(m_item.groupId);
            JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.SendMsgSearchBattleGroupMessage(list, JallaRa.EIdolBattleStage.EIdolBattleStage_WeedOut);
        }

        private void OnClickDebuffTips(GameObject go)
        {
            JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.ShowDebuffTipsUI(m_item.groupId);
        }
    }
}
