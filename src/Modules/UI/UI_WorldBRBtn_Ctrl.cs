/*
 * Drives the function buttons at the bottom right of the world map. InitOnAwake, called with the
 * world window, wires every button's click handler, snaps the tweens to the collapsed pose and
 * caches the tweeners of the two extension panels; it must run before any open or close call.
 * OpenBRBtn and CloseBRBtn slide the main rows in and out with four tweeners, and closing also
 * folds both extension panels. The dance group and spirit buttons toggle their own extension
 * panels, tracked by two flags. The other buttons open windows, enter rooms or show a not-yet-open
 * tip, while OnEnable and OnDisable register nine buttons with FuncOpenManager.
 */
using UnityEngine;
using ClientData;
using Room;
using JallaRa.Network.Utility;
using Common;

namespace Modules.UI
{
    /// <summary>
    /// 世界地图右侧并排按钮 控制
    /// </summary>
    public class UI_WorldBRBtn_Ctrl : MonoBehaviour
    {
        [SerializeField] private GameObject m_Root;

        [SerializeField] private GameObject m_BtnDanceGroup; // 舞团
        [SerializeField] private GameObject m_CardBtn; //舞团卡片按钮
        [SerializeField] private GameObject m_ManorBtn; //舞团庄园按钮
        [SerializeField] private GameObject m_FacilityBtn; //舞团设施按钮
        [SerializeField] private GameObject m_BaseBtn; //舞团基础建筑按钮

        [SerializeField] private GameObject m_BtnMarry; //结婚
        [SerializeField] private GameObject m_BtnBaby; //孕育
        [SerializeField] private GameObject m_BtnHome; //家园

        [SerializeField] private GameObject m_StarTheatre; //星光剧场

        [SerializeField] private GameObject m_BusinessShop; //通商屋
        [SerializeField] private GameObject m_BtnConstellation; //星座
        [SerializeField] private GameObject m_BtnSprite; //精灵
        [SerializeField] private GameObject m_BtnChallenge; //挑战
        [SerializeField] private GameObject m_BtnSocial; //社交
        [SerializeField] private GameObject m_BtnMission; //任务
        [SerializeField] private GameObject m_BtnBag; //背包
        [SerializeField] private GameObject m_BtnHonor; //荣耀

        /// <summary>
        /// Two position and alpha pairs. Their forward end, the "to" value, is the collapsed
        /// layout, so PlayForward hides the rows and PlayReverse brings them back.
        /// </summary>
        [SerializeField] private TweenPosition m_TPDown;
        [SerializeField] private TweenAlpha m_TADown;
        [SerializeField] private TweenPosition m_TPUp;
        [SerializeField] private TweenAlpha m_TAUp;

        [SerializeField] private GameObject m_BtnFeed; //培养
        [SerializeField] private GameObject m_BtnIncubate; //孵蛋
        [SerializeField] private GameObject m_BtnArrayDeployment; //精灵阵容部署
        [SerializeField] private GameObject m_BtnSpiritCity; //精灵乐园

        [SerializeField] private GameObject m_GroupExtendBtn;
        [SerializeField] private GameObject m_SpiritExtendBtn;

        /// <summary>
        /// Follows the last call to OpenBRBtn, CloseBRBtn or ResetTP and flips at once, not when
        /// the tweens finish.
        /// </summary>
        private bool m_WasOpen = false;
        public bool WasOpen
        {
            get { return m_WasOpen; }
        }

        //首页按钮小红点    
        public UISprite RedPointParent_Constellation
        {
            // Each red-point property looks up a child named "Sprite" on every access. If that
            // child is missing, Find returns null and the GetComponent call throws.
            get { return m_BtnConstellation.transform.Find("Sprite").GetComponent<UISprite>(); }
        }

        public UISprite RedPointParent_Challenge
        {
            get { return m_BtnChallenge.transform.Find("Sprite").GetComponent<UISprite>(); }
        }

        public UISprite RedPointParent_Mission
        {
            get { return m_BtnMission.transform.Find("Sprite").GetComponent<UISprite>(); }
        }

        public UISprite RedPointParent_Bag
        {
            get { return m_BtnBag.transform.Find("Sprite").GetComponent<UISprite>(); }
        }

