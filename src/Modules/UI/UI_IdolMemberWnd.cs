/*
 * Lists the members of one idol group as flip cards and renders each member's character on its
 * card. OnShowWnd builds the cards from the group data with the leader first, and InitWndOnStart
 * requests every member's player info. GetPlayerInfoByIdRes collects the replies and, once there
 * is one per card, starts a coroutine that loads the models one at a time and hands each to its
 * card. Messenger events for leader changes, removals and departures update the cards while the
 * window is open. m_loadVersion ties each model load to one showing, so models that finish loading
 * after OnHideWnd are destroyed rather than kept.
 */
using Common;
using Common.Messenger;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;
using NewPlayer;

namespace Modules.UI
{
    public class UI_IdolMemberWnd : UIWndBase
    {
        [SerializeField] private UITexture m_textureBG = null;
        [SerializeField] private GameObject m_itemPrefab = null;
        [SerializeField] private UILabel m_labelGroupName = null;
        [SerializeField] private GameObject m_btnBack = null;
        [SerializeField] private UICenterGrid m_root = null;
        /// <summary>
        /// Marker over the leader's card, at a fixed y of 290 with x copied from that card after
        /// each layout.
        /// </summary>
        [SerializeField] private Transform m_LeaderSign = null;

        /// <summary>
        /// Models loaded for the current showing, by roleId; this window destroys them in
        /// OnMemberOut and ClearCharacters.
        /// </summary>
        private Dictionary<uint, UIPlayer> m_uiCharacterDic = new Dictionary<uint, UIPlayer>();
        /// <summary>
        /// Player-info replies by roleId; model loading starts once there is one reply per card.
        /// </summary>
        public Dictionary<uint, IdolCombinationData> m_memberModelMessageDic = new Dictionary<uint, IdolCombinationData>();

        private MainImageAssetItem m_bgAssetItem;

        private IdolDialogType m_dialogType;
        /// <summary>
        /// Target of the open confirmation box. The confirm callbacks read it when pressed, so the
        /// latest ShowDialog call decides the target.
        /// </summary>
        private uint m_selectedRoleId;
        private uint m_leaderId;
        /// <summary>
        /// Cards by roleId, rebuilt on each OnShowWnd; entries are removed only in OnMemberOut.
        /// </summary>
        private Dictionary<uint, UI_IdolMemberItem> m_memberItemDic;
        /// <summary>
        /// Records whether the GetOtherRoleInfo listener is still registered, so it is removed only
        /// once, by the coroutine or by RemoveMessage.
        /// </summary>
        private bool m_otherRoleInfoListening = false;
        /// <summary>
        /// Incremented on hide; a load that captured an older value throws away its results.
        /// </summary>
        private int m_loadVersion = 0;

