/*
 * Drives the church map window, where each building (wedding, ring, love tree, couple task, diary)
 * is shown unlocked or locked according to marriage state, couple info and function switches read
 * from the ClientCouple and ClientPlayer singletons. Init computes an open flag for every entry in
 * m_Names and toggles its normal and lock objects; it runs on Awake and again whenever a
 * "RefreshChurchMapData" message arrives. Each building button re-checks the same conditions on
 * click and either opens the target window or shows a message box prompting the player to marry or
 * find a partner. A ring keep-level request sets isKeep before it is sent, and KeepLevelCallback
 * reads that flag when the server result comes back.
 */
using System;
using UnityEngine;
using Common;
using Common.Messenger;
using UnityEngine.UI;
using UnityEngine.Video;
using ClientData;
using JallaRa.Network.Utility;
using UYooAsset;

namespace Modules.UI
{
    public class UI_ChurchMapWnd : UIWndBase
    {
        /// <summary>
        /// One building slot on the map: its type, the object shown when unlocked, and the object
        /// shown when locked. isOpen starts false and is overwritten by Init.
        /// </summary>
        [Serializable]
        class Name
        {
            public ChurchMapData.BuildingType Type;
            public GameObject Obj;
            public GameObject ObjLock;
            public bool isOpen = false;
            public int OpenLevel = -1;
        }
        
        /// <summary>
        /// Init visits every entry, so an entry whose Type matches no rule in the current branch
        /// keeps whatever isOpen value it already had.
        /// </summary>
        [SerializeField] private Name[] m_Names;
        
        [SerializeField] private GameObject m_BtnLoveTree;
        [SerializeField] private GameObject m_BtnWedding;
        [SerializeField] private GameObject m_BtnRing;
        [SerializeField] private GameObject m_BtnTask;
        [SerializeField] private GameObject m_BtnDiary;
        [SerializeField] private GameObject m_BtnClose;
        [SerializeField] private UITexture m_TxBG;
        [SerializeField] private GameObject m_RingMessageBox;
        [SerializeField] private GameObject m_BtnConsider;
        [SerializeField] private GameObject m_BtnKeepLevel;
        [SerializeField] private GameObject m_BtnNoKeepLevel;
        [SerializeField] private GameObject m_BtnMessageBoxClose;
        [SerializeField] private UILabel m_LblContent;
        [SerializeField] private UILabel m_LblTip;
        [SerializeField] public UILabel m_LblKeepLevelCost;
        [SerializeField] private GameObject m_MapChurchMessageBox;
        [SerializeField] private GameObject m_BtnLookingLove;
        [SerializeField] private GameObject m_BtnToGetMarried;
        [SerializeField] private UILabel m_LblLoveTreeContent;
        [SerializeField] private GameObject m_BtnLoveTreeMessageBoxClose;
        [SerializeField] private GameObject BtnHelp;
        private Common.MainImageAssetItem m_BGElem = null;
        /// <summary>
        /// Records which keep-level choice was sent last, so KeepLevelCallback knows whether to
        /// clear the used ring or reset the ring manager.
        /// </summary>
        private bool isKeep=false;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_church_map;
        }

        protected override void Awake()
        {
            base.Awake();
            // Init runs before the safe-area component is added, so lock states are set as soon as
            // the window wakes.
            Init();
            SafeArea.AddComponent(transform.Find("UI_Panel/Anchor_TL"), ESafeArea.Left);
        }

