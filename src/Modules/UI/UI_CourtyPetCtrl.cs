/*
 * Runs the courtyard pet panel in two modes. Create(1) lists owned pets in WrapContent1, and any
 * other index lists every pet config row for adoption in WrapContent2. Awake reads once whether
 * pets are unlocked and subscribes to drop-info and reward messages. Create sets the title, stops
 * there if pets are locked, and otherwise shows the panel and requests drop info. The server reply
 * reaches OpenRewardWnd, which records the day and toggles the claim button. OnClickGet sends that
 * day back, and ShowReward hides the button and opens the reward window. OnDestroy removes both
 * listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using JallaRa;
using ClientData;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_CourtyPetCtrl : MonoBehaviour
    {
        #region 变量

        #region Inspector调整的变量

        [SerializeField]
        private GameObject bg1;
        [SerializeField]
        private GameObject bg2;
        [SerializeField]
        private GameObject btn_SetPetPos;
        [SerializeField]
        private GameObject btn_BuyPet;
        [SerializeField]
        private UIWrapContentHelper WrapContent1;
        [SerializeField]
        private UIWrapContentHelper WrapContent2;
        [SerializeField]
        private UI_PetRow PetRowPrefab = null;
        [SerializeField]
        private UI_BuyPetRow BuyPetRowPrefab = null;
        [SerializeField]
        private GameObject m_BtnGet = null;
        [SerializeField]
        private UILabel m_LblUnlock;
        [SerializeField]
        private UILabel m_LblTip = null;


        #endregion

        // 记录当前选择的id
        private ushort m_SelectExchangeID = 0;
        /// <summary>
        /// Assigned in Create from the current home's pet list and read by OnInitItem1. It stays
        /// null until Create runs past the lock check.
        /// </summary>
        private List<HomePetInfo> homepetList;

        /// <summary>
        /// Key of the last entry seen in the drop-info reply, sent back as the day in the claim
        /// request. It is 0 if no reply has arrived yet.
        /// </summary>
        private uint Today = 0;//当前次数
        /// <summary>
        /// When false, the unlock label is shown and Create stops right after setting the title.
        /// </summary>
        private bool checkUnlock = false;
        #endregion

        /// <summary>
        /// 初始化各种控件响应事件
        /// </summary>
        public void Awake()
        {
            UIEventListener.Get(btn_SetPetPos).onClick = OnClickSetPetPos;
            UIEventListener.Get(btn_BuyPet).onClick = OnShowBuyPet;
            UIEventListener.Get(m_BtnGet).onClick = OnClickGet;

            WrapContent1.onInitItem = OnInitItem1;
            WrapContent2.onInitItem = OnInitItem2;

            Common.Messenger.Messenger<GameMsg_S2C_GetPetDropInfoRes>.AddListener("str_IsHavePetDropReward", OpenRewardWnd);
            Common.Messenger.Messenger<List<RewardItemElem>>.AddListener("str_HomePetDropReward", ShowReward);
            // Read only here, so a change in unlock state is not seen until the component is
            // created again.
            checkUnlock = CSingleton<ClientCourtyard>.Singleton.CheckPetIsLock();
            m_LblUnlock.gameObject.SetActive(!checkUnlock);
            m_LblUnlock.text = checkUnlock ? "" : string.Format(Localization.Get("家园{0}级解锁"), CSingleton<ClientCourtyard>.Singleton.petLevel);
        }

        private void OnDisable()
        {
            // Once disabled, the claim button stays hidden until a new drop-info reply shows it
            // again.
            m_BtnGet.SetActive(false);
        }

        void OpenRewardWnd(GameMsg_S2C_GetPetDropInfoRes res)
        {
            // Each entry overwrites Today and the button state, so the last entry enumerated
            // decides both. A true value hides the button and a false value shows it. An empty map
            // changes neither.
            foreach(var v in res.m_RewardsInfo.m_mapDrop)
            {
                Today = v.Key;
                if(v.Value)
                {
                    m_BtnGet.SetActive(false);
                }
                else
                {
                    m_BtnGet.SetActive(true);
                }
            }
        }
        void ShowReward(List<RewardItemElem> arg1)
        {
            m_BtnGet.SetActive(false);
            List<RewardItemElem> list = arg1;
            // The button is hidden on every reward message, but the reward window opens only for a
            // non-empty list.
            if (list != null && list.Count > 0)
            {
                UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.none, list);
            }
        }

        /// <summary>
        /// 响应跳转到购买界面点击
        /// </summary>
        private void OnShowBuyPet(GameObject go)
        {
            Common.Messenger.Messenger<bool>.Broadcast("HomePet_GotoBuyPet", true);
        }

        /// <summary>
        /// 响应宠物情况界面的摆放宠物按钮点击
        /// </summary>
        private void OnClickSetPetPos(GameObject go)
        {
            UI_Courtyard_Pet.Create(UIFlag.none);
        }

        public void Create(uint index)
        {
            if (index == 1)
            {
                m_LblTip.text = Localization.Get("宠物管理");
            }
            else
            {
                m_LblTip.text = Localization.Get("宠物领养");
            }          
            // Locked panels get their title and nothing else; no list is filled and no request is
            // sent.
            if(checkUnlock == false)
            {
                return;
            }
            m_BtnGet.SetActive(false);
            homepetList = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.petList;
            // The buy-pet shortcut appears only when the home has no pets.
            if(homepetList.Count == 0 && checkUnlock)
            {
                btn_BuyPet.SetActive(true);
            }
            else
            {
                btn_BuyPet.SetActive(false);
            }
            OnShowPanel(index);
            // The reply to this request arrives through the str_IsHavePetDropReward message
            // handled by OpenRewardWnd.
            GameMsg_C2S_GetPetDropInfo pinfo = new GameMsg_C2S_GetPetDropInfo();
            CSingleton<ClientCourtyard>.Singleton.GetHomePetDropInfo(pinfo);
        }

        /// <summary>
        /// 已选择面板的界面显示
        /// </summary>
        /// <param name="id"></param>
        private void OnShowPanel(uint id)
        {
            // Only 1 selects the owned-pet view; every other value selects the adoption view.
            if (id == 1)
            {
                btn_SetPetPos.SetActive(true);
                OnShowPetWnd();               
                bg1.SetActive(true);
                bg2.SetActive(false);
            }
            else
            {
                btn_SetPetPos.SetActive(false);
                OnShowBuyPetWnd();
                bg2.SetActive(true);
                bg1.SetActive(false);
            }
        }

        /// <summary>
        /// 列表中的每一个元素赋值
        /// </summary>
        private void OnInitItem1(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // wrapIndex indexes rows in the order PrepareCell returned them. Rows whose start
            // index is past the data are left untouched, and rows that run past the end hide their
            // extra slots themselves.
            if (minIndex < homepetList.Count)
            {
                mPetRowList[wrapIndex].InitRow(minIndex, maxIndex, homepetList);
            }
        }

        /// <summary>
        /// 列表中的每一个元素赋值
        /// </summary>
        private void OnInitItem2(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Same guard as OnInitItem1, over the config list. Each row also receives this
            // controller.
            if (minIndex < mItemList.Count)
            {
                mRowList[wrapIndex].InitRow(minIndex, maxIndex, mItemList,this);
            }
        }

        private void OnClickGet(GameObject go)
        {
            GameMsg_C2S_PetDailyReward req = new GameMsg_C2S_PetDailyReward();
            // Today comes from the latest drop-info reply, or is 0 if none has been received.
            req.m_nDay = Today;
            CSingleton<ClientCourtyard>.Singleton.GetHomePetDropReward(req);
        }

        private void OnShowPetWnd(bool isResetPanel = false)
        {
            Dictionary<uint, HomePetInfo> dict = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapPet;
            // Row cells are created once per wrap content; later calls only reset the range and
            // positions.
            if (!WrapContent1.WasInitPrefab)
            {
                List<GameObject> goList = WrapContent1.PrepareCell(PetRowPrefab.gameObject);
                for (int i = 0, imax = goList.Count; i < imax; ++i)
                {
                    UI_PetRow row = goList[i].GetComponent<UI_PetRow>();
                    if (row)
                    {
                        mPetRowList.Add(row);
                    }
                }
            }

            // The range is sized from the pet map's count, while OnInitItem1 reads entries from
            // homepetList.
            WrapContent1.SetItemRange(dict.Count);
            WrapContent1.ResetPanelAndClildPos();
        }

        #region 家园宠物逻辑
        //待购买的宠物列表
        List<UI_BuyPetRow> mRowList = new List<UI_BuyPetRow>();
        List<UI_PetRow> mPetRowList = new List<UI_PetRow>();
        List<Item_t_home_pet> mItemList = new List<Item_t_home_pet>();

        // ---------------------购买宠物
        private void OnShowBuyPetWnd()
        {
            // As in OnShowPetWnd, buy rows are prepared only once.
            if (!WrapContent2.WasInitPrefab)
            {
                List<GameObject> goList = WrapContent2.PrepareCell(BuyPetRowPrefab.gameObject);
                for (int i = 0, imax = goList.Count; i < imax; ++i)
                {
                    UI_BuyPetRow row = goList[i].GetComponent<UI_BuyPetRow>();
                    if (row)
                    {
                        mRowList.Add(row);
                    }
                }
            }

            // The list is rebuilt on each call from the whole pet config array, with no filtering.
            mItemList.Clear();           
            Item_t_home_pet[] itemArray = Config_t_home_pet.Singleton.Array;
            byte sex = (byte)CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;          
 
            for (int i = 0, imax = itemArray.Length; i < imax; ++i)
            {
                mItemList.Add(itemArray[i]);             
            }

            WrapContent2.SetItemRange(mItemList.Count);
            WrapContent2.ResetPanelAndClildPos();
        }
        #endregion

        void OnDestroy()
        {
            // Removes the same two listeners added in Awake.
            Common.Messenger.Messenger<GameMsg_S2C_GetPetDropInfoRes>.RemoveListener("str_IsHavePetDropReward", OpenRewardWnd);
            Common.Messenger.Messenger<List<RewardItemElem>>.RemoveListener("str_HomePetDropReward", ShowReward);
        }
    }
}
