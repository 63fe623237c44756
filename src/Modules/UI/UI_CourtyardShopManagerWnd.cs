
/*
 * Courtyard shop manager window with four top tabs (purchase, order, workshop, pet), plus sub-tabs
 * for purchase categories and pet views. CreateWnd opens it with a CourtyardShopEnter; OnShowWnd
 * stores it, and FirstShow reads it to pick the starting tab. Each tab handler writes the chosen
 * shop back into that object and calls ShowPanel, which switches panels, plays the purchase tween
 * and sets the NPC greeting. A purchase sub-tab clears the purchase panel, asks the courtyard
 * client for that category's shop data, then refreshes the panel. When ShowNpc is set, an NPC
 * model is loaded after the window shows and destroyed when it hides.
 */
using Common.Messenger;

using ClientData;

using NewPlayer;

using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using JallaRa;

using JallaRa.Network.Utility;





namespace Modules.UI

{

    public class UI_CourtyardShopManagerWnd : UIWndBase

    {

        [SerializeField] private UITextureEx m_TexBg;

        [SerializeField] private UITextureEx m_TexBgRight;

        [SerializeField] private GameObject m_BtnClose;

        [SerializeField] private UITextureEx m_TexChat;

        [SerializeField] private UIToggle m_BtnPurchase;

        [SerializeField] private UIToggle m_BtnOrder;

        [SerializeField] private UIToggle m_BtnWorkshop;

        [SerializeField] private UIToggle m_BtnPet;



        [SerializeField] private UI_CourtyardPurchaseWnd PanelPurchase;

        [SerializeField] private GameObject PanelOrder;

        [SerializeField] private GameObject PanelWorkshop;

        [SerializeField] private UI_CourtyPetCtrl PanelPet;

        [Header("Purchase Toggle")]

        [SerializeField] private UIToggle m_BtnPurchaseAll;

        [SerializeField] private UIToggle m_BtnPurchaseSeed;

        [SerializeField] private UIToggle m_BtnPurchaseFeri;

        [SerializeField] private UIToggle m_BtnPurchaseFurn;

        [SerializeField] private UIToggle m_BtnPurchaseMat;

        [SerializeField] private UIToggledObjects[] m_ToggledObjectsPurchase;

        [Header("Pet Toggle")]

        [SerializeField] private UIToggle m_BtnPetManager;

        [SerializeField] private UIToggle m_BtnPetGet;

        [SerializeField] private UIToggledObjects[] m_ToggledObjectsPet;



        [Space(10)]

        [SerializeField] private TweenPosition m_TweenPos;

        [SerializeField] private GameObject m_Puchase;

        [SerializeField] private GameObject m_Pet;





        [SerializeField] private UIModelTextureCtrl m_ModelTextureCtrl;

        [SerializeField] private GameObject m_ChatShow;

        [SerializeField] private UILabel m_LblChatShow;



        /// <summary>
        /// Set from the window data on each show. Tab handlers change its CourtyardShop, so the
        /// selected tab is recorded in this same object.
        /// </summary>
        private CourtyardShopEnter shopEnter;

        /// <summary>
        /// Created by the load callback in ShowNPC and destroyed in OnHideWnd.
        /// </summary>
        private UIModel m_NpcModel;

        /// <summary>
        /// Taken from the first loaded model and then reused. OnClickNpc does nothing while it is
        /// unset.
        /// </summary>
        private Animation m_Anim;

        //进入Ui
        public static void CreateWnd(CourtyardShopEnter shopEnter)

        {

            // shopEnter travels as the window's extra data, and OnShowWnd reads it back.
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_shop_manager, UIFlag.none, false, shopEnter, UIFlag.none);

        }




        protected override void SetWndFlag()

        {

            m_UIID = UIFlag.ui_courtyard_shop_manager;

        }



        public override void InitWndOnAwake()

