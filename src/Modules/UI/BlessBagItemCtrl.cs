/*
 * Shows one blessing reward bag: its item count, the bless points it needs and whether the player
 * has reached them yet. ShowInfo stores the reward, threshold and bag index and picks the normal
 * or gray button. RefreshStatus repeats that check against the regiment's current bless points and
 * raises a one-time tip for a pending bag. Both buttons open the same item-info window for the
 * stored reward.
 */
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class BlessBagItemCtrl : MonoBehaviour
    {
        [SerializeField]
        private GameObject btnCommon;
        [SerializeField]
        private GameObject btnGray;
        [SerializeField]
        private UILabel countLbl;
        [SerializeField]
        private UILabel blessValLbl;

        /// <summary>
        /// Filled on the first read of cachedGameObject so that later reads skip the gameObject
        /// lookup.
        /// </summary>
        private GameObject obj;
        private Vector3 CurrTargetPos = Vector3.zero;

        private uint CurrBlessVal;
        private JallaRa.RewardItemElem currRewardItem;

        /// <summary>
        /// Bag index handed in by ShowInfo; RefreshStatus matches it against the regiment's pending
        /// bag indices.
        /// </summary>
        private byte currIndex;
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

        void Start()
        {
            UIEventListener.Get(btnGray).onClick = OnClickBag;
            UIEventListener.Get(btnCommon).onClick = OnClickBag;
        }

        private void OnClickBag(GameObject go)
        {
            // Clicks before ShowInfo has run do nothing, because no reward is stored yet.
            if (currRewardItem != null)
            {
                ClientItemData iteminfo = ClientItemData.CreateItem(currRewardItem.m_nItemID, currRewardItem.m_nCount, currRewardItem.m_nMatune);
                UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.none, iteminfo, UIFlag.none);
            }
        }

        public void ShowInfo(JallaRa.RewardItemElem elem, uint blessVal, Vector3 targetPos,byte _currIndex)
        {
            currIndex = _currIndex;
            currRewardItem = elem;
            CurrTargetPos = targetPos;
            CurrBlessVal = blessVal;
            countLbl.text = string.Format("x{0}", elem.m_nCount);
            blessValLbl.text = blessVal.ToString();
            // The bag is gray while current points are below the threshold. With 80 points and a
            // 100-point bag the gray button shows; at exactly 100 the normal one does.
            SetBlessBagStatus(CSingleton<ClientDanceRegiment>.Singleton.currBlessPoint < blessVal);
        }

        public void RefreshStatus()
        {
            SetBlessBagStatus(CSingleton<ClientDanceRegiment>.Singleton.currBlessPoint < CurrBlessVal);

            // The tip fires only while the local player is blessing and this bag's index is still
            // pending. Removing the index right afterwards keeps later refreshes from repeating
            // the tip.
            if (CSingleton<ClientDanceRegiment>.Singleton.CheckIsBlessingByRoleId(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                && CSingleton<ClientDanceRegiment>.Singleton.CheckContainBlessBagIndex(currIndex))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("GotGodBlessBag"),currRewardItem.m_nCount));
                CSingleton<ClientDanceRegiment>.Singleton.RemoveBlessBagIndex(currIndex);
            }
        }

        /// <summary>
        /// Exactly one of the two buttons is active at a time.
        /// </summary>
        private void SetBlessBagStatus(bool isGray)
        {
            NGUITools.SetActive(btnCommon, !isGray);
            NGUITools.SetActive(btnGray, isGray);
        }
    }
}