        public UISprite RedPointParent_Social
        {
            get { return m_BtnSocial.transform.Find("Sprite").GetComponent<UISprite>(); }
        }

        public UISprite RedPointParent_Honor
        {
            get { return m_BtnHonor.transform.Find("Sprite").GetComponent<UISprite>(); }
        }

        public UISprite RedPointParent_DanceGroup
        {
            get { return m_BtnDanceGroup.transform.Find("Sprite").GetComponent<UISprite>(); }
        }

        //舞团拓展按钮
        public UISprite RedPointParent_DanceGroupBase
        {
            // The extension-panel buttons use the sprite on the button object itself rather than a
            // child.
            get { return m_BaseBtn.GetComponent<UISprite>(); }
        }

        public UISprite RedPointParent_DanceGroupCard
        {
            get { return m_CardBtn.GetComponent<UISprite>(); }
        }

        public UISprite RedPointParent_DanceGroupFacility
        {
            get { return m_FacilityBtn.GetComponent<UISprite>(); }
        }

        /// <summary>
        /// True while the dance group extension panel is expanded; only OpenDanceRegimentBtns and
        /// CloseDanceRegimentBtns change it.
        /// </summary>
        private bool groupExtendWasOpen;

        public bool GroupExtendWasOpen
        {
            get { return groupExtendWasOpen; }
        }

        public UISprite RedPointParent_Sprite
        {
            get { return m_BtnSprite.transform.Find("Sprite").GetComponent<UISprite>(); }
        }

        public UISprite RedPointParent_ArrayDeployment
        {
            get { return m_BtnArrayDeployment.GetComponent<UISprite>(); }
        }

        private bool spiritExtendWasOpen;

        public bool SpiritExtendWasOpen
        {
            get { return spiritExtendWasOpen; }
        }

        public UISprite RedPointParent_Feed
        {
            get { return m_BtnFeed.GetComponent<UISprite>(); }
        }

        public UISprite RedPointParent_StarTheatre
        {
            get { return m_StarTheatre.transform.Find("Sprite").GetComponent<UISprite>(); }
        }

        //舞团按钮
        private UITweener[] groupExtendTweenerAnim;

        //精灵按钮
        private UITweener[] spiritExtendTweenerAnim;

        /// <summary>
        /// The world window is passed in, but the setup here depends only on this component's own
        /// serialized fields.
        /// </summary>
        public void InitOnAwake(UI_WorldWnd wnd)
        {
            //按钮
            //舞团
            UIEventListener.Get(m_BtnDanceGroup).onClick = ClickDanceGroup;
            //名片按钮
            UIEventListener.Get(m_CardBtn).onClick = ClickCardBtn;
            //庄园按钮
            UIEventListener.Get(m_ManorBtn).onClick = ClickManorBtn;
            //设施按钮
            UIEventListener.Get(m_FacilityBtn).onClick = ClickFacilityBtn;
            //基础按钮
            UIEventListener.Get(m_BaseBtn).onClick = ClickBaseBtn;

            //婚姻
            UIEventListener.Get(m_BtnMarry).onClick = ClickOpenMarry;
            //孕育
            UIEventListener.Get(m_BtnBaby).onClick = ClickOpenBaby;
            //家园
            UIEventListener.Get(m_BtnHome).onClick = ClickOpenHome;
            //星光剧场
            UIEventListener.Get(m_StarTheatre).onClick = ClickStarTheatre;
            //星座
            UIEventListener.Get(m_BtnConstellation).onClick = ClickOpenConstellation;
            //精灵
            UIEventListener.Get(m_BtnSprite).onClick = ClickOpenSprite;
            //挑战
            UIEventListener.Get(m_BtnChallenge).onClick = ClickOpenChallenge;
            //社交
            UIEventListener.Get(m_BtnSocial).onClick = ClickOpenSocial;
            //任务
            UIEventListener.Get(m_BtnMission).onClick = ClickOpenMission;
            //背包
            UIEventListener.Get(m_BtnBag).onClick = ClickOpenBag;
            //荣耀
            UIEventListener.Get(m_BtnHonor).onClick = ClickOpenHonor;

            // Handlers for the spirit extension panel's buttons and the business shop, none of
            // which are registered with FuncOpenManager.
            UIEventListener.Get(m_BtnFeed).onClick     = ClickBtnFeed;
            UIEventListener.Get(m_BtnIncubate).onClick = ClickBtnIncubate;
            UIEventListener.Get(m_BtnArrayDeployment).onClick = ClickBtnMagicArray;
            UIEventListener.Get(m_BtnSpiritCity).onClick = ClickBtnSpiritCity;
            UIEventListener.Get(m_BusinessShop).onClick = ClickBtnBusinessShop;

            // Starts from the collapsed pose, so the first OpenBRBtn plays the rows in from their
            // hidden end.
            ResetOnShow();

            // 舞团扩展按钮
            if (null == groupExtendTweenerAnim)
            {
                // GetComponents returns every UITweener on the extension object, and all of them
                // are played together. The array is cached on the first call and kept afterwards.
                groupExtendTweenerAnim = m_GroupExtendBtn.GetComponents<UITweener>();
            }

            // 精灵扩展按钮 
            if (null == spiritExtendTweenerAnim)
            {
                spiritExtendTweenerAnim = m_SpiritExtendBtn.GetComponents<UITweener>();
            }
        }