        void Init()
        {
            // Married players: Wedding and Diary are opened without checking a switch, Ring and
            // LoveTree follow their switches both ways, and Task is only ever set true here, never
            // false.
            if (CSingleton<ClientCouple>.Singleton.IsMarried)
            {
                for (int i = 0, count = m_Names.Length; i < count; i++)
                {
                    if (m_Names[i].Type == ChurchMapData.BuildingType.Wedding)
                        m_Names[i].isOpen = true;

                    if (m_Names[i].Type == ChurchMapData.BuildingType.Ring &&
                        CSingleton<ClientPlayer>.Singleton.isSystemOpen(
                            EFunctionSwitch.EFunctionSwitch_Ring))
                    {
                        m_Names[i].isOpen = true;
                    }

                    if (m_Names[i].Type == ChurchMapData.BuildingType.Diary)
                    {
                        m_Names[i].isOpen = true;
                    }

                    if (m_Names[i].Type == ChurchMapData.BuildingType.LoveTree &&
                        CSingleton<ClientPlayer>.Singleton.isSystemOpen(
                            EFunctionSwitch.EFunctionSwitch_LoveTree))
                    {
                        m_Names[i].isOpen = true;
                    }

                    if (m_Names[i].Type == ChurchMapData.BuildingType.LoveTree &&
                        !CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch
                            .EFunctionSwitch_LoveTree))
                    {
                        m_Names[i].isOpen = false; 
                    }
                    
                    if (m_Names[i].Type == ChurchMapData.BuildingType.Ring &&
                        !CSingleton<ClientPlayer>.Singleton.isSystemOpen(
                            EFunctionSwitch.EFunctionSwitch_Ring))
                    {
                        m_Names[i].isOpen = false;
                    }

                    if (m_Names[i].Type == ChurchMapData.BuildingType.Task &&
                        CSingleton<ClientPlayer>.Singleton.isSystemOpen(
                            EFunctionSwitch.EFunctionSWitch_CoupleQuest))
                    {
                        m_Names[i].isOpen = true;
                    }
                }
            }
            else
            {
                // Unmarried players: Wedding stays open, Task, Ring and LoveTree are closed, and
                // Diary is closed first and then reopened only when the diary switch is on and
                // CoupleInfo is non-null. The reset before the check keeps a stale true from
                // surviving a refresh.
                for (int i = 0, count = m_Names.Length; i < count; i++)
                {
                    if (m_Names[i].Type == ChurchMapData.BuildingType.Wedding)
                        m_Names[i].isOpen = true;

                    if (m_Names[i].Type == ChurchMapData.BuildingType.Diary)
                    {
                        m_Names[i].isOpen = false;
                    }
                    if (CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch
                            .EFunctionSwitch_CoupleDiary)&& CSingleton<ClientCouple>.Singleton.CoupleInfo!=null&&m_Names[i].Type == ChurchMapData.BuildingType.Diary)
                    {
                        m_Names[i].isOpen = true;
                    }
                    
                    if (m_Names[i].Type == ChurchMapData.BuildingType.Task)
                    {
                        m_Names[i].isOpen = false;
                    }
                    
                    if (m_Names[i].Type == ChurchMapData.BuildingType.Ring)
                    {
                        m_Names[i].isOpen = false;
                    }

                    if (m_Names[i].Type == ChurchMapData.BuildingType.LoveTree)
                    {
                        m_Names[i].isOpen = false;
                    }
                }
            }

            // Applies the computed flags; exactly one of Obj and ObjLock is active per entry, so
            // both must be assigned in the inspector or SetActive throws.
            for (int i = 0, count = m_Names.Length; i < count; i++)
            {
                if (m_Names[i].isOpen)
                {
                    m_Names[i].Obj.SetActive(true);
                    m_Names[i].ObjLock.SetActive(false);
                }
                else
                {
                    m_Names[i].Obj.SetActive(false);
                    m_Names[i].ObjLock.SetActive(true);
                }
            }
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnLoveTree).onClick = ClickLoveTreeBtn;
            UIEventListener.Get(m_BtnWedding).onClick = ClickWeddingBtn;
            UIEventListener.Get(m_BtnRing).onClick = ClickRingBtn;
            UIEventListener.Get(m_BtnTask).onClick = ClickTaskBtn;
            UIEventListener.Get(m_BtnDiary).onClick = ClickDiaryBtn;
            UIEventListener.Get(m_BtnClose).onClick = ClickCloseBtn;
            UIEventListener.Get(m_BtnConsider).onClick = ClickConsiderBtn;
            UIEventListener.Get(m_BtnKeepLevel).onClick = ClickKeepLevelBtn;
            UIEventListener.Get(m_BtnNoKeepLevel).onClick = ClickNoKeepLevelBtn;
            UIEventListener.Get(m_BtnMessageBoxClose).onClick = ClickMessageBoxCloseBtn;
            UIEventListener.Get(m_BtnLookingLove).onClick = ClickLookingLove;
            UIEventListener.Get(m_BtnToGetMarried).onClick = ClickToGetMarried;
            UIEventListener.Get(m_BtnLoveTreeMessageBoxClose).onClick = ClickLoveTreeMessageBoxClose;
            UIEventListener.Get(BtnHelp).onClick = OnHelpClick;

            // Loads the background only when no element is held; OnHideWnd destroys it and nulls
            // the field so this check passes again the next time the method runs. The texture is
            // assigned in the load callback, not synchronously.
            if (m_BGElem == null)
            {
                m_BGElem = new MainImageAssetItem($"UI_BG/", "BG_Church");
                m_BGElem.Load(() =>
                {
                    m_TxBG.mainTexture = m_BGElem.TexObject;
                });
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Releases the background asset when the window hides, which is why the field is reset
            // to null rather than only destroyed.
            if (m_BGElem != null)
            {
                m_BGElem.Destroy();
                m_BGElem = null;
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // These two listeners must match those removed in RemoveMessage exactly, since removal
            // is done by the same delegate and message name.
            Messenger<uint>.AddListener(ClientCouple.str_KeepRingLevelRes, KeepLevelCallback);
            Messenger.AddListener("RefreshChurchMapData", RefreshChurchMapDataCallback);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint>.RemoveListener(ClientCouple.str_KeepRingLevelRes, KeepLevelCallback);
            Messenger.RemoveListener("RefreshChurchMapData", RefreshChurchMapDataCallback);
        }

        void RefreshChurchMapDataCallback()
        {
            // A refresh recomputes every lock state from the current singleton data; no cached
            // state from the last Init is trusted.
            Init();
        }

        void ClickLoveTreeBtn(GameObject go)
        {
            var open = CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_LoveTree);
            // The three checks below are independent ifs, not an else chain: an unmarried player
            // with the switch off sees both the marry prompt box and the not-open tip.
            if (CSingleton<ClientCouple>.Singleton.IsMarried && open)
            {
                UIManager.ShowUISync(UIFlag.ui_church,UIFlag.ui_lovetree,this.UIID);
            }

            if (!CSingleton<ClientCouple>.Singleton.IsMarried)
            {
                m_MapChurchMessageBox.SetActive(true);
                m_LblLoveTreeContent.text =Localization.Get("[505050]结婚后才能使用此功能\n爱情树: 抽奖玩法，主要产出<戒指>的培养材料[-]");
                // CoupleInfo present but not married offers the marry button; with no couple at
                // all it offers the partner-search button instead.
                if (CSingleton<ClientCouple>.Singleton.CoupleInfo !=null)
                {
                    m_BtnToGetMarried.SetActive(true);
                    m_BtnLookingLove.SetActive(false);
                }
                else
                {
                    m_BtnLookingLove.SetActive(true);
                    m_BtnToGetMarried.SetActive(false);
                }
            }


            if (!open)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("暂未开放"));
            }
        }

        public void ClickToGetMarried(GameObject go)
        {
            m_MapChurchMessageBox.SetActive(false);
            // Opens the marry lobby with the same flags ClickWeddingBtn uses, after hiding the
            // prompt box.
            UIManager.ShowUISync(UIFlag.ui_select_room,UIFlag.ui_marry_lobby, this.UIID); 
        }

        public void ClickLookingLove(GameObject go)
        {
            m_MapChurchMessageBox.SetActive(false);
            // Opens the personal info window preselected on the Couple tag, so the player lands on
            // the partner-search page.
            UI_PersonalInfoNewWnd.Content content = new UI_PersonalInfoNewWnd.Content();
            content.SelectedTag = UI_PersonalInfoNewWnd.TagType.Couple;
            UIManager.ShowUISync(UIFlag.ui_personal_info_new,content);
        }

        public void ClickLoveTreeMessageBoxClose(GameObject go)
        {
            m_MapChurchMessageBox.SetActive(false);
        }

        void OnHelpClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none,false,HelpType.Church);
        }

        void ClickWeddingBtn(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_select_room,UIFlag.ui_marry_lobby, this.UIID);
        }

        void ClickRingBtn(GameObject go)
        {
            var open = CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_Ring);
            if (CSingleton<ClientCouple>.Singleton.IsMarried && open)
            {
                // A nonzero divorceTime means a divorce is pending, so the ring window is withheld
                // until the keep-level question is answered in the ring message box.
                if (CSingleton<ClientCouple>.Singleton.divorceTime != 0)
                {
                    m_RingMessageBox.SetActive(true);
                    m_LblTip.text = Localization.Get("提示");
                    if (CSingleton<ClientCouple>.Singleton.requestDivorce)
                    {
                        string selfName = CSingleton<ClientCouple>.Singleton.coupleName;
                        uint keepNum = CSingleton<ClientCouple>.Singleton.ringManager.keepGemNum;
                        // divorceTime is converted through CommonFunc.ConvertIntDateTime and shown
                        // as year-month-day, then placed in the message with the partner name from
                        // coupleName.
                        string time = CommonFunc.ConvertIntDateTime(CSingleton<ClientCouple>.Singleton.divorceTime).ToString("yyyy-MM-dd");
                        m_LblContent.text = string.Format(Localization.Get("{0}，您与{1}解除了伴侣关系，您的戒指将重置为初始状态,可花钱保级"),time,selfName);  
                        // A keepGemNum of 0 shows the localized free text; any other value is
                        // shown as the bare number, e.g. 30 shows "30".
                        if (keepNum==0)
                        {
                            m_LblKeepLevelCost.text = Localization.Get("当前免费");
                        }
                        else
                        {
                            m_LblKeepLevelCost.text = keepNum.ToString();
                        }
                        
                    }
                    else
                    {
                        string selfName = CSingleton<ClientCouple>.Singleton.coupleName;
                        uint keepNum = CSingleton<ClientCouple>.Singleton.ringManager.keepGemNum;
                        string time = CommonFunc.ConvertIntDateTime(CSingleton<ClientCouple>.Singleton.divorceTime).ToString("yyyy-MM-dd");
                        m_LblContent.text = string.Format(Localization.Get("{0}，您与{1}解除了伴侣关系，您的戒指将重置为初始状态,可花钱保级"),time,selfName);  
                        // Whichever requestDivorce branch runs, the message text and cost label
                        // come out the same, built from divorceTime, coupleName and keepGemNum.
                        m_LblKeepLevelCost.text = keepNum.ToString();
                        if (keepNum==0)
                        {
                            m_LblKeepLevelCost.text = Localization.Get("当前免费");
                        }
                        else
                        {
                            m_LblKeepLevelCost.text = keepNum.ToString();
                        }
                    }
                }
                else
                {
                    // No pending divorce: go straight to the ring window inside the church.
                    UIManager.ShowUISync(UIFlag.ui_church,UIFlag.ui_church_ring,this.UIID);
                }
            }

            // As with the love tree, the marry prompt and the not-open tip can both appear on a
            // single click.
            if (!CSingleton<ClientCouple>.Singleton.IsMarried)
            {
                m_MapChurchMessageBox.SetActive(true);
                m_LblLoveTreeContent.text =Localization.Get("[505050]结婚后才能使用此功能\n戒指: 使用后会显示在玩家昵称的后面[-]");
                if (CSingleton<ClientCouple>.Singleton.CoupleInfo !=null)
                {
                    m_BtnToGetMarried.SetActive(true);
                    m_BtnLookingLove.SetActive(false);
                }
                else
                {
                    m_BtnLookingLove.SetActive(true);
                    m_BtnToGetMarried.SetActive(false);
                }
            }

            if (!open)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("暂未开放"));
            }
        }

        void ClickTaskBtn(GameObject go)
        {
            var open = CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_CoupleQuest);
            if (CSingleton<ClientCouple>.Singleton.IsMarried && open)
            {
                // tagIndex 4 selects the couple-quest tab of the task window.
                TaskExtendData taskExtendData = new TaskExtendData();
                taskExtendData.tagIndex = 4;
                UIManager.ShowUISync(UIFlag.ui_task, taskExtendData);
            }

            if (!CSingleton<ClientCouple>.Singleton.IsMarried)
            {
                m_MapChurchMessageBox.SetActive(true);
                m_LblLoveTreeContent.text = Localization.Get("[505050]结婚后才能使用此功能\n伴侣任务: 主要产出<戒指>的培养材料、<爱情树>的抽奖材料[-]");
                if (CSingleton<ClientCouple>.Singleton.CoupleInfo !=null)
                {
                    m_BtnToGetMarried.SetActive(true);
                    m_BtnLookingLove.SetActive(false);
                }
                else
                {
                    m_BtnLookingLove.SetActive(true);
                    m_BtnToGetMarried.SetActive(false);
                }
            }

            if (!open)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("暂未开放"));
            }
       
        }

        void ClickDiaryBtn(GameObject go)
        {
            bool open = CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch
                .EFunctionSwitch_CoupleDiary);
            // The diary needs only a couple (CoupleInfo), not marriage, matching the unmarried
            // branch of Init.
            if (open&&CSingleton<ClientCouple>.Singleton.CoupleInfo!=null)
            {
                UI_LoverDiaryWnd.CreateWnd(true, CSingleton<ClientCouple>.Singleton.CoupleInfo,CSingleton<ClientCouple>.Singleton.CoupleDiary,
                    UI_LoverDiaryWnd.GetSelfNameColorDic());
            }

            // Without a couple only the partner-search button is offered, since there is no one to
            // marry yet.
            if (CSingleton<ClientCouple>.Singleton.CoupleInfo == null)
            {
                m_MapChurchMessageBox.SetActive(true);
                m_LblLoveTreeContent.text = Localization.Get("[505050]拥有情侣后才能使用此功能\n日记: 双方每日签到，可以增加情缘值[-]");
                m_BtnLookingLove.SetActive(true);
                m_BtnToGetMarried.SetActive(false);
            }

            if (!open)
            {
                // Unlike the other buttons, a closed diary switch shows an OK-only box instead of
                // a passing tip.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("暂未开放"));
            }
        }

        void ClickCloseBtn(GameObject go)
        {
            // Returns to the world map, passing this window's flag as the last argument, then
            // frees the main package's loaded assets and any unused resources.
            UIManager.ShowUISync(UIFlag.ui_world,UIFlag.ui_world_map, this.UIID,false,null,UIFlag.ui_church_map);
           
            YooAssetLoadAot.Single.UnloadAllAssets(PackageType.EPackageType_main);
            Resources.UnloadUnusedAssets();
        }

        void ClickNoKeepLevelBtn(GameObject go)
        {
            // isKeep must be set before sending, because the reply handled in KeepLevelCallback
            // carries only a result code.
            isKeep = false;
            CSingleton<ClientCouple>.Singleton.SendMsgRingKeepLevel(false);
        }

        void ClickKeepLevelBtn(GameObject go)
        {
            isKeep = true;
            CSingleton<ClientCouple>.Singleton.SendMsgRingKeepLevel(true);
        }

        void ClickConsiderBtn(GameObject go)
        {
            m_RingMessageBox.SetActive(false);
        }

        void ClickMessageBoxCloseBtn(GameObject go)
        {
            m_RingMessageBox.SetActive(false);
        }

        void KeepLevelCallback(uint code)
        {
            // Code 0 is success: the box closes and divorceTime is cleared, so the next ring click
            // opens the ring window directly instead of this prompt.
            if (code == 0)
            {
                m_RingMessageBox.SetActive(false);
                CSingleton<ClientCouple>.Singleton.divorceTime = 0;
                // Keeping the level only clears the equipped ring; declining resets the whole ring
                // manager. Either way the ring window then opens.
                if (isKeep)
                {
                    CSingleton<ClientCouple>.Singleton.ringManager.usedRing = null;
                }
                else
                {
                    CSingleton<ClientCouple>.Singleton.ringManager.Reset();
                }
                UIManager.ShowUISync(UIFlag.ui_church, UIFlag.ui_church_ring, this.UIID);
            }
            else
            {
                // Any nonzero code is reported with the localized insufficient-diamonds message,
                // and the ring box stays open so the player can choose again.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("钻石不足"));
            }
        }
    }
}
