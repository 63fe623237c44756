/*
 * Lets the player choose how many aquarium capacity steps to buy with stones, shows the stone
 * cost, and sends the target capacity to the server. InitData fills stoneDir with the cost of each
 * step from the capacity config and preselects one step. The add and reduce buttons then move the
 * selection one step at a time, keeping stonePerNeedCount equal to the summed cost of the selected
 * steps. Confirming sends the target capacity. When the capacity-change message arrives,
 * UpdateData refreshes the counts and preselects as many steps as the owned stones cover, or
 * closes the window once the maximum is reached.
 */
using System.Collections.Generic;
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 鱼缸-扩展房间界面
    /// </summary>
    public class UI_Aquarium_Extend : UIWndBase
    {
        #region var

        /// <summary>
        /// Keyed by a capacity value, holding the stones needed to go from that capacity to the
        /// next one; for example, key 4 holds the cost read from the config row for capacity 5.
        /// </summary>
        private Dictionary<uint, int> stoneDir = new Dictionary<uint, int>(); //扩容需要的石头数量
        /// <summary>
        /// Read from ClientFish on every use, so after the server raises capacity all the step
        /// offsets below start from the new value.
        /// </summary>
        private uint CurRoomCount => CSingleton<ClientFish>.Singleton.AquariumCapCount;

        #region asset

        private Common.MainImageAssetItem stoneAsset;

        private Common.MainImageAssetItem commonBGAsset;

        #endregion

        #region transform

        [SerializeField] private GameObject m_Btn_Return; //退出

        [SerializeField] private UITexture m_MainBG; //主背景

        [SerializeField] private UILabel m_MaterialNum_1; //材料

        [SerializeField] private UILabel m_MaterialOldNum_2; //原数量
        [SerializeField] private UILabel m_materialAddNum_2; //追加数量

        [SerializeField] private UITexture m_TextureStone; //石头图片

        [SerializeField] private GameObject m_Btn_Tip; //提示图片

        [SerializeField] private GameObject m_Btn_Reduce; //减少数量按钮

        [SerializeField] private GameObject m_Btn_Add; //增加数量按钮

        [SerializeField] private UILabel m_AddNum; //增加数量

        [SerializeField] private GameObject m_Btn_Sure; //确定按钮

        [SerializeField] private GameObject m_Btn_Chancel; //取消按钮

        #endregion

        #region 数据

        private uint stoneAllCount; //当前持有石头数量
        /// <summary>
        /// Running total for all selected steps, not the cost of a single step; add and reduce
        /// change it by one step's cost at a time.
        /// </summary>
        private int stonePerNeedCount; //扩容需要的石头数量

        private uint stoneID; //扩容需要的石头ID
        /// <summary>
        /// Count of steps above the current capacity; the capacity sent on confirm is CurRoomCount
        /// plus this.
        /// </summary>
        private int selectAddRoom; //选择的扩容数量
        private uint maxRoomCount; //最大容量
        private uint defCapCount; //默认容量

        #endregion

        #endregion

        #region 事件

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_Btn_Return).onClick = OnReturnClick;
            UIEventListener.Get(m_Btn_Reduce).onClick = OnReduceClick;
            UIEventListener.Get(m_Btn_Add).onClick = OnAddClick;
            UIEventListener.Get(m_Btn_Sure).onClick = OnSureClick;
            UIEventListener.Get(m_Btn_Chancel).onClick = OnChancelClick;
            UIEventListener.Get(m_Btn_Tip).onClick = OnChancelTip;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            commonBGAsset = new Common.MainImageAssetItem("UI_BG/", "idol_road_popwnd", true, false);
            commonBGAsset.Load(() => { m_MainBG.mainTexture = commonBGAsset.TexObject; });
            stoneAsset = new Common.MainImageAssetItem("ItemIcon/", "item_aquarium_fivecolorstone", true, false);
            stoneAsset.Load(() => { m_TextureStone.mainTexture = stoneAsset.TexObject; });
            InitData();
        }

        private void InitData()
        {
            maxRoomCount = CSingleton<ClientFish>.Singleton.AquariumMaxCapCount;
            defCapCount = CSingleton<ClientFish>.Singleton.AquariumDefCapCount;
            // Adds one entry per purchasable step. With default 4 and maximum 6 this adds key 4
            // with the capacity-5 cost and key 5 with the capacity-6 cost.
            for (uint i = 0; i < maxRoomCount - defCapCount; i++)
            {
                stoneDir.Add(defCapCount + i,
                    Config_t_aquarium_capacity.Singleton.GetConfig(defCapCount + i + 1).GetExtendMess().ItemCount);
            }

            // The item ID is read from the first step only and is used for the owned-stone count
            // whatever steps are selected.
            stoneID = Config_t_aquarium_capacity.Singleton.GetConfig(defCapCount + 1).GetExtendMess().ItemID;
            stoneAllCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(stoneID);

            int thisNeed = 0;
            // No entry exists when the current capacity already equals the maximum, which leaves
            // zero steps selected and a zero cost.
            if (stoneDir.TryGetValue(CurRoomCount, out thisNeed))
            {
                selectAddRoom = 1;
                stonePerNeedCount += thisNeed;
            }

            // The needed count switches to the red color tag when the owned stones do not cover
            // it.
            if (stonePerNeedCount <= stoneAllCount)
                m_MaterialNum_1.text = $"[000000FF]{stoneAllCount}/{stonePerNeedCount}[-]";
            else
            {
                m_MaterialNum_1.text = $"[000000FF]{stoneAllCount}/[-][FF0000FF]{stonePerNeedCount}[-]";
            }

            m_MaterialOldNum_2.text = CurRoomCount.ToString();
            m_materialAddNum_2.text = $"(+{selectAddRoom})";
            // Shows the selection against the steps still available, e.g. 1/2 at capacity 4 of 6.
            m_AddNum.text = $"{selectAddRoom}/{maxRoomCount - CurRoomCount}";
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Paired with RemoveMessage, so UpdateData runs only while the window is listening.
            Messenger.AddListener("str_OnAquariumCapChange", UpdateData);

        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("str_OnAquariumCapChange", UpdateData);

        }

        #endregion

        #region 使用事件

        private void OnReturnClick(GameObject go)
        {
            Close();
        }

        private void OnChancelTip(GameObject go)
        {
            // The tip button shows item 92 in a spirit preview when its gene data carries the
            // spirit gene ID, and otherwise in the generic item info window.
            var item = ClientData.ClientItemData.CreateItem(92);
            if (item != null)
            {
                var geneData = item.GetGeneData();
                if(geneData!=null)
                {
					if (geneData.geneId == EGeneID.SpiritId)
					{
						UI_SpiritPreviewWnd.CreateSpiritPreviewWnd((uint)geneData.gene2rdType, (uint)geneData.perAddExp);
					}
					else
					{
						UI_ItemInfoWnd.Create(item);
					}
				}
				else
				{
					UI_ItemInfoWnd.Create(item);
				}
			}

           
        }

        private void OnReduceClick(GameObject go)
        {
            // Nothing is left to remove at zero, so the value is clamped back to zero.
            if (selectAddRoom <= 0)
            {
                selectAddRoom = 0;
                return;
            }

            int thisNeed = 0;
            // The most recently added step sits one key below the next step; with capacity 4 and
            // two steps selected the key is 5, and its cost is subtracted. The selection can drop
            // to zero here, and the confirm button then rejects it.
            if (stoneDir.TryGetValue(CurRoomCount + (uint) selectAddRoom - 1, out thisNeed))
            {
                stonePerNeedCount -= thisNeed;
                selectAddRoom--;
            }

            m_AddNum.text = $"{selectAddRoom}/{maxRoomCount - CurRoomCount}";
            m_materialAddNum_2.text = $"(+{selectAddRoom})";
            if (stonePerNeedCount <= stoneAllCount)
                m_MaterialNum_1.text = $"[000000FF]{stoneAllCount}/{stonePerNeedCount}[-]";
            else
            {
                m_MaterialNum_1.text = $"[000000FF]{stoneAllCount}/[-][FF0000FF]{stonePerNeedCount}[-]";
            }
        }

        private void OnAddClick(GameObject go)
        {
            // CurRoomCount plus the selection is the capacity the next step would start from, so
            // it must be below the maximum for another step to exist.
            if (CurRoomCount + selectAddRoom < maxRoomCount)
            {
                int thisNeed = 0;
                // The count and the cost change together, and only when the step has a config
                // entry, so they stay consistent with each other.
                if (stoneDir.TryGetValue(CurRoomCount+ (uint)selectAddRoom, out thisNeed))
                {
                    selectAddRoom++;
                    stonePerNeedCount += thisNeed;
                    m_AddNum.text = $"{selectAddRoom}/{maxRoomCount - CurRoomCount}";
                    m_materialAddNum_2.text = $"(+{selectAddRoom})";
                    if (stonePerNeedCount <= stoneAllCount)
                        m_MaterialNum_1.text = $"[000000FF]{stoneAllCount}/{stonePerNeedCount}[-]";
                    else
                    {
                        m_MaterialNum_1.text = $"[000000FF]{stoneAllCount}/[-][FF0000FF]{stonePerNeedCount}[-]";
                    }
                }
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("超出最大容量!"));
            }
        }

        private void OnSureClick(GameObject go)
        {
            if (selectAddRoom < 1)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("扩容数量不能为0"));
                return;
            }

            GameMsg_C2S_ExtendAquarium msg = new GameMsg_C2S_ExtendAquarium();
            // Sends the resulting capacity, not the number of steps: capacity 4 with 2 steps
            // selected sends 6.
            msg.m_nCapacity = (byte) (CurRoomCount + selectAddRoom);
            CSingleton<ClientFish>.Singleton.SendExtendAquariumCup(msg);
        }

        private void OnChancelClick(GameObject go)
        {
            Close();
        }

        private void UpdateData()
        {
            // selectAddRoom still holds the count chosen before the server reply, so the tip
            // reports how many steps were just added.
            if (selectAddRoom > 0)
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("容量+{0}"), selectAddRoom));
            }

            // Nothing is left to buy at the maximum, so the window closes instead of refreshing.
            if (CSingleton<ClientFish>.Singleton.AquariumCapCount >= CSingleton<ClientFish>.Singleton.AquariumMaxCapCount)
            {
                Close();
                return;
            }

            stoneAllCount =
                CSingleton<ClientItem>.Singleton.GetItemAllCount(stoneID);
            selectAddRoom = 0;
            stonePerNeedCount = 0;
            // Greedily preselects steps from the current capacity while the owned stones cover the
            // running total. Take capacity 4, maximum 7, step costs 2, 3 and 5, and 6 stones: 2
            // fits (one step, total 2), 3 fits (two steps, total 5), and 5 would make 10, so the
            // loop stops at two steps costing 5.
            for (uint i = 0; i < maxRoomCount - CurRoomCount; i++)
            {
                if (CurRoomCount >= maxRoomCount || CurRoomCount+ selectAddRoom >= maxRoomCount)
                    break;
                int thisNeed = 0;
                if (stoneDir.TryGetValue(CurRoomCount + i, out thisNeed))
                {
                    if (stonePerNeedCount + thisNeed > stoneAllCount)
                    {
                        break;
                    }

                    selectAddRoom++;
                    stonePerNeedCount += thisNeed;
                }
            }

            // The plain color tag is enough here because the loop above never lets the total
            // exceed the owned stones.
            m_MaterialNum_1.text = $"[000000FF]{stoneAllCount}/{stonePerNeedCount}[-]";
            m_MaterialOldNum_2.text = CurRoomCount.ToString();
            m_materialAddNum_2.text = $"(+{selectAddRoom})";
            m_AddNum.text = $"{selectAddRoom}/{maxRoomCount - CurRoomCount}";
        }

        #endregion

        #region tool
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_aquarium_extend;
        }

        /// <summary>
        /// Releases both loaded images when the window hides; OnShowWnd creates and loads new ones
        /// on the next show.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            m_TextureStone = null;
            if (stoneAsset != null)
            {
                stoneAsset.Destroy();
                stoneAsset = null;
            }

            if (commonBGAsset != null)
            {
                commonBGAsset.Destroy();
                commonBGAsset = null;
                m_MainBG.mainTexture = null;
            }
        }

        #endregion
    }
}