        /// <summary>
        /// Registration is repeated on every enable. The same key and button pairs are unregistered
        /// in OnDisable, and the two lists must stay in step.
        /// </summary>
        private void OnEnable()
        {
            FuncOpenManager.Singleton.UIRegisterBtn(eFuncOpenKey.Honor, m_BtnHonor, LockUIType.None);
            FuncOpenManager.Singleton.UIRegisterBtn(eFuncOpenKey.Constellation, m_BtnConstellation, LockUIType.None);
            FuncOpenManager.Singleton.UIRegisterBtn(eFuncOpenKey.Task, m_BtnMission, LockUIType.None);
            FuncOpenManager.Singleton.UIRegisterBtn(eFuncOpenKey.Bag, m_BtnBag, LockUIType.None);
            FuncOpenManager.Singleton.UIRegisterBtn(eFuncOpenKey.Marray, m_BtnMarry, LockUIType.None);
            FuncOpenManager.Singleton.UIRegisterBtn(eFuncOpenKey.Society, m_BtnSocial, LockUIType.None);
            FuncOpenManager.Singleton.UIRegisterBtn(eFuncOpenKey.DanceGroup, m_BtnDanceGroup, LockUIType.None);
            FuncOpenManager.Singleton.UIRegisterBtn(eFuncOpenKey.Spirit, m_BtnSprite, LockUIType.None);
            FuncOpenManager.Singleton.UIRegisterBtn(eFuncOpenKey.StarlightThreatre, m_StarTheatre, LockUIType.None);
        }

        private void OnDisable()
        {
            FuncOpenManager.Singleton.UIUnRegisterBtn(eFuncOpenKey.Honor, m_BtnHonor);
            FuncOpenManager.Singleton.UIUnRegisterBtn(eFuncOpenKey.Constellation, m_BtnConstellation);
            FuncOpenManager.Singleton.UIUnRegisterBtn(eFuncOpenKey.Task, m_BtnMission);
            FuncOpenManager.Singleton.UIUnRegisterBtn(eFuncOpenKey.Bag, m_BtnBag);
            FuncOpenManager.Singleton.UIUnRegisterBtn(eFuncOpenKey.Marray, m_BtnMarry);
            FuncOpenManager.Singleton.UIUnRegisterBtn(eFuncOpenKey.Society, m_BtnSocial);
            FuncOpenManager.Singleton.UIUnRegisterBtn(eFuncOpenKey.DanceGroup, m_BtnDanceGroup);
            FuncOpenManager.Singleton.UIUnRegisterBtn(eFuncOpenKey.Spirit, m_BtnSprite);
            FuncOpenManager.Singleton.UIUnRegisterBtn(eFuncOpenKey.StarlightThreatre, m_StarTheatre);
        }

        /// <summary>
        /// 召唤下方按钮
        /// </summary>
        public void OpenBRBtn()
        {
            m_WasOpen = true;
            // Reversing plays each tweener back toward its "from" value, which is the shown
            // layout.
            m_TPDown.PlayReverse();
            m_TADown.PlayReverse();
            m_TPUp.PlayReverse();
            m_TAUp.PlayReverse();
        }

