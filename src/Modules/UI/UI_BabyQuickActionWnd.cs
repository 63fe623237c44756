/*
 * Shows the baby quick-action ring: a radial menu with one UI_BabyQuickActionItem button for every
 * action type. Create either opens the window with the baby ID as window data, or, for a forgotten
 * baby, first offers to cancel the forgetting through ClientBaby. OnShowWnd reads the ID, loads an
 * effect and a portrait, and lays the buttons out. The window is its own item handler, so a click
 * hides the animation, closes the window and only then opens the chosen feature. Carry results
 * come back as a message event that shows a tip, and OnHideWnd releases the assets and the
 * state-change listener.
 */
using System;
using UnityEngine;
using Common;
using Common.Messenger;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 宝宝快捷操作面板
    /// </summary>
    class UI_BabyQuickActionWnd : UI_AutoSortDepthWnd, UI_BabyQuickActionItem.IHanlder
    {
        [SerializeField] private BackAndForthWindow m_animWindow;
        [SerializeField] private GameObject m_bgBtn;
        [SerializeField] private UI_BabyQuickActionItem m_template;
        [SerializeField] private Transform m_root;
        [SerializeField] private UITexture m_textureIcon;
        /// <summary>
        /// Loaded on show when null, then destroyed and nulled in OnHideWnd, so each show cycle
        /// loads it afresh.
        /// </summary>
        private EffectAssetItem m_assetEffect;
        private MainImageAssetItem m_assetImage;
        /// <summary>
        /// Taken from the window data in OnShowWnd and read later by CarryBaby and TriggerAction.
        /// </summary>
        private uint m_babyID;

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_baby_quick_action; }
        }

        public static void Create(uint babyID, Action onCancelForget)
        {
            // A non-zero m_nForgetTime marks the baby as forgotten; only then is the confirmation
            // path taken instead of opening the ring.
            if (CSingleton<ClientBaby>.Singleton.GetBabyByID(babyID).m_nForgetTime == 0)
            {
                // 没有被遗忘
                UIManager.ShowUISync(UIFlag.ui_baby_house, Modules.UI.UIFlag.ui_baby_quick_action, UIFlag.none, false, babyID);
            }
            else
            {
                // 被遗忘
                var msgStart = Localization.Get("该宝宝正被遗忘中，无法进行操作。是否取消遗忘？");
                // Nothing is sent unless the player confirms. Forget is then called with false,
                // and its callback reports a message code where 0 means success.
                UIMessageMgr.ShowMessageBoxOKCancel(msgStart, () =>
                {
                    CSingleton<ClientBaby>.Singleton.Forget(babyID, false, msgcode =>
                    {
                        // 已取消遗忘
                        if (msgcode == 0)
                        {
                            var msg = Localization.Get("已取消遗忘");
                            UIMessageMgr.ShowMessageTips(msg);
                            // The callback is optional; null is simply skipped.
                            if (onCancelForget != null)
                            {
                                onCancelForget();
                            }
                        }
                        else
                        {
                            // A non-zero code is turned into text by using its decimal form as the
                            // localization key; for example, code 12 looks up "12".
                            var msg = Localization.Get(msgcode.ToString());
                            UIMessageMgr.ShowMessageBoxOnlyOK(msg);
                        }
                    });
                });
            }
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Carry requests made by CarryBaby are answered through this event, not through a
            // callback; RemoveMessage detaches the same handler.
            Messenger.AddListener(MessengerEventDef.Baby_OnCarryRes, OnCarryBabyRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener(MessengerEventDef.Baby_OnCarryRes, OnCarryBabyRes);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // A click and a press on the background both dismiss the ring, so touching anywhere
            // outside the buttons closes it.
            UIEventListener.Get(m_bgBtn).onClick = OnCickBgBtn;
            UIEventListener.Get(m_bgBtn).onPress = OnPressBgBtn;
        }

        private void OnCickBgBtn(GameObject go)
        {
            AnimHide();
        }

        private void OnPressBgBtn(GameObject go, bool state)
        {
            AnimHide();
        }

        private void AnimHide()
        {
            m_animWindow.Hide();
            // Close is attached as the hide callback instead of being called directly, so the
            // window is closed by way of the animation component.
            m_animWindow.OnHide = Close;
        }

        /// <summary>
        /// Registered in OnShowWnd and removed in OnHideWnd; only a zero result code hides the
        /// ring.
        /// </summary>
        private void OnDivorce(uint code)
        {
            if (code == 0)
            {
                m_animWindow.Hide();
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            // ExData must hold a boxed uint, as Create passes it; any other type makes this cast
            // throw. It is read before the base call and before anything below uses m_babyID.
            m_babyID = (uint)wndData.ExData;
            base.OnShowWnd(wndData);
            // The root starts at zero scale before the show animation is started.
            m_root.localScale = Vector3.zero;
            m_animWindow.Show();

            // Together with the nulling in OnHideWnd, these null checks load each asset once per
            // show cycle.
            if (m_assetEffect == null)
            {
                m_assetEffect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_WaitRoom, "uifx_jiesuan");
                m_assetEffect.Load(() =>
                {
                    GameObject objEffect = NGUITools.AddChild(m_root.gameObject, m_assetEffect.Prefab as GameObject);
                    objEffect.transform.localPosition = new Vector3(49, -135, 0);
                    objEffect.transform.localScale = new Vector3(135, 135, 135);
                    objEffect.SetActive(true);
                });
            }

            if (m_assetImage == null)
            {
                var baby = CSingleton<ClientBaby>.Singleton.GetBabyByID(m_babyID);
                const string dir = "baby/icon";
                // The portrait name follows stage and sex, for example stage 2 and sex 1 give
                // baby_2_1, loaded from baby/icon.
                string iconName = string.Format("baby_{0}_{1}", baby.m_nStage, baby.m_nSex);
                m_assetImage = new MainImageAssetItem(dir, iconName, true, false);
                m_assetImage.Load(() =>
                {
                    m_textureIcon.mainTexture = m_assetImage.TexObject;
                });
            }

            // Every enum value gets a button, so adding a type adds a slot and narrows the spacing
            // between buttons.
            var types = Enum.GetValues(typeof(UI_BabyQuickActionItem.Type));
            var radius = 160;
            // 圆心
            var center = Vector3.zero;
            // 角度是等分的
            var tineradius = (360f / types.Length) * Mathf.PI / 180f;
            for (int i = 0; i < types.Length; i++)
            {
                var type = (UI_BabyQuickActionItem.Type)types.GetValue(i);
                var instance = NGUITools.AddChild(m_root.gameObject, m_template.gameObject).GetComponent<UI_BabyQuickActionItem>();
                // 计算坐标
                // 反过来，根据当前角度，得出坐标
                float x1 = radius * Mathf.Cos(tineradius * i);
                float y1 = radius * Mathf.Sin(tineradius * i);
                Vector3 pos = new Vector3(x1, y1, 0) + center;
                // Passing this makes the window the click handler for every item.
                instance.Reset(m_babyID, type, pos, this);
            }

            Messenger<uint>.AddListener("MeetChangeStateRes", OnDivorce);

        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // Releases what OnShowWnd loaded and nulls the fields, so the next show loads them
            // again.
            if(m_assetEffect != null)
            {
                m_assetEffect.Destroy();
                m_assetEffect = null;
            }

            if(m_assetImage != null)
            {
                // The texture reference is cleared before its asset is destroyed, so the widget
                // does not keep pointing at it.
                m_textureIcon.mainTexture = null;
                m_assetImage.Destroy();
                m_assetImage = null;
            }

            Messenger<uint>.RemoveListener("MeetChangeStateRes", OnDivorce);
        }

        private void CarryBaby()
        {
            var baby = CSingleton<ClientBaby>.Singleton.GetBabyByID(m_babyID);
            // An m_nCarrierID of 0 means nobody carries the baby, and one equal to this player's
            // RoleID means this player does. Any other value means another player carries it,
            // which blocks the action.
            if (baby.m_nCarrierID == 0)
            {
                // 无人携带，携带
                CSingleton<ClientBaby>.Singleton.Carry(baby.m_nID, true);
            }
            else if (baby.m_nCarrierID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                // 自己携带，放下
                CSingleton<ClientBaby>.Singleton.Carry(baby.m_nID, false);
            }
            else
            {
                // 他人携带
                var msg = Localization.Get("该宝宝已被您的爱人携带了（注意：每个宝宝，同时只能被1人携带）");
                UIMessageMgr.ShowMessageBoxOnlyOK(msg);
            }
        }

        private void OnCarryBabyRes()
        {
            // The result is read from current client state, not from the event: if any carried
            // baby exists, the outcome is reported as picked up.
            if (CSingleton<ClientBaby>.Singleton.GetCarriedBaby() != null)
            {
                var msg = Localization.Get("成功携带宝宝。");
                UIMessageMgr.ShowMessageTips(msg);
            }
            else
            {
                var msg = Localization.Get("成功取消携带宝宝。");
                UIMessageMgr.ShowMessageTips(msg);
            }
        }

        #region UI_BabyQuickActionItem.IHanlder

        /// <summary>
        /// The chosen feature is opened inside the hide callback, after Close, so the new window
        /// appears only once this ring has closed.
        /// </summary>
        void UI_BabyQuickActionItem.IHanlder.OnClick(UI_BabyQuickActionItem self)
        {
            m_animWindow.Hide();
            m_animWindow.OnHide = () =>
            {
                Close();
                TriggerAction(self.ActionType);
            };
        }

        private void TriggerAction(UI_BabyQuickActionItem.Type type)
        {
            // Study receives the BabyInfo object, Game receives nothing, and the other features
            // receive the ID.
            var babyID = m_babyID;
            var baby = CSingleton<ClientBaby>.Singleton.GetBabyByID(babyID);
            switch (type)
            {
                #region 功能按钮
                // 携带/休息
                case UI_BabyQuickActionItem.Type.TakeAndRest: CarryBaby(); break;
                // 喂养
                case UI_BabyQuickActionItem.Type.Feed: UI_BabyFeedWnd.Create(babyID); break;
                // 玩耍
                case UI_BabyQuickActionItem.Type.Game: UI_BabyGameWnd.Create(); break;
                // 学习
                case UI_BabyQuickActionItem.Type.Study: UI_BabyStudyWnd.Create(baby); break;
                // 物品
                case UI_BabyQuickActionItem.Type.ChildrenBag: UI_BabyBagWnd.Create(babyID); break;
                // 宝宝旅行
                case UI_BabyQuickActionItem.Type.Travel:
                    {
                        // A baby already travelling gets a tip instead of the travel preparation
                        // window.
                        if (CSingleton<ClientBaby>.Singleton.GetBabyByID(babyID).isTravel)
                        {
                            UIMessageMgr.ShowMessageTips("宝宝正在旅行中");
                        }
                        else
                        {
                            UI_Baby_TravelPrepareWnd.Create(babyID);
                        }
                    }
                    break;
                // 宝宝资料
                case UI_BabyQuickActionItem.Type.Data: UI_BabyDataWnd.Create(babyID); break;
                // 亲子动作
                case UI_BabyQuickActionItem.Type.Action: UI_BabyActionCardWnd.Create(babyID); break;
                #endregion
                // Only reachable with a value outside the enum.
                default:
                    throw new InvalidOperationException("Unknown type: " + type);
            }
        }
        #endregion
    }
}