        /// <summary>
        /// Read by each card to decide which rows and buttons to show.
        /// </summary>
        public bool isMineGroup = false;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_idol_member;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_btnBack).onClick = OnClickGoBack;

            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_30/Anchor_TL"), ESafeArea.Left, null, false, ESafeAreaOffset.All);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            // ShowMemberCharacter removes the GetOtherRoleInfo listener after the models have
            // loaded. RemoveMessage removes it if it is still registered.
            Messenger<uint, uint>.AddListener("msg_idolChangeLeaderFinish", OnChangeLeaderFinish);
            Messenger<uint, uint>.AddListener("msg_idolRemoveMemberFinish", OnRemoveMemberFinish);
            Messenger<uint>.AddListener("msg_idolMemberOut", OnMemberOut);
            // A leader-change notice only refreshes the buttons; the leader sign moves only in
            // OnChangeLeaderFinish.
            Messenger.AddListener("msg_idolNotifyChangeLeader", RefreshItemsBtnsState);
            Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", GetPlayerInfoByIdRes);
            m_otherRoleInfoListening = true;
            Messenger.AddListener("msg_idolBeRemovedGroup", MineBeRemovedGroup);
            Messenger.AddListener("msg_idolJoinApplyGroupFinish", OnJoinApplyGroupFinish);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<uint, uint>.RemoveListener("msg_idolChangeLeaderFinish", OnChangeLeaderFinish);
            Messenger<uint, uint>.RemoveListener("msg_idolRemoveMemberFinish", OnRemoveMemberFinish);
            Messenger<uint>.RemoveListener("msg_idolMemberOut", OnMemberOut);
            Messenger.RemoveListener("msg_idolNotifyChangeLeader", RefreshItemsBtnsState);
            Messenger.RemoveListener("msg_idolBeRemovedGroup", MineBeRemovedGroup);
            Messenger.RemoveListener("msg_idolJoinApplyGroupFinish", OnJoinApplyGroupFinish);
            if (m_otherRoleInfoListening == true)
            {
                Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", GetPlayerInfoByIdRes);
                m_otherRoleInfoListening = false;
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // ExData has to be a ClientIdolBaseGroupInfo; any other type makes this cast throw.
            ClientIdolBaseGroupInfo groupInfo = (ClientIdolBaseGroupInfo)wndData.ExData;

            m_labelGroupName.text = groupInfo.groupName;

            // A match with the player's own group id sets isMineGroup, which the cards read in
            // Init and RefreshBtnsState.
            if (groupInfo.groupId == CSingleton<ClientIdol>.Singleton.mineGroupId)
            {
                isMineGroup = true;
            }
            else
            {            
                isMineGroup = false;
            }

            List<ClientIdolMemberInfo> list = groupInfo.GetMemberList();
            // Moves the leader to index 0 and records its id. Example: [A, B, L, C] becomes [L, A,
            // B, C] at i = 2, and the loop goes on with C at i = 3.
            for(int i = 0; i < list.Count; i++)
            {
                if(list[i].isLeader == true)
                {
                    ClientIdolMemberInfo leader = list[i];
                    m_leaderId = leader.roleId;
                    list.RemoveAt(i);
                    list.Insert(0, leader);
                }
            }

            // A new dictionary on each show; Add throws if two members share a roleId.
            m_memberItemDic = new Dictionary<uint, UI_IdolMemberItem>();

            for (int i = 0; i < list.Count; i++)
            {
                GameObject go = GameObject.Instantiate(m_itemPrefab);
                go.transform.SetParent(m_root.transform);
                go.transform.localScale = Vector3.one;

                var item = go.GetComponent<UI_IdolMemberItem>();
                // Init runs before the card is activated, so the card's Start already has its
                // data.
                item.Init(list[i], this);

                m_memberItemDic.Add(list[i].roleId, item);

                go.SetActive(true);
            }

            m_root.Reposition();

            // When no member is marked leader, this is skipped and the sign keeps its old
            // position.
            if(m_memberItemDic.ContainsKey(m_leaderId) == true)
            {
                m_LeaderSign.localPosition = new Vector3(m_memberItemDic[m_leaderId].transform.localPosition.x, 290, 0f);
            }

          
            // The background loads once per showing; OnHideWnd destroys it and resets the field,
            // so the next show loads it again.
            if (m_bgAssetItem == null)
            {
                m_bgAssetItem = new MainImageAssetItem("UI_BG/", "BG_Common", true);
                m_bgAssetItem.Load(delegate ()
                {
                    m_textureBG.mainTexture = m_bgAssetItem.TexObject;
                });
            }
        }

