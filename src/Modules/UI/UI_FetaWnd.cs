/*
 * Drives a window that lists head items from Config_t_god, the stage models of the current god and
 * the first-ranked player, and refreshes them from sacrifice info sent by the server. On show it
 * loads two background textures, builds the head items, builds the model list from
 * ClientDanceRegiment.Singleton.CurrGodSacrificeInfo, and requests fresh sacrifice info while a
 * wait indicator is up. The reply and later sync messages both go through RefreshBossHeadVal. That
 * method shifts the model grid, refreshes every head and model item, and starts the base class
 * coroutine that swaps the displayed boss image. Listeners are added in RegisterMessage and
 * removed in RemoveMessage with the same names and handlers, and hiding releases the background
 * assets.
 */
using ClientData;
using Common;
using Common.Messenger;
using Modules.UI;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_FetaWnd : UI_GuardianAngleParentWnd
    {
        [SerializeField]
        private BossItemCtrl itemPrefab;

        [SerializeField]
        private UIGrid grid;

        [SerializeField]
        private UITexture texBg_01;

        [SerializeField]
        private UITexture texBg_02;

        [SerializeField]
        private FetaModelItemCtrl modelItemPrefab;

        [SerializeField]
        private UIGrid modelGrid;

        [SerializeField]
        private GameObject firstPlayerNode;

        [SerializeField]
        private GameObject noOneFetaNode;

        [SerializeField]
        private BossFetaExpCtrl bossFetaExp;

        [SerializeField]
        private BuyFetaTimesCtrl timesCtrl;

        [SerializeField]
        private FirstPlayerInfoCtrl firstInfoCtrl;

        [SerializeField]
        private GameObject rankBtn;

        [SerializeField]
        private FetaRewardPreviewCtrl rewardPreviewCtrl;

        [SerializeField]
        private GameObject rewardBtn;

        /// <summary>
        /// Loader for the first background texture. ShowBg creates it only when it is null, and
        /// OnHideWnd destroys it and sets it back to null, so each show builds a fresh loader.
        /// </summary>
        private MainImageAssetItem aseetItem_01;

        private MainImageAssetItem aseetItem_02;

        /// <summary>
        /// Head items created by ShowBossHead. They are refreshed on every sacrifice update and
        /// hidden in OnHideWnd.
        /// </summary>
        private List<BossItemCtrl> itemList = new List<BossItemCtrl>();

        /// <summary>
        /// Stage model items for the current god, rebuilt by ShowGameModelInfo. RefreshBossHeadVal
        /// treats an empty list as a cue to rebuild it before refreshing.
        /// </summary>
        private List<FetaModelItemCtrl> modelItemList = new List<FetaModelItemCtrl>();

        /// <summary>
        /// The base class copies this into m_UIID in SetWndFlag, and its close button uses that id
        /// to pick ui_guardian_angle as the parent.
        /// </summary>
        protected override UIFlag UIFlag => UIFlag.ui_feta;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(rankBtn).onClick = OnClickRankBtn;
            UIEventListener.Get(rewardBtn).onClick = OnClickRewardBtn;
            SafeArea.AddComponent(base.transform.Find("Panel/AchorTL"), ESafeArea.Left);
            SafeArea.AddComponent(base.transform.Find("Panel/AchorL"), ESafeArea.Left);
            SafeArea.AddComponent(base.transform.Find("Panel/AchorR"), ESafeArea.Right);
            SafeArea.AddComponent(base.transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR"), ESafeArea.Right, new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" }, IsAllOffset: false, ESafeAreaOffset.All);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // A new-god push only rebuilds the model list. The reply and sync messages update
            // values through RefreshBossHeadVal.
            Messenger.AddListener("PushNotifySyncNewGod", RefreshModelList);
            Messenger<GameMsg_S2C_God_GetSacrificeInfoRes>.AddListener("GetSacrificeInfoRes", GetSacrificeInfoRes);
            Messenger<GameMsg_S2C_God_SyncSacrificeInfo>.AddListener("God_SyncSacrificeInfo", SyncSacrificeInfo);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("PushNotifySyncNewGod", RefreshModelList);
            Messenger<GameMsg_S2C_God_GetSacrificeInfoRes>.RemoveListener("GetSacrificeInfoRes", GetSacrificeInfoRes);
            Messenger<GameMsg_S2C_God_SyncSacrificeInfo>.RemoveListener("God_SyncSacrificeInfo", SyncSacrificeInfo);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // ShowBg hides both first-player nodes, and they stay hidden until the reply to
            // GetSacrificeInfo chooses one of them.
            ShowBg();
            ShowBossHead();
            RefreshModelList();
            GetSacrificeInfo();
            ClientDanceRegiment.Singleton.ClearFeteStartTmpData();
        }

        private void GetSacrificeInfo()
        {
            // Shows a wait indicator after sending the request, and GetSacrificeInfoRes hides it
            // again when the reply arrives.
            ClientDanceRegiment.Singleton.SendMsgGetSacrificeInfo(new GameMsg_C2S_God_GetSacrificeInfo());
            UIMessageMgr.ShowMsgWait(isShow: true);
        }

        private void GetSacrificeInfoRes(GameMsg_S2C_God_GetSacrificeInfoRes res)
        {
            UIMessageMgr.ShowMsgWait(isShow: false);
            RefreshBossHeadVal(res.info);
            timesCtrl.RefreshLeftTimes();
            // A zero m_nFirstRoleId means nobody holds first place. In that case firstInfoCtrl is
            // not updated and SetFirstNodeStatus shows noOneFetaNode instead.
            bool flag = res.m_nFirstRoleId != 0;
            if (flag)
            {
                firstInfoCtrl.ShowInfo(res.m_nFirstRoleId, res.m_nFirstValue);
            }
            bossFetaExp.ShowInfo();
            SetFirstNodeStatus(flag);
        }

        private void SyncSacrificeInfo(GameMsg_S2C_God_SyncSacrificeInfo msg)
        {
            // Sync messages update the exp display and the item values, but leave the remaining
            // times and the first-player nodes as they were.
            bossFetaExp.ShowInfo();
            RefreshBossHeadVal(msg.info);
        }

        private void RefreshBossHeadVal(GodSacrificeInfo info)
        {
            // A null info changes nothing, so neither the grid nor the boss image is touched.
            if (info != null)
            {
                // Stage indexes up to 2 place the model grid at x -240 and later stages at -760.
                // For example, stage index 3 moves the grid to -760.
                float x = (Config_t_god.Singleton.GetStageIndex(info.m_nGodID, info.m_nStageID) <= 2) ? (-240) : (-760);
                modelGrid.transform.localPosition = new Vector3(x, 0f, 0f);
                int i = 0;
                for (int count = itemList.Count; i < count; i++)
                {
                    itemList[i].RefreshVal();
                }
                // When no model items exist yet, they are built from the current god first. If
                // RefreshModelList still finds no current info, the loop below simply runs zero
                // times.
                if (modelItemList.Count <= 0)
                {
                    RefreshModelList();
                }
                int j = 0;
                for (int count2 = modelItemList.Count; j < count2; j++)
                {
                    modelItemList[j].RefreshItemInfo(info);
                }
                // Started on UICoroutine.uiCoroutine. ShowBossImage in the base class replaces any
                // shown boss model with the one for info.m_nGodID.
                UICoroutine.uiCoroutine.StartCoroutine(ShowBossImage(info.m_nGodID));
            }
        }

        /// <summary>
        /// Builds one model item per stage ID parsed from the god's f_SacrificeStageID. A missing
        /// config does nothing at all. An unparsable field keeps the existing items, though the
        /// grid is still repositioned.
        /// </summary>
        private void ShowGameModelInfo(uint bossId)
        {
            Item_t_god config = Config_t_god.Singleton.GetConfig(bossId);
            if (config != null)
            {
                uint[] array = GameHelper.ParseUIntArray(config.f_SacrificeStageID);
                if (array != null)
                {
                    modelItemList.Clear();
                    // Old children are destroyed before the list is refilled, so the grid and
                    // modelItemList stay in step.
                    NGUITools.DestroyChildren(modelGrid.transform);
                    int i = 0;
                    for (int num = array.Length; i < num; i++)
                    {
                        // Each item receives this window, which gives it access to the public
                        // OpenFetaStartWnd.
                        FetaModelItemCtrl component = NGUITools.AddChild(modelGrid.gameObject, modelItemPrefab.cachedGameObject).GetComponent<FetaModelItemCtrl>();
                        component.ShowInfo(array[i], this);
                        modelItemList.Add(component);
                    }
                }
                modelGrid.Reposition();
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Besides destroying the loader, the texture reference is cleared, so the next ShowBg
            // creates a new loader and sets the texture again.
            if (aseetItem_01 != null)
            {
                aseetItem_01.Destroy();
                aseetItem_01 = null;
                texBg_01.mainTexture = null;
            }
            if (aseetItem_02 != null)
            {
                aseetItem_02.Destroy();
                aseetItem_02 = null;
                texBg_02.mainTexture = null;
            }
            int i = 0;
            for (int count = itemList.Count; i < count; i++)
            {
                itemList[i].Hide();
            }
            firstInfoCtrl.Hide();
        }

        private void ShowBg()
        {
            if (aseetItem_01 == null)
            {
                aseetItem_01 = new MainImageAssetItem("UI_BG/", "BG_Lobby_Boss");
            }
            if (aseetItem_02 == null)
            {
                aseetItem_02 = new MainImageAssetItem("UI_BG/", "GuardianFeta_1");
            }
            aseetItem_01.Load(delegate
            {
                texBg_01.mainTexture = aseetItem_01.TexObject;
            });
            aseetItem_02.Load(delegate
            {
                texBg_02.mainTexture = aseetItem_02.TexObject;
            });
            // Both first-player nodes start hidden until GetSacrificeInfoRes picks one.
            noOneFetaNode.SetActive(value: false);
            firstPlayerNode.SetActive(value: false);
            bossFetaExp.Init();
        }

        private void ShowBossHead()
        {
            int i = 0;
            // Clones the prefab under grid for each Config_t_god entry. Only clones that carry a
            // BossItemCtrl are initialised and added to itemList.
            for (int num = Config_t_god.Singleton.Array.Length; i < num; i++)
            {
                BossItemCtrl component = NGUITools.AddChild(grid.gameObject, itemPrefab.cachedGameObject).GetComponent<BossItemCtrl>();
                if (null != component)
                {
                    component.Init(Config_t_god.Singleton.Array[i]);
                    itemList.Add(component);
                }
            }
        }

        private void RefreshModelList()
        {
            // Skips the rebuild while ClientDanceRegiment holds no current sacrifice info.
            if (ClientDanceRegiment.Singleton.CurrGodSacrificeInfo != null)
            {
                ShowGameModelInfo(ClientDanceRegiment.Singleton.CurrGodSacrificeInfo.m_nGodID);
            }
        }

        private void SetFirstNodeStatus(bool hasFirst)
        {
            noOneFetaNode.SetActive(!hasFirst);
            firstPlayerNode.SetActive(hasFirst);
        }

        public void OpenFetaStartWnd()
        {
            UIManager.ShowUISync(UIFlag.ui_guardian_angle, UIFlag.ui_start_feta, UIFlag.none, true, null, m_UIID);
        }

        private void OnClickRankBtn(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_guardian_angle, UIFlag.ui_feta_rank, UIFlag.none, true, null, m_UIID);
        }

        private void OnClickRewardBtn(GameObject go)
        {
            // Uses the current god held by ClientDanceRegiment, not a value taken from the last
            // reply.
            rewardPreviewCtrl.ShowUI(ClientDanceRegiment.Singleton.CurrGodSacrificeInfo.m_nGodID);
        }
    }
}