        /// <summary>
        /// 收起下方按钮
        /// </summary>
        public void CloseBRBtn()
        {
            m_WasOpen = false;
            m_TPDown.PlayForward();
            m_TADown.PlayForward();
            m_TPUp.PlayForward();
            m_TAUp.PlayForward();
            // Collapsing the main rows also folds both extension panels and clears their flags, so
            // none stays open over hidden buttons.
            CloseSpiritExtendBtn();
            CloseDanceRegimentBtns();

        }

        /// <summary>
        /// 界面onshow后 如果想再收起 直接同步参数 然后执行去Onhide
        /// </summary>
        public void ResetOnShow()
        {
            ResetTP();
        }

        public void OnHide()
        {

        }

        /// <summary>
        /// 复位 主要是恢复TP参数
        /// 
        /// 同步参数后 如果再点收起动画 因为文档表述是相对移动 结果会错误
        /// </summary>
        public void ResetTP()
        {
            // A factor of 1 with the value set to "to" places each tweener at the end of a forward
            // play without animating. Its internal progress then matches the collapsed pose on
            // screen, and the next PlayReverse animates the full way back.
            m_TPUp.tweenFactor = 1;
            m_TPDown.tweenFactor = 1;
            m_TADown.tweenFactor = 1;
            m_TAUp.tweenFactor = 1;
            m_TPUp.value = m_TPUp.to;
            m_TPDown.value = m_TPDown.to;
            m_TADown.value = m_TADown.to;
            m_TAUp.value = m_TAUp.to;
            // Matches the collapsed pose set just above.
            m_WasOpen = false;
        }

        //舞团按钮
        private void ClickDanceGroup(GameObject go)
        {
            //判断是否参加了舞团
            if (CSingleton<ClientDanceRegiment>.Singleton.IsJoinDanceGroup)
            {
                // Members get a toggle for the extension panel. Non-members are sent to the dance
                // group list window instead.
                if (!groupExtendWasOpen)
                {
                    OpenDanceRegimentBtns();
                }
                else
                {
                    CloseDanceRegimentBtns();
                }
            }
            else
            {
                UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dance_regiment_list);
            }
        }

        /// <summary>
        /// 关闭舞团按钮
        /// </summary>
        public void CloseDanceRegimentBtns()
        {
            groupExtendWasOpen = false;
            // Every cached tweener is reversed, which needs InitOnAwake to have filled the array
            // first.
            for (int k = 0, length = groupExtendTweenerAnim.Length; k < length; k++)
            {
                groupExtendTweenerAnim[k].PlayReverse();
            }
        }

        /// <summary>
        /// 打开舞团按钮
        /// </summary>
        private void OpenDanceRegimentBtns()
        {
            groupExtendWasOpen = true;
            for (int k = 0, length = groupExtendTweenerAnim.Length; k < length; k++)
            {
                groupExtendTweenerAnim[k].PlayForward();
            }
        }

