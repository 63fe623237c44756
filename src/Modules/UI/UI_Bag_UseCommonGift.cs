/*
 * A window for using several copies of a gift-type item at once. CreateWnd opens it above the bag
 * with the item as extra data, and OnShowWnd caps the usable count at 99. It then sets up a slider
 * with one step per unit and picks a title from the item's gene type. Slider moves are turned into
 * a use count. OK may first ask for confirmation when stamina would pass its cap, then calls
 * ClientItem.UseItem. A successful "OnUseItemRes" closes the window and shows a gene-specific tip.
 */
using Common;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Bag_UseCommonGift : UI_PopupWnd
    {
        [SerializeField]
        private UILabel m_LabelTitle;

        [SerializeField]
        private GameObject m_BtnMin;

        [SerializeField]
        private GameObject m_BtnMax;

        [SerializeField]
        private UILabel m_LabelItemName;

        [SerializeField]
        private UILabel m_LabelUseCount;

        [SerializeField]
        private UITexture m_TxItemIcon;

        [SerializeField]
        private UISlider m_SliderCount;

        /// <summary>
        /// Scratch value for the count computed from the slider; it is copied to m_UseCount only
        /// when it differs.
        /// </summary>
        private uint m_TempUseCount;
        /// <summary>
        /// Slider value that stands for a count of 1, set in OnShowWnd to just under 1/m_MaxCount;
        /// values below it are pushed back up to it.
        /// </summary>
        private float m_OnStepValue;

        private uint m_ItemID;
        private long m_ItemSingleID;

        private ClientData.ClientItemData m_Item;

        private MainImageAssetItem m_IconElem;

        private uint m_MaxCount = 1;
        private uint m_UseCount = 1;

        /// <summary>
        /// The item reaches OnShowWnd as wndData.ExData.
        /// </summary>
        public static void CreateWnd(ClientItemData item)
        {
            Modules.UI.UIManager.ShowUISync(Modules.UI.UIFlag.ui_bag, Modules.UI.UIFlag.ui_use_common_gift, Modules.UI.UIFlag.none, false, item, Modules.UI.UIFlag.none);
        }

        protected override void SetWndFlag()
        {
            m_UIID = Modules.UI.UIFlag.ui_use_common_gift;
        }

        public override void InitWndOnAwake()
        {        
            base.InitWndOnAwake();

            UIEventListener.Get(this.m_BtnMin).onClick = ClickBtnMin;
            UIEventListener.Get(this.m_BtnMax).onClick = ClickBtnMax;

            EventDelegate.Add(m_SliderCount.onChange, new EventDelegate.Callback(SliderOnChange));
        }

        /// <summary>
        /// Count = round(value × max). With max 4, a value of 0.5 gives 2. ClickBtnMin sets 0,
        /// which is below m_OnStepValue, so the slider is pushed back and the lowest count stays 1.
        /// </summary>
        private void SliderOnChange()
        {
            if (m_SliderCount.value < m_OnStepValue)
            {
                m_SliderCount.value = m_OnStepValue;
                return;
            }
            m_TempUseCount = (uint)Mathf.Round(m_SliderCount.value * m_MaxCount);
            if (m_UseCount != m_TempUseCount)
            {
                m_UseCount = m_TempUseCount; 
                RefreshUIByCount();
            }
        }

        private void RefreshUIByCount()
        {
            m_LabelUseCount.text = string.Format("{0}/{1}", m_UseCount, m_MaxCount);
        }

        /// <summary>
        /// RegisterMessage and RemoveMessage must stay paired so the handler is added once and
        /// removed once.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();

            Common.Messenger.Messenger<bool>.AddListener("OnUseItemRes", OnUseItemResHandle);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Common.Messenger.Messenger<bool>.RemoveListener("OnUseItemRes", OnUseItemResHandle);
        }

        public override void OnShowWnd(Modules.UI.UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Without extra data, every field keeps its value from the last time the window was
            // shown.
            if(wndData.ExData != null)
            {
                ClientItemData item = (ClientItemData)wndData.ExData;
                m_ItemSingleID = item.SingleID;
                m_Item = item;
                m_ItemID = item.ItemID;
                m_LabelItemName.text = item.ConfigData.f_Name;
                m_UseCount = 1;
                m_MaxCount = item.Count;
                // The cap keeps the count under 256, so the (byte) cast passed to UseItem never
                // truncates.
                if(m_MaxCount > 99)
                {
                    m_MaxCount = 99;
                }
           
                // One step per unit plus the zero position; for max 5 that is 6 steps: 0, 0.2, …
                // 1. With max 1 the slider gets a single step.
                if (m_MaxCount == 1)
                {
                    m_SliderCount.numberOfSteps = (int)m_MaxCount;
                }
                else
                {
                    m_SliderCount.numberOfSteps = (int)m_MaxCount + 1;
                }

                // The small subtraction puts the threshold just below the step value. For max 4 it
                // is 0.24999, and round(0.24999 × 4) still gives 1.
                m_OnStepValue = Mathf.Clamp01(1.0f / m_MaxCount) - 0.00001f;

                m_SliderCount.value = m_OnStepValue;

                RefreshUIByCount();

                ClearTxIcon();
                m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(item.ConfigData), true, false);
                m_IconElem.Load(delegate ()
                {
                    m_TxItemIcon.mainTexture = m_IconElem.TexObject;
                });

                // Title items leave m_LabelTitle untouched, and so do DanceGroupBuildItem items
                // whose gene2rdType is not 0.
                if (item.IsExpendableOther_ByGene(EGeneID.DanceGroupBuildItem))
                {
                    GeneData geneData = m_Item.GetGeneData();
                    if (geneData != null && geneData.gene2rdType == 0)
                    {
                        m_LabelTitle.text = Localization.Get("舞团成长加速器");
                    }
                }
                else if (!item.IsExpendableOther_ByGene(EGeneID.Title))
                {
                    if (item.IsExpendableOther_ByGene(EGeneID.SpiritId))
                    {
                        m_LabelTitle.text = Localization.Get("获得精灵");
                    }
                    else
                    {
                        m_LabelTitle.text = Localization.Get("普通礼包");
                    }
                }

                // Dance-group build items start at the maximum count instead of 1.
                GeneData sportGene = m_Item.GetGeneData();
                if (sportGene!=null&& sportGene.geneId == EGeneID.DanceGroupBuildItem)
                {
                    ClickBtnMax(null);
                }
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            ClearTxIcon();
        }

        private void ClearTxIcon()
        {
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;

                m_TxItemIcon.mainTexture = null;
            }
        }

        private void ClickBtnMin(GameObject go)
        {
            m_SliderCount.value = 0;
        }

        private void ClickBtnMax(GameObject go)
        {
            m_SliderCount.value = 1;
        }

        /// <summary>
        /// For items IsPtItem accepts, the stamina gained is checked against TotalAptUpperLimit.
        /// For example, with Apt 80, a reward count of 20, 2 uses and a limit of 100, 80 + 40 =
        /// 120, so the box reports 20 points of overflow. Confirming still uses the items through
        /// MsgBoxCallbackLimitTip_OK.
        /// </summary>
        protected override void OnClickBtnOk(GameObject go)
        { 
            if(CSingleton<ClientItem>.Singleton.IsPtItem(m_ItemID))
            {
                Item_t_gift item_gift = Config_t_gift.Singleton.GetConfig(m_ItemID);
                if (item_gift != null)
                {
                    RewardItemElem cost_item = GameHelper.ParseRewardItem(item_gift.f_RewardFemaleItem);

                    if (CSingleton<ClientPlayer>.Singleton.RoleInfo.Apt + cost_item.m_nCount * m_UseCount > CSingleton<ClientPlayer>.Singleton.TotalAptUpperLimit)
                    {
                        UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("体力上限：{0}，购买后将溢出 [ff0000]{1}[-] 点，是否继续？"), CSingleton<ClientPlayer>.Singleton.TotalAptUpperLimit, CSingleton<ClientPlayer>.Singleton.RoleInfo.Apt + cost_item.m_nCount * m_UseCount - CSingleton<ClientPlayer>.Singleton.TotalAptUpperLimit), MsgBoxCallbackLimitTip_OK, null, null);
                        return;
                    }
                }
            }

            CSingleton<ClientItem>.Singleton.UseItem(m_ItemSingleID, (byte)m_UseCount, 0);
        }

        /// <summary>
        /// Sends the same request as the normal OK path, ignoring the overflow.
        /// </summary>
        private void MsgBoxCallbackLimitTip_OK()
        {
            CSingleton<ClientItem>.Singleton.UseItem(m_ItemSingleID, (byte)m_UseCount, 0);
        }

        /// <summary>
        /// Only a true result closes the window; a false result leaves it open with no message.
        /// </summary>
        private void OnUseItemResHandle(bool result)
        {
            if (result)
            {
                CloseWnd();
                if (m_Item != null)
                {              
                    if (m_Item.IsExpendableOther_ByGene(EGeneID.DanceGroupBuildItem))
                    {
                        int addBuildExp = 0;
                        GeneData sportGene = m_Item.GetGeneData();
                        if (sportGene != null)
                        {
                            addBuildExp = sportGene.perAddExp;
                        }
                        // Total build experience is uses × perAddExp; for example, 3 uses at 50
                        // each shows 150, or 0 when there is no gene data.
                        UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("DanceGroup_AddBuildExp"), m_UseCount * addBuildExp));
                    }
                    else if( m_Item.GetGeneId() == EGeneID.SpiritId)
                    {
                        // The spirit config is looked up by gene2rdType, and its name is shown
                        // with the use count.
                        Item_t_spirit spirit_item = Config_t_spirit.Singleton.GetConfigById((uint)m_Item.GetGeneData().gene2rdType);

                        UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("UseItemGetSpirit"), spirit_item.f_SpiritName ,m_UseCount.ToString()));
                    }

                }
            }
        }
    }
}