        /// <summary>
        /// Sends one asynchronous info request per card, reading m_memberItemDic, so OnShowWnd has
        /// to have filled it first. The reply dictionary is cleared first so the count in
        /// GetPlayerInfoByIdRes starts at zero.
        /// </summary>
        public override void InitWndOnStart()
        {
            m_memberModelMessageDic.Clear();

            foreach (var item in m_memberItemDic)
            {
                CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(item.Key);
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // The version is bumped before the models are destroyed, so any load still in flight
            // destroys its own result instead of adding it.
            m_loadVersion++;
            ClearCharacters();

            if (m_bgAssetItem != null)
            {
                m_textureBG.mainTexture = null;
                m_bgAssetItem.Destroy();
                m_bgAssetItem = null;
            }

            // Reactivates the window this one was opened from, in the group combination and group
            // list cases.
            if (PreUIID == UIFlag.ui_idol_combination)
            {
                var otherWnd = UIManager.GetUIWnd(UIFlag.ui_idol_combination);
                if (otherWnd != null) otherWnd.SetActiveByRoot(true);
            }
            else if (PreUIID == UIFlag.ui_idol_grouplist)
            {
                var otherWnd = UIManager.GetUIWnd(UIFlag.ui_idol_grouplist);
                if (otherWnd != null) otherWnd.SetActiveByRoot(true);
            }

            Debug.Log(PreUIID);
        }

        #region character

        /// <summary>
        /// Duplicate replies for the same role are ignored. Once the counts match, the models start
        /// loading. Replies for players not shown here are ignored.
        /// </summary>
        private void GetPlayerInfoByIdRes(OtherPlayerInfo info)
        {
            // A reply counts only if its role has a card and no reply yet. Example: with three
            // cards, replies for A, B, A, C skip the second A, and C brings the count to 3, which
            // starts the load.
            if (m_memberModelMessageDic.ContainsKey(info.RoleID) == false && m_memberItemDic.ContainsKey(info.RoleID) == true)
            {
                IdolCombinationData idolCombinationData = new IdolCombinationData();
                idolCombinationData.roleId = info.RoleID;
                idolCombinationData.modelId = info.ModelID;
                idolCombinationData.equip = info.Equip;

                m_memberModelMessageDic.Add(idolCombinationData.roleId, idolCombinationData);

                if (m_memberModelMessageDic.Count == m_memberItemDic.Count)
                {
                    StartCoroutine(ShowMemberCharacter());
                }
            }
        }

        IEnumerator ShowMemberCharacter()
        {
            int version = m_loadVersion;
            // Loads the models in dictionary order, one at a time: after each ShowUIPlayer call
            // the coroutine polls isLoad once per frame before starting the next.
            using (Dictionary<uint, IdolCombinationData>.Enumerator iter = m_memberModelMessageDic.GetEnumerator())
            {
                List<ClientItemData> cloths;

                while (iter.MoveNext())
                {
                    var msg = iter.Current;

                    cloths = new List<ClientItemData>();
                    CSingleton<ClientItem>.Singleton.IdolCombinationSplitClothList(msg.Value.equip, ref cloths);

                    bool isLoad = false;
                    Common.AppInterface.GUIModule.ShowUIPlayer(msg.Value.modelId, cloths, delegate (UIPlayer result)
                    {
                        // isLoad is set before the version check, so the wait ends even for a load
                        // that is thrown away.
                        isLoad = true;
                        if (version != m_loadVersion)
                        {
                            // The window was hidden after this load began, so the model is
                            // destroyed and not recorded.
                            Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(result.number);
                            return;
                        }
                        result.isUpdateAni = false;
                        // Recording the model under its role id lets ClearCharacters and
                        // OnMemberOut destroy it later.
                        m_uiCharacterDic.Add(msg.Key, result);
                        m_memberItemDic[msg.Key].ShowCharacter(result);

                        if (result.model.IsPlayingEnterEffect == true)
                        {
                            result.model.StopEnterCostumesAnim();
                        }
                    }, null, false, true, true);

                    while (!isLoad)
                    {
                        yield return null;
                    }
                }
            }

            // A stale run returns without touching the listener, which may belong to a newer
            // showing by then.
            if (version != m_loadVersion) yield break;

            Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", GetPlayerInfoByIdRes);
            m_otherRoleInfoListening = false;
        }

        #endregion

        private void OnClickGoBack(GameObject go)
        {
            // Closes first, then reactivates the compete or playoff window if this one was opened
            // from there.
            Close();

            if(PreUIID == UIFlag.ui_idol_compete)
            {
                UIManager.GetUIWnd(UIFlag.ui_idol_compete).CachedGameObject.SetActive(true);
            }
            else if (PreUIID == UIFlag.ui_idol_playoff)
            {
                UIManager.GetUIWnd(UIFlag.ui_idol_playoff).CachedGameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Shows an OK/Cancel box naming the member; only OK sends the remove or change-leader
        /// request for m_selectedRoleId.
        /// </summary>
        public void ShowDialog(IdolDialogType type, uint roleId, string name)
        {         
            m_selectedRoleId = roleId;
            m_dialogType = type;

            switch (m_dialogType)
            {
                case IdolDialogType.RemoveMember:
                    UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("IdolRemoveMemberTip"), name), delegate ()
                    {
                        CSingleton<ClientIdol>.Singleton.SendMsgRemoveMember(m_selectedRoleId);
                    });
                    break;

                case IdolDialogType.ChangeLeader:
                    UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("IdolChangeLeaderTip"), name), delegate ()
                    {
                        CSingleton<ClientIdol>.Singleton.SendMsgChangeLeader(m_selectedRoleId);
                    });
                    break;
            }        
        }

        private void MineBeRemovedGroup()
        {
            // Closes when the player's own group is on show, or when the window was opened from
            // the group list.
            if(isMineGroup == true || PreUIID == UIFlag.ui_idol_grouplist)
            {
                Close();
            }
        }

        private void OnJoinApplyGroupFinish()
        {
            if (PreUIID == UIFlag.ui_idol_grouplist)
            {
                Close();
            } 
        }

        private void OnChangeLeaderFinish(uint code, uint newLeaderId)
        {
            // Clears the wait indicator in both outcomes.
            UIMessageMgr.ShowMsgWait(false, "");

            // A code of 0 means success; any other code is shown as a tip by id. On success the
            // group info gets the new leader before the cards refresh, and the new leader has to
            // have a card, because the sign lookup indexes m_memberItemDic.
            if (code == 0)
            {
                UIMessageMgr.ShowMessageTipsById("IdolChangeLeaderSuccess");
                CSingleton<ClientIdol>.Singleton.groupInfo.ChangeLeader(newLeaderId);

                RefreshItemsBtnsState();

                m_leaderId = newLeaderId;
                m_LeaderSign.localPosition = new Vector3(m_memberItemDic[m_leaderId].transform.localPosition.x, 290, 0f);
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString());
            }
        }

        private void RefreshItemsBtnsState()
        {
            foreach (var item in m_memberItemDic)
            {
                item.Value.RefreshBtnsState();
            }
        }

        private void OnRemoveMemberFinish(uint code, uint roleId)
        {
            UIMessageMgr.ShowMsgWait(false, "");

            // Only failures are handled here; cards are removed only in OnMemberOut.
            if (code != 0)
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString()); 
            }
        }

        private void OnMemberOut(uint roleId)
        {
            // Roles without a card are ignored.
            if (m_memberItemDic.ContainsKey(roleId) == true)
            {
                UIMessageMgr.ShowMessageTipsById(string.Format(Localization.Get("IdolMemberOut"), m_memberItemDic[roleId].item.name));
                // Destroy takes effect at the end of the frame, so the card is deactivated first
                // to disappear at once, then dropped from the dictionary.
                m_memberItemDic[roleId].gameObject.SetActive(false);
                GameObject.Destroy(m_memberItemDic[roleId].gameObject);
                m_memberItemDic.Remove(roleId);

                if (m_uiCharacterDic.ContainsKey(roleId) == true)
                {
                    Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_uiCharacterDic[roleId].number);               
                    m_uiCharacterDic.Remove(roleId);
                }

                // The layout closes the gap, and the sign then follows the leader's card, which
                // may have moved.
                m_root.Reposition();

                if (m_memberItemDic.ContainsKey(m_leaderId) == true)
                {
                    m_LeaderSign.localPosition = new Vector3(m_memberItemDic[m_leaderId].transform.localPosition.x, 290, 0f);
                }
            }
        }       

        /// <summary>
        /// Called on hide; destroys every loaded model through the player manager and empties the
        /// map so the next showing starts fresh.
        /// </summary>
        private void ClearCharacters()
        {
            foreach (var item in m_uiCharacterDic)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(item.Value.number);
            }

            m_uiCharacterDic.Clear();
        }
    }
}