        //舞团卡片按钮
        private void ClickCardBtn(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dg_card);
        }

        //庄园按钮
        private void ClickManorBtn(GameObject go)
        {
            RoomParam roomParam = new RoomParam();
            roomParam.m_StageName = ClientDanceRegiment.DanceGroupStageName;
            // The manor is a room entered in dance group mode on the stage named by
            // ClientDanceRegiment.
            AppInterface.RoomModule.EnterRoom(eRoomModel.DanceGroup, roomParam);
        }

        //设施按钮
        private void ClickFacilityBtn(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dance_facility);
        }

        //基础建筑按钮
        private void ClickBaseBtn(GameObject go)
        {
            // The last argument tells the base window which tab to open: the base tab, the base building's.
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dance_base, UIFlag.none, false, new DanceGroupBaseWndExtend { tagIndex = (int)UI_DGBaseWnd.RightToggleIndex.Base });
        }

        //结婚
        private void ClickOpenMarry(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_marry_lobby, UIFlag.ui_world);
        }

        //孕育
        private void ClickOpenBaby(GameObject go)
        {
            // Baby and home only show the system-not-open tip.
            UIMessageMgr.ShowSystemUnopenedMsgTip();
        }

        //家园
        private void ClickOpenHome(GameObject go)
        {
            UIMessageMgr.ShowSystemUnopenedMsgTip();
        }

        //星光剧场
        void ClickStarTheatre(GameObject go)
        {
            // The starlight theatre opens through its own window's static entry point rather than
            // through UIManager.
            UI_StarlightTheatreWnd.OpenThemes();
        }

        //星座
        void ClickOpenConstellation(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_constellation, UIFlag.ui_world, null, UIFlag.none);
        }

        //精灵按钮
        void ClickOpenSprite(GameObject go)
        {
            // 精灵扩展按钮打开/关闭
            if (spiritExtendWasOpen)
            {
                // The spirit button only toggles its extension panel; the spirit windows open from
                // the panel's buttons.
                CloseSpiritExtendBtn();
            }
            else
            {
                OpenSpiritExtendBtn();
            }
        }

        /// <summary>
        /// 打开精灵按钮
        /// </summary>
        void OpenSpiritExtendBtn()
        {
            spiritExtendWasOpen = true;
            for (int k = 0, length = spiritExtendTweenerAnim.Length; k < length; k++)
            {
                spiritExtendTweenerAnim[k].PlayForward();
            }
        }

        /// <summary>
        /// 关闭精灵按钮
        /// </summary>
        void CloseSpiritExtendBtn()
        {
            spiritExtendWasOpen = false;
            for (int k = 0, length = spiritExtendTweenerAnim.Length; k < length; k++)
            {
                spiritExtendTweenerAnim[k].PlayReverse();
            }
        }

        void ClickOpenChallenge(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_bulim_gather, UIFlag.ui_world, null, UIFlag.none);
        }

        //社交
        void ClickOpenSocial(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_society, UIFlag.ui_world, null, UIFlag.none);
        }

        //任務
        void ClickOpenMission(GameObject go)
        {
            // The task window opens with no parent or extra data, unlike the other windows opened
            // here.
            UIManager.ShowUISync(UIFlag.ui_task);
        }

        //大红花新手引导点击任务背包同理
        int ChooseTaskTag()
        {
            // Returns 1 only while the novice guide is running and its current step has SystemID 1
            // and ModuleID 4; every other case returns 2. For example, a running guide at SystemID
            // 1 and ModuleID 3 gives 2.
            int tag = 1;

            if (NoviceGuide.IsRunning)
            {
                NoviceGuideConfig.Step lastConfig = NoviceGuide.Instance.NoviceGuideStep();
                if (lastConfig.SystemID == 1 && lastConfig.ModuleID == 4) //在老新手引导大红花等级提示时返回可以让默认任务为大红花任务
                {
                    tag = 1;
                }
                else
                {
                    tag = 2;
                }
            }
            else
            {
                tag = 2;
            }

            return tag;
        }

        //背包
        void ClickOpenBag(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_world, null, UIFlag.none);
        }

        //荣耀
        void ClickOpenHonor(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_honor, UIFlag.ui_world, null, UIFlag.none);
        }

        //培养
        void ClickBtnFeed(GameObject go)
        {
            // The three spirit buttons open sub-windows of ui_spirit, with ui_world as the third
            // argument.
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_cultivate, UIFlag.ui_world);
        }

        //孵蛋
        void ClickBtnIncubate(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_hatch_eggs, UIFlag.ui_world);
        }

        void ClickBtnMagicArray(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_magic_array, UIFlag.ui_world);
        }

        void ClickBtnSpiritCity(GameObject go)
        {
            var para = new RoomParam();
            // The spirit city room uses a fixed stage name, unlike the manor, which reads its
            // stage name from a constant.
            para.m_StageName = "SpiritStage";
            AppInterface.RoomModule.EnterRoom(eRoomModel.SpiritCity, para);
        }

        private void ClickBtnBusinessShop(GameObject go)
        {
            // The key is built only while the static field is empty, for example
            // "BusinessShopKey_3_1001" for server 3 and role 1001. The first-entry flag is set
            // only in that same case.
            if (string.IsNullOrEmpty(ClientPlayer.businessShopKey))
            {
                ClientPlayer.businessShopKey = string.Format("BusinessShopKey_{0}_{1}", CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
                ClientPlayer.IsFirstEnterBusinessShop = true;
            }

            // The business street flag is passed as both arguments.
            UIManager.ShowUISync(UIFlag.ui_business_street, UIFlag.ui_business_street);
        }
    }
}
