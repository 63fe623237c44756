/*
 * Shows one candidate in the dance group transfer list with VIP badge, name and level. On click it
 * broadcasts that member through the messenger as the chosen new leader.
 */
using Common;
using Common.Messenger;
using ClientData;
using UnityEngine;
using JallaRa.Network;
using JallaRa;
using JallaRa.Network.Utility;


namespace Modules.UI
{
    /// <summary>
    /// 
    /// 舞团转让界面 列表item
    /// </summary>
    public class Cell_DGTransferCtrl : MonoBehaviour
    {

        [SerializeField]
        UILabel nameLbl;

        [SerializeField]
        UILabel lvLbl;

        UI_VIPIcon m_vipIcon;

        private GameObject mObj;
        private RedefineDanceGroupMember memberData;

        //显示上控制的GameObject
        public GameObject CachedGameObject
        {
            get
            {
                if (null == mObj)
                {
                    mObj = gameObject;
                }
                return mObj;
            }
        }

        private void Awake()
        {
            UIEventListener.Get(gameObject).onClick = ClickItemBG;
        }

        public void InitInfo(RedefineDanceGroupMember data)
        {
            if (data != null)
            {
                memberData = data;
                // A hidden VIP passes level 0. The badge is made on first use and only updated
                // after that.
                if (m_vipIcon == null)
                    m_vipIcon = UI_VIPIcon.AddNewVipIcon(!data.memberInfo.m_bHideVIP ? data.memberInfo.m_nVipLev : 0,
                        nameLbl.cachedTransform, new Vector3(-80.0f, 0, 0), 0.7f);
                else
                    m_vipIcon.SetVipLevel(!data.memberInfo.m_bHideVIP ? data.memberInfo.m_nVipLev : 0);
                nameLbl.text = data.memberInfo.m_strName;
                lvLbl.text = string.Format("LV.{0}", data.memberInfo.m_nLev.ToString());

                CachedGameObject.SetActive(true);
            }
        }

        void ClickItemBG(GameObject go)
        {
            // Listeners of RefreshSelectNewLeader get the stored member, or null if InitInfo never
            // ran with data.
            Messenger<RedefineDanceGroupMember>.Broadcast("RefreshSelectNewLeader", memberData);

        }
    }
}
