/*
 * Drives the fish-storage window: it lays out the bag's fish as cards in groups of five under a
 * grid, and hosts two overlay panels, one for moving a fish into the aquarium and one for
 * recycling fish into another item. Each card calls back through the IFishHourse methods, which
 * open a panel and fill it from client data and config tables. Confirming a panel sends a request
 * through the fish client singleton, and the window rebuilds its cards when the registered
 * messages arrive. The background, fish and recycle-item textures are loaded lazily and released
 * in OnHideWnd.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Aquarium_FishHourse : UIWndBase, IFishHourse
    {
        [SerializeField]
        private GameObject m_Mode_EnWater;
        [SerializeField]
        private GameObject m_Mode_ReUse;

        [SerializeField]
        private UITexture m_MainBGTex;
        [SerializeField]
        private GameObject m_Btn_MainReturn;
        [SerializeField]
        private UIGrid m_Grid;
        [SerializeField]
        private GameObject m_FishCardGroup;

        [SerializeField]
        private GameObject m_Btn_EnWaterReturn;
        [SerializeField]
        private UITexture m_EnWaterTex;
        [SerializeField]
        private UILabel m_CurCapLab;

        [SerializeField]
        private UIInput m_EnWaterInput;
        [SerializeField]
        private GameObject m_Btn_EnWaterSure;
        [SerializeField]
        private GameObject m_Btn_EnWaterChancel;
        [SerializeField]
        private GameObject m_BtnEnwaterAdd;
        [SerializeField]
        private GameObject m_BtnEnwaterReduce;


        [SerializeField]
        private UITexture m_ReUseBGTex;
        [SerializeField]
        private UITexture m_ReUseTex_Fish;
        [SerializeField]
        private UITexture m_ReUseTex_FishMeat;
        [SerializeField]
        private GameObject m_Btn_ReUseReturn;
        [SerializeField]
        private UILabel m_ReUseItemFishName;
        [SerializeField]
        private UILabel m_ReUseItemFishNum;
        [SerializeField]
        private UILabel m_ReUseItemFishMeatName;
        [SerializeField]
        private UILabel m_ReuseFishMeatNum;

        [SerializeField]
        private GameObject m_Btn_ReUseAdd;
        [SerializeField]
        private GameObject m_Btn_ReUseReduse;

        [SerializeField]
        private UIInput m_ReUseChooseNumInput;
        [SerializeField]
        private GameObject m_Btn_ReUseSure;
        [SerializeField]
        private GameObject m_Btn_ReUseChancel;

        /// <summary>
        /// Item IDs from the bag, in display order; fish i goes to group i / perCount, slot i %
        /// perCount.
        /// </summary>
        private List<uint> fishList = new List<uint>();
        /// <summary>
        /// Cards per group; ShowItem indexes a group's items array with i % perCount, so the group
        /// template needs at least this many items.
        /// </summary>
        private int perCount = 5;
        /// <summary>
        /// Kept the same length as allGroup and in the same order as the instantiated grid
        /// children.
        /// </summary>
        private List<UI_Aquarium_FishHourse_Group> groupList = new List<UI_Aquarium_FishHourse_Group>();
        
        private Common.MainImageAssetItem commonBGAsset;
        private Common.MainImageAssetItem fishMeatAsset;
        private Common.MainImageAssetItem fishAsset;

        private bool ClickReUse = false;
        private bool ClickEnWater = false;
        private int allFishCount = 0;
        private int allGroup = 0;

        /// <summary>
        /// Number of fish chosen for recycling; the add and reduce buttons keep it between 1 and
        /// selectFishAllCount.
        /// </summary>
        private uint selectReUseCount = 0;
        private uint selectFishAllCount = 0;
        /// <summary>
        /// How many recycle items one fish yields; the preview shows selectReUseCount *
        /// itemPerCount, so 3 fish at 4 each shows 12.
        /// </summary>
        private uint itemPerCount = 0;
        private GameHelper.RewardItem recycleItem;
        /// <summary>
        /// Item ID of the fish open in the recycle panel; used both to send the request and to
        /// rebuild the panel after the result arrives.
        /// </summary>
        private uint chooseRecylceItem = 0;
        /// <summary>
        /// Wires the buttons and both input submit events once; the panel handlers read state set
        /// by FishEnwater or FishReUse, so they assume a panel was opened first.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_Btn_MainReturn).onClick = OnMainReturnClick;

            UIEventListener.Get(m_Btn_ReUseReturn).onClick = OnReUseReturnClick;

            UIEventListener.Get(m_Btn_EnWaterReturn).onClick = OnEnWaterReturnClick;
            UIEventListener.Get(m_Btn_EnWaterSure).onClick = OnEnWaterSure;
            UIEventListener.Get(m_Btn_EnWaterChancel).onClick = OnEnWaterChancel;
            EventDelegate.Add(m_EnWaterInput.onSubmit, OnSubmitInput);

            EventDelegate.Add(m_ReUseChooseNumInput.onSubmit, OnReuseInputSub);
            UIEventListener.Get(m_Btn_ReUseAdd).onClick = OnAddClick;
            UIEventListener.Get(m_Btn_ReUseReduse).onClick = OnReduseClick;
            UIEventListener.Get(m_Btn_ReUseSure).onClick = OnReUseSureClick;
            UIEventListener.Get(m_Btn_ReUseChancel).onClick = OnReUseChancelClick;

            UIEventListener.Get(m_BtnEnwaterAdd).onClick = OnEnwaterAddClick;
            UIEventListener.Get(m_BtnEnwaterReduce).onClick = OnEnwaterReduceClick;
        }

        /// <summary>
        /// Builds the cards on each show and loads the shared background only when no asset is
        /// held; OnHideWnd clears that asset, so each show reloads it and puts the one texture on
        /// all three backgrounds.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            InitFishHourseShow();
            if (commonBGAsset == null)
            {
                commonBGAsset = new Common.MainImageAssetItem("UI_BG/", "idol_road_popwnd", true);
                commonBGAsset.Load(delegate()
                {
                    m_MainBGTex.mainTexture = commonBGAsset.TexObject;
                    m_EnWaterTex.mainTexture = commonBGAsset.TexObject;
                    m_ReUseBGTex.mainTexture = commonBGAsset.TexObject;
                });
            }
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Enter-water results refresh the cards and may close that panel, update messages only
            // refresh the cards, and recycle results refresh both the cards and the recycle panel.
            Common.Messenger.Messenger.AddListener("str_OnAquariumEnWater", UpdateFishHourse);
            Common.Messenger.Messenger.AddListener("str_OnAquariumUpdateFishHourse", UpdateGroupShow);
            Common.Messenger.Messenger.AddListener("str_OnAquariumRecycle", OnReUseRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            // Removes the same delegates that RegisterMessage added, so each listener is matched
            // and detached.
            Common.Messenger.Messenger.RemoveListener("str_OnAquariumEnWater", UpdateFishHourse);
            Common.Messenger.Messenger.RemoveListener("str_OnAquariumUpdateFishHourse", UpdateGroupShow);
            Common.Messenger.Messenger.RemoveListener("str_OnAquariumRecycle", OnReUseRes);
        }

        private void InitFishHourseShow()
        {
            fishList = CSingleton<ClientData.ClientFish>.Singleton.GetBagFishList();
            allFishCount = fishList.Count;
            // Ceiling division: 12 fish at 5 per group gives 12 % 5 = 2 > 0, so 12 / 5 + 1 = 3
            // groups; 10 fish gives exactly 2; 0 fish gives 0.
            allGroup = allFishCount % perCount > 0 ? ((allFishCount / perCount) + 1) : allFishCount / perCount;
            for (int i = 0; i < allGroup; i++)
            {
                GameObject fishGroup = GameObject.Instantiate(m_FishCardGroup);
                fishGroup.transform.parent = m_Grid.transform;
                // Setting transform.parent keeps the world transform, so local scale is reset to
                // one to match the grid.
                fishGroup.transform.localScale = Vector3.one;
                groupList.Add(fishGroup.GetComponent<UI_Aquarium_FishHourse_Group>());
            }
            // Lays out the new children before ShowAllItem fills them.
            m_Grid.Reposition();
            ShowAllItem();
        }

        /// <summary>
        /// Reconciles the group count with a fresh bag list instead of rebuilding: groups are added
        /// or destroyed at the end only, then every card is refilled. Going from 11 fish (3 groups)
        /// to 9 fish (2 groups) destroys the last group.
        /// </summary>
        private void UpdateGroupShow()
        {
            fishList = CSingleton<ClientData.ClientFish>.Singleton.GetBagFishList();
            allFishCount = fishList.Count;
            int newGroup = allFishCount % perCount > 0 ? ((allFishCount / perCount) + 1) : allFishCount / perCount;

            if (newGroup != allGroup)
            {
                if (newGroup > allGroup)
                {
                    int add = newGroup - allGroup;
                    for (int i = 0; i < add; i++)
                    {
                        GameObject fishGroup = GameObject.Instantiate(m_FishCardGroup);
                        fishGroup.transform.parent = m_Grid.transform;
                        // As in the initial build, localScale is reset after reparenting.
                        fishGroup.transform.localScale = Vector3.one;
                        groupList.Add(fishGroup.GetComponent<UI_Aquarium_FishHourse_Group>());
                    }
                    m_Grid.Reposition();
                }
                else
                {
                    int dd = allGroup - newGroup;
                    for (int i = 0; i < dd; i++)
                    {
                        //删除回一个
                        GameObject.Destroy(groupList[groupList.Count - 1].gameObject);
                        // Destroy takes effect at frame end, but the reference is removed at once
                        // so ShowAllItem cannot index the dying group.
                        groupList.RemoveAt(groupList.Count - 1);
                    }
                }
                // Stored only after the add or remove loop, because both loops compute their
                // counts from the old value.
                allGroup = newGroup;
            }
            ShowAllItem();
        }

        /// <summary>
        /// Handles the enter-water result: refreshes the cards, then closes the enter-water panel
        /// once the bag holds none of the fish that was sent.
        /// </summary>
        private void UpdateFishHourse()
        {
            UpdateGroupShow();
            if (enWaterFish != null && CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(enWaterFish.m_nItemID) < 1)
            {
                m_Mode_EnWater.SetActive(false);
            }
        }

        /// <summary>
        /// Hides every slot first so slots past the last fish in the final group stay hidden, then
        /// fills slots in order; fish index 7 lands in group 1, slot 2.
        /// </summary>
        private void ShowAllItem()
        {
            for (int i = 0; i < groupList.Count; i++)
            {
                //清空所有
                groupList[i].CloseAllItem();
            }
            int group = 0;
            int cur = 0;
            for (int i = 0; i < allFishCount; i++)
            {
                group = i / perCount;
                cur = i % perCount;
                groupList[group].ShowItem(cur, fishList[i], this);
            }
            // An open enter-water panel is re-run through EnWaterShow so its capacity label
            // matches the new data; this also resets its count to 1.
            if (m_Mode_EnWater.activeSelf)
            {
                EnWaterShow(chooseEnwaterFish);
            }
        }

        private void OnMainReturnClick(GameObject go)
        {
            Close();
        }

        //鱼塘入水相关
        private uint enWaterCount = 1;//记录入水的数量

        /// <summary>
        /// Request template reused across openings; its count mirrors enWaterCount and is copied
        /// into a new element on confirm.
        /// </summary>
        JallaRa.RewardItemElem enWaterFish = new JallaRa.RewardItemElem();
        /// <summary>
        /// Element handed over by the card; its m_nCount is the owned total at click time and
        /// serves as the upper bound for enWaterCount.
        /// </summary>
        JallaRa.RewardItemElem chooseEnwaterFish;

        private uint maxCupCount;
        /// <summary>
        /// Aquarium capacity; free space is curCupCount - curAquariumFishCount.
        /// </summary>
        private uint curCupCount;
        private uint curAquariumFishCount;

        /// <summary>
        /// Card callback for the enter-water button; the panel is shown and the fish remembered
        /// before EnWaterShow fills it.
        /// </summary>
        public void FishEnwater(JallaRa.RewardItemElem item)
        {
            m_Mode_EnWater.SetActive(true);
            chooseEnwaterFish = item;
            EnWaterShow(item);
        }

        /// <summary>
        /// Card callback for the recycle button; only the item ID is used, as the owned count is
        /// read again in InitReUseShow.
        /// </summary>
        public void FishReUse(JallaRa.RewardItemElem item)
        {
            m_Mode_ReUse.SetActive(true);
            InitReUseShow(item.m_nItemID);
        }

        /// <summary>
        /// Opens the family window from the aquarium, passing the fish item ID along.
        /// </summary>
        public void FishSend(uint id)
        {
            //鱼的赠送
            UIManager.ShowUISync(UIFlag.ui_aquarium, UIFlag.ui_aquarium_family, UIFlag.none, false, id, UIFlag.none);
        }

        private void OnReUseReturnClick(GameObject go)
        {
            m_Mode_ReUse.SetActive(false);
        }

        /// <summary>
        /// Looks up the recycle config for the fish to get the output item and its per-fish amount,
        /// loads both icons, reads the owned count and resets the selection to 1. The output icon
        /// loads only when no asset is held, while the fish icon is destroyed and reloaded on every
        /// call.
        /// </summary>
        private void InitReUseShow(uint info)
        {
            recycleItem = Config_t_aquarium_recycle.Singleton.GetConfig(info).GetRecycleItem();
            Item_t_item item = Config_t_item.Singleton.GetConfig(recycleItem.ItemID);
            itemPerCount = (uint)recycleItem.ItemCount;
            if (fishMeatAsset == null)
            {
                fishMeatAsset = new Common.MainImageAssetItem("ItemIcon/", item.f_IconName, true);
                fishMeatAsset.Load(delegate()
                {
                    m_ReUseTex_FishMeat.mainTexture = fishMeatAsset.TexObject;
                });
            }
            if (fishAsset != null)
            {
                fishAsset.Destroy();
                fishAsset = null;
            }
            fishAsset = new Common.MainImageAssetItem("ItemIcon/", Config_t_item.Singleton.GetConfig(info).f_IconName, true);
            fishAsset.Load(delegate()
            {
                m_ReUseTex_Fish.mainTexture = fishAsset.TexObject;
            });
            selectFishAllCount = CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(info);
            selectReUseCount = 1;

            m_ReUseItemFishName.text = Config_t_item.Singleton.GetConfig(info).f_Name;
            m_ReUseItemFishNum.text = string.Format("{0}/{1}", selectReUseCount, selectFishAllCount);

            m_ReUseChooseNumInput.value = selectReUseCount.ToString();
            m_ReUseItemFishMeatName.text = item.f_Name;
            m_ReuseFishMeatNum.text = string.Format("{0}", selectReUseCount * itemPerCount);
            chooseRecylceItem = info;
        }

        /// <summary>
        /// Raises the selection by one up to the owned total; at the limit a tip is shown instead
        /// and nothing changes.
        /// </summary>
        private void OnAddClick(GameObject go)
        {
            if (selectReUseCount < selectFishAllCount)
            {
                selectReUseCount++;
                m_ReUseChooseNumInput.value = selectReUseCount.ToString();
                m_ReUseItemFishNum.text = string.Format("{0}/{1}", selectReUseCount, selectFishAllCount);
                m_ReuseFishMeatNum.text = string.Format("{0}", selectReUseCount * itemPerCount);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("超出回收鱼的数量!"));
            }
        }

        /// <summary>
        /// Lowers the selection by one but never below 1; at 1 the click does nothing.
        /// </summary>
        private void OnReduseClick(GameObject go)
        {
            if (selectReUseCount > 1)
            {
                selectReUseCount--;
                m_ReUseChooseNumInput.value = selectReUseCount.ToString();
                m_ReUseItemFishNum.text = string.Format("{0}/{1}", selectReUseCount, selectFishAllCount);
                m_ReuseFishMeatNum.text = string.Format("{0}", selectReUseCount * itemPerCount);
            }
        }

        /// <summary>
        /// Sends the chosen fish ID and count as a recycle request; the panel is not closed here,
        /// as OnReUseRes refreshes or closes it.
        /// </summary>
        private void OnReUseSureClick(GameObject go)
        {
            JallaRa.RewardItemElem itemElem = new JallaRa.RewardItemElem();
            itemElem.m_nItemID = chooseRecylceItem;
            itemElem.m_nCount = selectReUseCount;
            itemElem.m_nMatune = -1;
            JallaRa.GameMsg_C2S_Recycle gameMsg = new JallaRa.GameMsg_C2S_Recycle();
            gameMsg.m_fish = itemElem;
            CSingleton<ClientData.ClientFish>.Singleton.SendRecycleFish(gameMsg);
        }

        private void OnReUseChancelClick(GameObject go)
        {
            m_Mode_ReUse.SetActive(false);
        }

        private void OnReuseInputSub()
        {
            //计算点击结算后的数值
            string num = m_ReUseChooseNumInput.value;
            // Empty input counts as 1, spaces are removed, and the parsed value is cut to the
            // owned total: typing "2 0" with 12 owned gives 20, then 12.
            if (string.IsNullOrEmpty(num))
            {
                num = 1.ToString();
            }
            num = num.Replace(" ", "");
            selectReUseCount = UInt32.Parse(num);
            if (selectReUseCount > selectFishAllCount)
            {
                selectReUseCount = selectFishAllCount;
            }
            // Writes the clamped value back so the field shows what will be sent.
            m_ReUseChooseNumInput.value = selectReUseCount.ToString();
            m_ReUseItemFishNum.text = string.Format("{0}/{1}", selectReUseCount, selectFishAllCount);
            m_ReuseFishMeatNum.text = string.Format("{0}", selectReUseCount * itemPerCount);
        }

        /// <summary>
        /// Handles the recycle result: refreshes the cards, shows a reward window if the client
        /// recorded any recycled items, closes the panel when none of the fish are left, and
        /// re-reads the panel's counts for the same fish.
        /// </summary>
        private void OnReUseRes()
        {
            UpdateGroupShow();
            List<JallaRa.RewardItemElem> list = CSingleton<ClientData.ClientFish>.Singleton.recycleItemList;
            if (list != null && list.Count > 0)
            {
                UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.none, list);
            }
            if (CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(chooseRecylceItem) == 0)
            {
                m_Mode_ReUse.SetActive(false);
            }
            InitReUseShow(chooseRecylceItem);
        }

        private void OnEnWaterReturnClick(GameObject go)
        {
            m_Mode_EnWater.SetActive(false);
        }

        /// <summary>
        /// Adds one, then clamps to the owned count and to free space; aa is the smaller of the
        /// two, so the if leaves the count at that minimum. With 3 owned, capacity 10 and 8 fish in
        /// the aquarium, pressing add at 2 gives 3, stays 3 against the owned count, then drops to
        /// 2.
        /// </summary>
        private void OnEnwaterAddClick(GameObject go)
        {
            enWaterCount++;
            enWaterCount = enWaterCount > chooseEnwaterFish.m_nCount ? chooseEnwaterFish.m_nCount : enWaterCount;
            uint aa = (curCupCount - curAquariumFishCount) > enWaterCount ? enWaterCount : (curCupCount - curAquariumFishCount);
            if (enWaterCount > aa)
            {
                enWaterCount = aa;
            }
            m_EnWaterInput.value = enWaterCount.ToString();
            enWaterFish.m_nCount = enWaterCount;
        }

        /// <summary>
        /// Never goes below 1; at 1 the click returns early.
        /// </summary>
        private void OnEnwaterReduceClick(GameObject go)
        {
            if (enWaterCount <= 1)
            {
                return;
            }
            enWaterCount--;
            m_EnWaterInput.value = enWaterCount.ToString();
            enWaterFish.m_nCount = enWaterCount;
        }

        /// <summary>
        /// Resets the count to 1 and reads the aquarium's current fish count and capacity, so the
        /// label shows for example 8/10.
        /// </summary>
        private void EnWaterShow(JallaRa.RewardItemElem info)
        {
            enWaterCount = 1;
            curAquariumFishCount = (uint)CSingleton<ClientData.ClientFish>.Singleton.myAquariumFishDir.Count;
            curCupCount = CSingleton<ClientData.ClientFish>.Singleton.AquariumCapCount;

            m_CurCapLab.text = string.Format("{0}/{1}", curAquariumFishCount, curCupCount);
            m_EnWaterInput.value = enWaterCount.ToString();
            enWaterFish.m_nItemID = info.m_nItemID;
            enWaterFish.m_nCount = enWaterCount;
            enWaterFish.m_nMatune = -1;
        }

        /// <summary>
        /// Rejects a count below 1 or above the free space with a tip. Otherwise it copies the
        /// template into a new element for the message and closes the panel at once, before any
        /// result arrives.
        /// </summary>
        private void OnEnWaterSure(GameObject go)
        {
            if (enWaterCount < 1)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请检查数量"));
                return;
            }
            if (enWaterCount > (curCupCount - curAquariumFishCount))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("容量已满"));
                return;
            }
            JallaRa.RewardItemElem rm = new JallaRa.RewardItemElem();
            rm.m_nItemID = enWaterFish.m_nItemID;
            rm.m_nCount = enWaterFish.m_nCount;
            rm.m_nMatune = enWaterFish.m_nMatune;
            JallaRa.GameMsg_C2S_IntoAquarium info = new JallaRa.GameMsg_C2S_IntoAquarium();
            info.m_fish = rm;
            CSingleton<ClientData.ClientFish>.Singleton.SendEnWaterFish(info);

            m_Mode_EnWater.SetActive(false);
        }

        private void OnEnWaterChancel(GameObject go)
        {
            m_Mode_EnWater.SetActive(false);
        }

        /// <summary>
        /// Parsed like the recycle input (empty means 1, spaces removed), then clamped to the owned
        /// count and free space in the same way as the add button.
        /// </summary>
        private void OnSubmitInput()
        {
            //计算点击结算后的数值
            string num = m_EnWaterInput.value;
            if (string.IsNullOrEmpty(num))
            {
                num = 1.ToString();
            }
            num = num.Replace(" ", "");
            enWaterCount = UInt32.Parse(num);
            enWaterCount = enWaterCount > chooseEnwaterFish.m_nCount ? chooseEnwaterFish.m_nCount : enWaterCount;

            uint aa = (curCupCount - curAquariumFishCount) > enWaterCount ? enWaterCount : (curCupCount - curAquariumFishCount);
            if (enWaterCount > aa)
            {
                enWaterCount = aa;
            }
            m_EnWaterInput.value = enWaterCount.ToString();
            enWaterFish.m_nCount = enWaterCount;
        }

        private void OnEnWaterRes()
        {
            
        }

        /// <summary>
        /// Registers this window under its UI flag.
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_aquarium_fishhourse;
        }

        /// <summary>
        /// Releases the three window textures and clears both the asset fields and the UITexture
        /// references, so the next show reloads them; card icons are released by each card in its
        /// own OnDestroy.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (fishAsset != null)
            {
                fishAsset.Destroy();
                fishAsset = null;
                m_ReUseTex_Fish.mainTexture = null;
            }
            if(fishMeatAsset != null)
            {
                fishMeatAsset.Destroy();
                fishMeatAsset = null;
                m_ReUseTex_FishMeat.mainTexture = null;
            }
            if (commonBGAsset != null)
            {
                commonBGAsset.Destroy();
                commonBGAsset = null;
                m_MainBGTex.mainTexture = null;
                m_EnWaterTex.mainTexture = null;
                m_ReUseBGTex.mainTexture = null;
            }
        }
    }
}
