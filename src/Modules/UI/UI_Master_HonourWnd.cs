/*
 * Shows the honour window, which has two tags. Tag 0 lists the master honour quests from
 * ClientTask. Tag 1 lists reputation reward config rows, each with the player's claimed set and
 * reputation value. OnEnable refreshes the header value, redraws the remembered tag without
 * resetting scroll, and updates both red points. Tag switches reset the scroll. Quest cells
 * receive this window, and JumpToDirectory forwards to the UI_MasterInfoWnd passed in through
 * Init, so Init must run before that call.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_Master_HonourWnd : MonoBehaviour
    {
        [SerializeField]
        UI_TagManager tagManager;
        [SerializeField]
        UIWrapContentHelper wrapContentHelperQuest;
        [SerializeField]
        UIWrapContentHelper wrapContentHelperReward;
        [SerializeField]
        GameObject cellQuest;
        [SerializeField]
        GameObject cellReward;
        [SerializeField]
        UILabel labelValue;
        [SerializeField]
        GameObject btnRank;

        [SerializeField]
        GameObject getRedPoint;
        [SerializeField]
        GameObject rewardRedPoint;

        List<UI_Cell_Master_HonourQuest> listQuests = new List<UI_Cell_Master_HonourQuest>();
        List<UI_Cell_Master_HonourReward> listRewards = new List<UI_Cell_Master_HonourReward>();

        List<ClientQuestData> listQuestData = new List<ClientQuestData>();
        /// <summary>
        /// Claimed reputation rows copied from the player on each reward refresh and handed to
        /// every reward cell.
        /// </summary>
        List<byte> listReputation = new List<byte>();

        uint reputationValue;
        /// <summary>
        /// Remembered so that re-enabling redraws the same tag.
        /// </summary>
        int tagIndex = 0;
        /// <summary>
        /// Null until Init is called.
        /// </summary>
        UI_MasterInfoWnd masterInfoWnd;

        void Awake()
        {
            UIEventListener.Get(btnRank).onClick = OnClickRank;
            tagManager.onChooseHandle += TagManager;

            wrapContentHelperQuest.onInitItem = OnInitializeItemQuest;
            wrapContentHelperReward.onInitItem = OnInitializeItemReward;

        }

        private void OnDestroy()
        {
            tagManager.onChooseHandle -= TagManager;
        }

        public void Init(UI_MasterInfoWnd masterInfo)
        {
            masterInfoWnd = masterInfo;
        }

        public void TagManager(int index)
        {
            tagIndex = index;
            // A tag change resets the scroll position; OnEnable passes false instead.
            RefreshWrapContent(index, true);
        }

        private void OnEnable()
        {
            RefeshValue();
            RefreshWrapContent(tagIndex, false);
            RefreshRedPoint();
        }

        public void RefreshRedPoint()
        {
            // Each red point mirrors its ClientMaster flag.
            getRedPoint.SetActive(CSingleton<ClientMaster>.Singleton.RedPoint(EMasterRedPointType.GetHonour));
            rewardRedPoint.SetActive(CSingleton<ClientMaster>.Singleton.RedPoint(EMasterRedPointType.HonourReward));
        }

        void OnInitializeItemQuest(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Rows past the quest list hide their cell.
            if (listQuestData.Count > minIndex)
            {
                listQuests[wrapIndex].Show(listQuestData[minIndex], this);
            }
            else
            {
                listQuests[wrapIndex].Hide();
            }

        }

        void OnInitializeItemReward(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Reward rows are bounded by the config array length, not by player data.
            if (Config_t_master_reputation.Singleton.Array.Length > minIndex)
            {
                listRewards[wrapIndex].Show(Config_t_master_reputation.Singleton.Array[minIndex], listReputation, reputationValue);
            }
            else
            {
                listRewards[wrapIndex].Hide();
            }

        }

        void RefreshWrapContent(int index, bool refresh)
        {
            // Any index other than 0 selects the reward list.
            if (index == 0)
            {
                RefreshQuestWrapContent(refresh);
            }
            else
            {
                RefreshRewardWrapContent(refresh);
            }

        }


        public void RefreshQuestWrapContent(bool refresh = false)
        {
            // The pool is built once; PrepareCell order fixes which wrapIndex maps to which cell.
            if (!wrapContentHelperQuest.WasInitPrefab)
            {
                List<GameObject> listObj = wrapContentHelperQuest.PrepareCell(cellQuest);
                for (int i = 0, max = listObj.Count; i < max; ++i)
                {
                    var v = listObj[i].GetComponent<UI_Cell_Master_HonourQuest>();
                    listQuests.Add(v);
                }
            }

            // Holds ClientTask's list reference, and the range is set from its count at this
            // moment.
            listQuestData = CSingleton<ClientTask>.Singleton.MasterHonourQuest;
            Debug.Log(string.Format("questCount:{0}", listQuestData.Count));
            wrapContentHelperQuest.SetItemRange(listQuestData.Count);
            if (refresh)
            {
                wrapContentHelperQuest.ResetPanelAndClildPos();
            }
            else
            {
                wrapContentHelperQuest.UpdateAllItem();
            }
        }

        public void RefreshRewardWrapContent(bool refresh = false)
        {
            if (!wrapContentHelperReward.WasInitPrefab)
            {
                List<GameObject> listObj = wrapContentHelperReward.PrepareCell(cellReward);
                for (int i = 0, max = listObj.Count; i < max; ++i)
                {
                    var v = listObj[i].GetComponent<UI_Cell_Master_HonourReward>();
                    listRewards.Add(v);
                }
            }

            var masterPlayer = CSingleton<ClientMaster>.Singleton.MasterInfo.Player;
            listReputation = masterPlayer.m_nBase.m_setReputation;
            // Stored so that each reward cell can compare its row with the current reputation.
            reputationValue = masterPlayer.m_nReputation;
            // Row count is fixed by the reputation config.
            wrapContentHelperReward.SetItemRange(Config_t_master_reputation.Singleton.Array.Length);
            if (refresh)
            {
                wrapContentHelperReward.ResetPanelAndClildPos();
            }
            else
            {
                wrapContentHelperReward.UpdateAllItem();
            }

        }

        public void JumpToDirectory()
        {
            masterInfoWnd.JumpToDirectory();
        }

        void OnClickRank(GameObject go)
        {
            // Opens the rank window with master info as the window to return to.
            UIManager.ShowUISync(UIFlag.ui_rank, UIFlag.none, null, UIFlag.ui_master_info);
        }

        public void RefeshValue()
        {
            var info = CSingleton<ClientMaster>.Singleton.MasterInfo;
            // Shows the master's reputation (the m_nMasterRoleID entry), not the local player's;
            // that entry must be in m_mapPlayer.
            labelValue.text = info.m_mapPlayer[info.m_nMasterRoleID].m_nReputation.ToString();
        }

    }
}