        {

            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = OnClickClose;

            // EventDelegate.Set replaces the toggle's handler list rather than adding to it.
            EventDelegate.Set(m_BtnPurchase.onChange, OnTogglePurchase);

            EventDelegate.Set(m_BtnOrder.onChange, OnToggleOrder);

            EventDelegate.Set(m_BtnWorkshop.onChange, OnToggleWorkshop);

            EventDelegate.Set(m_BtnPet.onChange, OnTogglePet);



            EventDelegate.Set(m_BtnPurchaseAll.onChange, OnTogglePurchaseAll);

            EventDelegate.Set(m_BtnPurchaseSeed.onChange, OnTogglePurchaseSeed);

            EventDelegate.Set(m_BtnPurchaseFeri.onChange, OnTogglePurchaseFeri);

            EventDelegate.Set(m_BtnPurchaseFurn.onChange, OnTogglePurchaseFurn);

            EventDelegate.Set(m_BtnPurchaseMat.onChange, OnTogglePurchaseMat);



            EventDelegate.Set(m_BtnPetManager.onChange, OnTogglePetManager);

            EventDelegate.Set(m_BtnPetGet.onChange, OnTogglePetGet);

            UIEventListener.Get(m_ModelTextureCtrl.gameObject).onClick = OnClickNpc;

           
            // Anchors the currency bar corners to the screen safe area. The right anchor also
            // passes the currency background child path.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_21/Anchor_TL"), ESafeArea.Left);

            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_21/Anchor_TR"), ESafeArea.Right, new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" });
        }



        public override void RegisterMessage()

        {

            base.RegisterMessage();

            // A buy-pet message carrying true switches to the pet get sub-tab. The pet drop
            // message fills the NPC chat text.
            Messenger<bool>.AddListener(EGUIEvent.HomePet_GotoBuyPet.ToString(), OpenBuyPetWnd);
            Messenger<GameMsg_S2C_GetPetDropInfoRes>.AddListener(EGUIEvent.str_IsHavePetDropReward.ToString(), RefreshNpcPetChat);
        }



        public override void RemoveMessage()

        {

            base.RemoveMessage();

            Messenger<bool>.RemoveListener(EGUIEvent.HomePet_GotoBuyPet.ToString(), OpenBuyPetWnd);

            Messenger<GameMsg_S2C_GetPetDropInfoRes>.RemoveListener(EGUIEvent.str_IsHavePetDropReward.ToString(), RefreshNpcPetChat);

        }

        //宠物聊天框
        void RefreshNpcPetChat(GameMsg_S2C_GetPetDropInfoRes res)
        {
            // Nothing changes when the result's pet ID is zero.
            if (res.m_nPetID != 0)
            {
                // Each drop entry whose value is false sets the chat to a message naming the pet,
                // found by type ID in the home pet list. A later match overwrites the same text.
                foreach (var item in res.m_RewardsInfo.m_mapDrop)
                {
                    if (item.Value==false)
                    {
                        string petName = ClientData.ClientCourtyard.Singleton.CurHomeInfo.petList.Find(x => res.m_nPetID == x.m_nTypeID).m_strName;
                        m_LblChatShow.text = string.Format(Localization.Get("昨天您的宠物“{0}”找到了好东西，快收下吧。"), petName);
                    }
                }            

            }
        }
        private void OpenBuyPetWnd(bool arg1)
        {
            if (arg1==true)
                 OnTogglePetGetCheck();
        }

        public override void OnShowWnd(UIWndData wndData)

        {

            base.OnShowWnd(wndData);
            // The extra data is cast to CourtyardShopEnter, as CreateWnd passes it.
            shopEnter = (CourtyardShopEnter)wndData.ExData;

            // FirstShow must run after shopEnter is set, because it switches on it. Changing a
            // toggle's value fires that toggle's handler, which in turn calls ShowPanel.
            FirstShow();



            m_TexBg.SetMainTexture("Courtyard/", "courtyard_shop_bg", true, false, false);

            m_TexBgRight.SetMainTexture("Courtyard/", "bg_right", true, false, false);

            m_TexChat.SetMainTexture("Courtyard/", "bg_npc_chat", true, false, false);

        }

        public override void OnReadShow()
        {
            base.OnReadShow();
            // The NPC model is loaded only when the entry asks for it, and RefreshNpcShopChat
            // keeps the chat bubble hidden otherwise.
            if (shopEnter.ShowNpc)
            {
                StartCoroutine(ShowNPC());
            }
        }

        public override void OnHideWnd()

        {

            base.OnHideWnd();

            if (m_NpcModel != null)
            {
                m_NpcModel.Destroy();
                m_NpcModel = null;
            }
        }

        void FirstShow()
        {
            switch (shopEnter.CourtyardShop)
            {
                case eCourtyardShop.Purchase:
                    m_BtnPurchase.value = true;
                    break;
                case eCourtyardShop.Order:
                    // In order mode the order tab takes the purchase tab's place and the other
                    // three tabs are hidden, so only the order tab can be reached.
                    m_BtnOrder.transform.position = m_BtnPurchase.transform.position;
                    m_BtnPurchase.gameObject.SetActive(false);

                    m_BtnWorkshop.gameObject.SetActive(false);

                    m_BtnPet.gameObject.SetActive(false);
                    m_BtnOrder.value = true;
                    break;
                case eCourtyardShop.Workshop:
                    m_BtnWorkshop.value = true;
                    break;
                case eCourtyardShop.Pet:
                    m_BtnPet.value = true;
                    break;
            }


        }
        private void OnClickClose(GameObject go)
        {

            Close();

        }
        private void OnTogglePurchase()

        {

            if (m_BtnPurchase.value)

            {

                shopEnter.CourtyardShop = eCourtyardShop.Purchase;

                ShowPanel();

            }

        }

        private void OnToggleOrder()

        {

            if (m_BtnOrder.value)

            {

                shopEnter.CourtyardShop = eCourtyardShop.Order;

                ShowPanel();

            }

        }

        private void OnToggleWorkshop()

        {

            if (m_BtnWorkshop.value)

            {

                shopEnter.CourtyardShop = eCourtyardShop.Workshop;

                ShowPanel();

            }

        }

        private void OnTogglePet()

        {

            if (m_BtnPet.value)

            {

                shopEnter.CourtyardShop = eCourtyardShop.Pet;
                // The pet tab runs the pet manager sub-tab handler first, and that handler acts
                // only if its sub-tab is already on.
                OnTogglePetManager();

                ShowPanel();

            }

        }

        private void OnTogglePurchaseAll()

        {

            if (m_BtnPurchaseAll.value)

            {
                // The steps run in order: clear the rows, reload data for the category, then
                // refresh, so the list matches the new collection.
                PanelPurchase.ViewClear();
                ClientCourtyard.Singleton.GetNPCShopData(EHomeItemType.EHomeItemType_All, 0);
                PanelPurchase.RefreshView();
            }

        }

        private void OnTogglePurchaseSeed()

        {

            if (m_BtnPurchaseSeed.value)
            {
                PanelPurchase.ViewClear();
                ClientCourtyard.Singleton.GetNPCShopData(EHomeItemType.EHomeItemType_Seed, 0);
                PanelPurchase.RefreshView();
            }

        }

        private void OnTogglePurchaseFeri()

        {

            if (m_BtnPurchaseFeri.value)
            {
                PanelPurchase.ViewClear();
                ClientCourtyard.Singleton.GetNPCShopData(EHomeItemType.EHomeItemType_Feri, 0);
                PanelPurchase.RefreshView();
            }

        }

        private void OnTogglePurchaseFurn()

        {

            if (m_BtnPurchaseFurn.value)
            {
                PanelPurchase.ViewClear();
                // Only the furniture category passes ShowOnlyPurchaseID. The other categories pass
                // 0.
                ClientCourtyard.Singleton.GetNPCShopData(EHomeItemType.EHomeItemType_Furn, shopEnter.ShowOnlyPurchaseID);
                PanelPurchase.RefreshView();
            }

        }

        private void OnTogglePurchaseMat()

        {

            if (m_BtnPurchaseMat.value)
            {
                PanelPurchase.ViewClear();
                ClientCourtyard.Singleton.GetNPCShopData(EHomeItemType.EHomeItemType_Material, 0);
                PanelPurchase.RefreshView();
            }

        }

        private void OnTogglePetManager()

        {

            if (m_BtnPetManager.value)

            {

                bool check = CSingleton<ClientCourtyard>.Singleton.CheckPetIsLock();


                // CheckPetIsLock picks the greeting: true gives Pet_All and false gives Pet_No.
                RefreshNpcShopChat(true, check ? eCourtyardShopNpcChat.Pet_All : eCourtyardShopNpcChat.Pet_No);

                PanelPet.Create(1);

            }

        }

        private void OnTogglePetGet()

        {

            if (m_BtnPetGet.value)

            {

                RefreshNpcShopChat(true, eCourtyardShopNpcChat.Pet_Get);

                PanelPet.Create(2);

            }

        }

        public void OnTogglePetGetCheck()
        {
            // When the toggle was off, setting it fires OnTogglePetGet through its change handler.
            m_BtnPetGet.value = true;
        }

        private void ShowPanel()

        {

            // Only the panel that matches the current shop stays active.
            PanelPurchase.gameObject.SetActive(shopEnter.CourtyardShop == eCourtyardShop.Purchase);

            PanelOrder.SetActive(shopEnter.CourtyardShop == eCourtyardShop.Order);

            PanelWorkshop.SetActive(shopEnter.CourtyardShop == eCourtyardShop.Workshop);

            PanelPet.gameObject.SetActive(shopEnter.CourtyardShop == eCourtyardShop.Pet);



            // The purchase tween and purchase sub-tab objects change only when the purchase level
            // is reached. Below that level they keep their last state.
            bool check = CSingleton<ClientCourtyard>.Singleton.CheckPurchaseLevel();

            if (check)

            {

                // The tween object is hidden while a single purchase ID is being shown.
                m_TweenPos.gameObject.SetActive(shopEnter.ShowOnlyPurchaseID == 0);

                m_Puchase.SetActive(shopEnter.CourtyardShop == eCourtyardShop.Purchase);



                if (shopEnter.CourtyardShop == eCourtyardShop.Purchase)

                {

                    m_TweenPos.PlayForward();

                }

                else

                {

                    m_TweenPos.PlayReverse();

                }

            }



            bool check2 = CSingleton<ClientCourtyard>.Singleton.CheckPetIsLock();

            // Pet sub-tabs show only when CheckPetIsLock passes and the pet tab is current.
            m_Pet.SetActive(check2 && shopEnter.CourtyardShop == eCourtyardShop.Pet);



            switch (shopEnter.CourtyardShop)

            {

                case eCourtyardShop.Purchase:

                    // 问候

                    RefreshNpcShopChat(true, check ? eCourtyardShopNpcChat.Purchase_All : eCourtyardShopNpcChat.Purchase_No);

                    // 显示

                    if (check)

                    {

                        // A nonzero ShowOnlyPurchaseID jumps to the furniture sub-tab, whose
                        // handler passes that ID. Otherwise the all sub-tab is selected and its
                        // handler is also called directly, so the data loads even if that toggle
                        // was already on.
                        if (shopEnter.ShowOnlyPurchaseID > 0)

                        {

                            m_BtnPurchaseFurn.value = true;

                        }

                        else

                        {

                            m_BtnPurchaseAll.value = true;

                            OnTogglePurchaseAll();

                        }

                        // Each toggled-objects group syncs its objects to its toggle's current
                        // value.
                        for (int i = 0, len = m_ToggledObjectsPurchase.Length; i < len; i++)

                        {

                            m_ToggledObjectsPurchase[i].ToggleBySelfValue();

                        }

                    }

                    break;

                case eCourtyardShop.Order:

                    {

                        bool check3 = CSingleton<ClientCourtyard>.Singleton.CheckOrderLevel();



                        // Order and workshop show the chat bubble only when their level check
                        // passes.
                        RefreshNpcShopChat(check3, eCourtyardShopNpcChat.Order_Normal);

                    }

                    break;

                case eCourtyardShop.Workshop:

                    {

                        bool check3 = CSingleton<ClientCourtyard>.Singleton.CheckWorkshopLevel();



                        RefreshNpcShopChat(check3, eCourtyardShopNpcChat.Workshop);

                    }

                    break;

                case eCourtyardShop.Pet:

                {
                    // 问候
                    RefreshNpcShopChat(true, check2 ? eCourtyardShopNpcChat.Pet_All : eCourtyardShopNpcChat.Pet_No);

                    // 显示
                    if (check2)

                    {

                        for (int i = 0, len = m_ToggledObjectsPet.Length; i < len; i++)

                        {

                            m_ToggledObjectsPet[i].ToggleBySelfValue();

                        }

                    }

                }



                    break;

            }

        }



        /// <summary>
        /// Requests the NPC model with a fixed rotation, then yields once per frame until the load
        /// callback has run. The callback stores the model, hands it to the model texture control
        /// and caches the first Animation in its children.
        /// </summary>
        IEnumerator ShowNPC()

        {

            bool isLoad = false;

            Common.AppInterface.GUIModule.ShowUIModel("NPC_guanjia", Quaternion.Euler(0.0f, -30.0f, 0.0f),

                delegate (UIModel result)

                {

                    isLoad = true;

                    m_NpcModel = result;

                    m_ModelTextureCtrl.TargetModel = result;

                    if (!m_Anim)

                    {

                        m_Anim = m_NpcModel.ModelTrans.GetComponentInChildren<Animation>();

                    }

                });

            while (!isLoad)

            {

                yield return null;

            }

        }



        private void RefreshNpcShopChat(bool show, eCourtyardShopNpcChat state)

        {

            // The text is cleared first, so an order state or a missing config entry leaves it
            // empty.
            m_LblChatShow.text = "";

            m_ChatShow.SetActive(show && shopEnter.ShowNpc);

         

            // Order states never read NPC config, so for them the bubble can be visible with empty
            // text.
            bool flag = (state == eCourtyardShopNpcChat.Order_Normal ||
                        state == eCourtyardShopNpcChat.Order_Visit ||
                       state == eCourtyardShopNpcChat.Order_Visit_Complete ||
                       state == eCourtyardShopNpcChat.Order_All_Complete);

            if (show && shopEnter.ShowNpc && !flag)

            {

                // The chat state's enum value is used directly as the NPC config key.
                var itemNpc = Config_t_home_npc.Singleton.GetHomeNpc((uint)state);

                if (itemNpc != null)

                {

                    m_LblChatShow.text = itemNpc.f_Chat;

                }
                else
                {
                    m_ChatShow.SetActive(false);
                }

            }

        }



        private void OnClickNpc(GameObject go)

        {

            // Clicks are ignored before the animation is found, or while the speak clip is already
            // playing, so the clip is not restarted midway.
            if (!m_Anim || m_Anim.IsPlaying(Room.JapanNPC.SpeakAnim2))

            {

                return;

            }

            m_Anim.CrossFade(Room.JapanNPC.SpeakAnim2);

        }

    }

}
