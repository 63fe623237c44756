/*
 * Drives the master directory panel, which has two tags. Tag 0 rebuilds a local list of every
 * member except the master, with self first and the rest by activity. It shows that list in the
 * current panel, or in the honour panel when the local player is the leader. Tag 1 asks
 * ClientMaster for promote-player info, and RefreshPromte later fills the honour list from the
 * reply. Both wrap contents share cellPrefab. The single dataCount field holds the count last
 * given to either content, and both item callbacks use it as their bound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_Master_DirectoryWnd : MonoBehaviour
    {
        [SerializeField]
        UI_TagManager tagManager;

        [SerializeField]
        GameObject tagPromote;

        [SerializeField]
        GameObject curPanel;
        [SerializeField]
        GameObject honourPanel;
        [SerializeField]
        UILabel labelTagCurUn;
        [SerializeField]
        UILabel labelTagCur;
        [SerializeField]
        UILabel labelTagHonourUn;
        [SerializeField]
        UILabel labelTagHonour;

        [SerializeField]
        UI_Cell_Master_Member memberPresident;
        [SerializeField]
        GameObject cellPrefab;
        [SerializeField]
        UIWrapContentHelper contentHelperCur;
        [SerializeField]
        UIWrapContentHelper contentHelperHonour;
        [SerializeField]
        UILabel labelLeftBondValue;

        /// <summary>
        /// 0 is the current-member tag and 1 is the honour/promote tag; it is set only through
        /// TagManager.
        /// </summary>
        int tagIndex = 0;
        /// <summary>
        /// Row count last passed to RefreshWarpContent; it must match the list the visible content
        /// draws, because both init callbacks bound their reads with it.
        /// </summary>
        int dataCount = 0;

        /// <summary>
        /// Read through on each access, so it always reflects ClientMaster's current info.
        /// </summary>
        MasterInfo masterInfo
        {
            get
            {
                return CSingleton<ClientMaster>.Singleton.MasterInfo;
            }
        }

        void Awake()
        {
            tagManager.onChooseHandle += TagManager;
            // Assigned, not added, so these replace any earlier item callbacks on the helpers.
            contentHelperCur.onInitItem = OnInitializeItemCur;
            contentHelperHonour.onInitItem = OnInitializeItemHonour;
        }

        private void OnDestroy()
        {
            tagManager.onChooseHandle -= TagManager;
        }

        public void Init()
        {
            // Leaders see disciple wording on both tag states; everyone else sees fellow-member
            // wording.
            labelTagCurUn.text = labelTagCur.text = masterInfo.SelfIsLeader ? Localization.Get("当前弟子") : Localization.Get("当前同门");
            labelTagHonourUn.text = labelTagHonour.text = masterInfo.SelfIsLeader ? Localization.Get("荣誉弟子") : Localization.Get("荣誉同门");

            //非师傅获取徽记同门信息以更新荣誉状态
            if (!masterInfo.SelfIsLeader)
            {
                RefreshLeader();
            }

            // The promote tag needs both a nonzero m_nPromoteMaster and ClientMaster's
            // IsPromoteMaster flag.
            tagPromote.SetActive(masterInfo.Player.m_nBase.m_nPromoteMaster != 0 && CSingleton<ClientMaster>.Singleton.IsPromoteMaster);
            RefreshGiftBond();
        }

        private void OnEnable()
        {
            RefreshTag();
        }

        public void RefreshLeader()
        {
            // Indexes m_mapPlayer by the master's role id, so the master must be in the map. The
            // last argument tells the cell whether tag 0 is active.
            memberPresident.Show(masterInfo.m_mapPlayer[masterInfo.m_nMasterRoleID], 0, true, true, tagIndex == 0);
        }

        public void RefreshCur()
        {
            // Rebuilt from scratch on each call from the current m_mapPlayer.
            listCurPlayers.Clear();
            foreach (var item in masterInfo.m_mapPlayer)
            {
                if (masterInfo.m_nMasterRoleID == item.Key)
                {
                    continue;
                }
                listCurPlayers.Add(item.Value);
            }

            //把自己放到列表第一位
            MasterPlayer self = listCurPlayers.Find(s => { return s.m_nBase.basePlayer.m_nRoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID; });
            // Self is taken out before sorting and reinserted at index 0 afterwards, so the
            // activity sort cannot move it.
            if (self != null)
            {
                listCurPlayers.Remove(self);
            }

            // Sorts descending because s2 is compared with s1. For example, activities 5, 9, 2
            // become 9, 5, 2.
            listCurPlayers.Sort((MasterPlayer s1, MasterPlayer s2) => { return s2.m_nActivity.CompareTo(s1.m_nActivity); });

            if (self != null)
            {
                listCurPlayers.Insert(0, self);
            }
        }

        public void GetPromte()
        {
            // On tag 1 this sends the player's own m_nMasterID; otherwise it sends
            // m_nBase.m_nPromoteMaster.
            CSingleton<ClientMaster>.Singleton.SendMasterGetPromotePlayerInfo(tagIndex == 1 ? masterInfo.Player.m_nMasterID : masterInfo.Player.m_nBase.m_nPromoteMaster);
        }

        /// <summary>
        /// Handles the promote-info reply: both maps' values are merged into the honour list,
        /// online players are put first, and the content is reset.
        /// </summary>
        public void RefreshPromte(Dictionary<uint, MasterBase> mapBase, List<uint> listReward, Dictionary<uint, MasterBase> mapPlayer)
        {
            tagPromote.SetActive(masterInfo.Player.m_nBase.m_nPromoteMaster != 0 && CSingleton<ClientMaster>.Singleton.IsPromoteMaster);
            listHonourPlayers.Clear();
            listHonourPlayers.AddRange(mapBase.Values);
            listHonourPlayers.AddRange(mapPlayer.Values);
            // Comparing s2 with s1 puts true (online) before false. List.Sort is not stable, so
            // the order within each group is not kept.
            listHonourPlayers.Sort((MasterBase s1, MasterBase s2) => { return s2.m_bOnline.CompareTo(s1.m_bOnline); });
            // Keeps the caller's list reference rather than a copy.
            listPromteRewards = listReward;
            RefreshWrapContent(true);
        }

        public void RefreshTag()
        {
            TagManager(tagIndex);
        }

        public void TagManager(int index)
        {
            tagIndex = index;
            if (index == 0)
            {
                // On tag 0 a leader gets the member list in the honour panel; others get it in the
                // current panel.
                curPanel.SetActive(!masterInfo.SelfIsLeader);
                honourPanel.SetActive(masterInfo.SelfIsLeader);
                RefreshWrapContent(true);
            }
            else
            {
                curPanel.SetActive(false);
                honourPanel.SetActive(true);
                // The honour panel is shown at once, but its rows only change when RefreshPromte
                // receives the reply.
                GetPromte();
            }
        }

        List<MasterPlayer> listCurPlayers = new List<MasterPlayer>();
        List<MasterBase> listHonourPlayers = new List<MasterBase>();

        List<UI_Cell_Master_Member> listCur = new List<UI_Cell_Master_Member>();
        List<UI_Cell_Master_Member> listHonour = new List<UI_Cell_Master_Member>();

        List<uint> listPromteRewards = new List<uint>();

        void OnInitializeItemCur(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // minIndex is the data row and wrapIndex the pooled cell; rows at or past dataCount
            // hide their cell.
            if (dataCount > minIndex)
            {
                var v = listCurPlayers[minIndex];
                uint roleId = v.m_nBase.basePlayer.m_nRoleID;
                // The number of exp sends recorded for that role, or 0 when none is recorded, cast
                // to byte.
                byte prisedCount = (byte)(masterInfo.m_mapSendExp.ContainsKey(roleId) ? masterInfo.m_mapSendExp[roleId].Count : 0);

                listCur[wrapIndex].Show(listCurPlayers[minIndex], prisedCount, masterInfo.SelfIsLeader, (roleId == masterInfo.m_nMasterRoleID), tagIndex == 0);
            }
            else
            {
                listCur[wrapIndex].Hide();
            }

        }

        void OnInitializeItemHonour(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (dataCount > minIndex)
            {
                // A leader on tag 0 sees current members in the honour content, so rows come from
                // listCurPlayers here.
                if (masterInfo.SelfIsLeader && tagIndex == 0)
                {
                    var v = listCurPlayers[minIndex];
                    uint roleId = v.m_nBase.basePlayer.m_nRoleID;
                    byte prisedCount = (byte)(masterInfo.m_mapSendExp.ContainsKey(roleId) ? masterInfo.m_mapSendExp[roleId].Count : 0);

                    listHonour[wrapIndex].Show(listCurPlayers[minIndex], prisedCount, masterInfo.SelfIsLeader, (roleId == masterInfo.m_nMasterRoleID), tagIndex == 0);
                }
                else
                {
                    // The reward flag is true only on tag 1, for a leader, when that role id is
                    // not already in listPromteRewards.
                    listHonour[wrapIndex].Show(listHonourPlayers[minIndex], (tagIndex == 1 && masterInfo.SelfIsLeader && !listPromteRewards.Contains(listHonourPlayers[minIndex].basePlayer.m_nRoleID)), tagIndex == 0);
                }
            }
            else
            {
                listHonour[wrapIndex].Hide();
            }
        }

        /// <summary>
        /// Passing true resets the scroll position and cells; false redraws them in place.
        /// </summary>
        public void RefreshWrapContent(bool refresh = false)
        {
            if (tagIndex == 0)
            {
                RefreshCur();
                if (!masterInfo.SelfIsLeader)
                {
                    RefreshWarpContent(refresh, contentHelperCur, cellPrefab, listCur, listCurPlayers.Count);
                }
                else
                {
                    RefreshWarpContent(refresh, contentHelperHonour, cellPrefab, listHonour, listCurPlayers.Count);
                }
            }
            else
            {
                RefreshWarpContent(refresh, contentHelperHonour, cellPrefab, listHonour, listHonourPlayers.Count);
            }

        }

        public void RefreshGiftBond()
        {
            if (!masterInfo.SelfIsLeader)
            {
                // Remaining bond is the daily maximum from the first constant row minus today's
                // m_nGiftBond. For example, 100 - 30 shows 70.
                uint leftBond = Config_t_master_constant.Singleton.Array[0].f_BondMax;
                labelLeftBondValue.text = string.Format(Localization.Get("当日剩余可获得羁绊值：{0}"), leftBond - masterInfo.Player.m_nGiftBond);
            }
            // Leaders never see the bond line.
            labelLeftBondValue.gameObject.SetActive(!masterInfo.SelfIsLeader);
        }

        /// <summary>
        /// Plays the like tween on the card for roleId. The master's card is handled separately.
        /// Otherwise the pool of the list being shown is searched, and then rows are redrawn
        /// without resetting scroll.
        /// </summary>
        public void BeLikeRes(uint roleId)
        {
            if (roleId == masterInfo.m_nMasterRoleID)
            {
                memberPresident.PlayPriseTween();
                RefreshLeader();
                return;
            }

            UI_Cell_Master_Member cell = null;
            // Matches the TagManager choice: only a non-leader on tag 0 uses the current list.
            if (tagIndex == 0 && !masterInfo.SelfIsLeader)
            {
                cell = listCur.Find(s => { return s.masterPlayer.m_nBase.basePlayer.m_nRoleID == roleId; });
            }
            else
            {
                cell = listHonour.Find(s => { return s.masterPlayer.m_nBase.basePlayer.m_nRoleID == roleId; });
            }

            if (cell != null)
            {
                cell.PlayPriseTween();
            }
            RefreshWrapContent(false);
        }

        public void RefreshWarpContent(bool refresh, UIWrapContentHelper warpContent, GameObject prefab, List<UI_Cell_Master_Member> listMember, int dataCount)
        {
            // Each content's pool is built once. Every cell's drag view is tied to the
            // UIScrollView on the content's parent. Cells are appended in PrepareCell order, so
            // wrapIndex indexes listMember.
            if (!warpContent.WasInitPrefab)
            {
                List<GameObject> listObj = warpContent.PrepareCell(prefab);
                for (int i = 0, max = listObj.Count; i < max; ++i)
                {
                    var v = listObj[i].GetComponent<UI_Cell_Master_Member>();
                    listObj[i].GetComponentInChildren<UIDragScrollView>().scrollView = warpContent.transform.parent.GetComponent<UIScrollView>();
                    listMember.Add(v);
                }
            }

            // The parameter shadows the field, so "this." is needed to store the bound for the
            // init callbacks.
            this.dataCount = dataCount;
            warpContent.SetItemRange(dataCount);
            if (refresh)
            {
                // A reset goes back to the top; UpdateAllItem keeps the current scroll.
                warpContent.ResetPanelAndClildPos();
            }
            else
            {
                warpContent.UpdateAllItem();
            }
        }
    }
}
