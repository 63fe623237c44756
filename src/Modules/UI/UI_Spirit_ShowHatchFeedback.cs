/*
 * Plays the spirit-hatch reward sequence. OnShowWnd takes hatch IDs from ExData and builds the
 * reward list. OnReadShow then starts a coroutine that plays a first effect. For each hatch whose
 * config has produce type 1, the coroutine loads a UI spirit model, plays a second effect and
 * shows the spirit's name. Taps on the container only set isContinue, which every wait loop in the
 * coroutine polls and clears. The sequence ends by opening UI_ItemRewardWnd with the full reward
 * list, and hiding the window destroys any remaining spirit model.
 */
#region Using Declarations
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using GameHelper = JallaRa.GameHelper; using static JallaRa.GameHelper;
using UnityEngine;
using Modules;
using ClientData;
using Common.Messenger;
using JallaRa.Network.Utility;
using JallaRa;
using System.Collections;
#endregion

namespace Modules.UI
{
    public class UI_Spirit_ShowHatchFeedback : UIWndBase
    {

        [UnityEngine.SerializeField]
        private UITextureEx bg, title;
        [UnityEngine.SerializeField]
        private UITextureEx m_Bg_SpiritName;
        [UnityEngine.SerializeField]
        GameObject root_Spirit;

        [UnityEngine.SerializeField]
        private UILabel m_spiritName;
        [UnityEngine.SerializeField]
        private GameObject EffectOne;
        [UnityEngine.SerializeField]
        public UISpiritTextureCtrl infoTextureCtrl;

        [UnityEngine.SerializeField]
        GameObject m_LabelHint;
        [UnityEngine.SerializeField]
        GameObject container;

        /// <summary>
        /// Loaders and spawned instances for the two hatch effects; both instances are parented
        /// under EffectOne.
        /// </summary>
        EffectAssetItem m_EffectAssetItem_One;
        EffectAssetItem m_EffectAssetItem_Two;
        GameObject m_GameObjectOne;
        GameObject m_GameObjectTwo;

        List<RewardItemElem> m_RewardItemElemList;

        /// <summary>
        /// Set by OnClickScreen and cleared by the coroutine before each wait, so one tap advances
        /// exactly one step.
        /// </summary>
        bool isContinue;
        /// <summary>
        /// Hatch config IDs received through ExData; used both for the reward list and for picking
        /// which spirits to show.
        /// </summary>
        List<ushort> rewardIndexList = new List<ushort>();
        /// <summary>
        /// Created the first time a spirit is shown and reused for every later spirit in the same
        /// window.
        /// </summary>
        private BtnShare btnShare;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_showhatchfeedback;
        }
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.AddListener("Str_CloseHatchRewardWnd", CloseWnd);
        }
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("Str_CloseHatchRewardWnd", CloseWnd);
        }
        protected override void Awake()
        {
            base.Awake();
            // The container collider is toggled elsewhere to decide when taps can reach
            // OnClickScreen.
            UIEventListener.Get(container).onClick = OnClickScreen;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            infoTextureCtrl.gameObject.SetActive(false);
            bg.gameObject.SetActive(false);

            // Taps stay off until the coroutine starts in OnReadShow.
            container.GetComponent<BoxCollider>().enabled = false;

            root_Spirit.SetActive(false);

            // ExData must be a List<ushort>; with the as cast, any other type leaves this null.
            rewardIndexList = wndData.ExData as List<ushort>;

            m_RewardItemElemList = CreatRewardItemList(rewardIndexList);

            bg.SetMainTexture("UI_BG/", "BG_SpiritOrdealReward");
            m_Bg_SpiritName.SetMainTexture("SpiritImage/", "BG_SpiritName");
            title.SetMainTexture("Activity/TextureBg/", "title_SpiritHatch", true, true);

        }
        public override void OnReadShow()
        {
            base.OnReadShow();
            StartCoroutine(startShowing());
        }
        IEnumerator startShowing()
        {
            container.GetComponent<BoxCollider>().enabled = true;
            isContinue = false;
            // The first effect is awaited without a time limit; isContinue is set only by the load
            // callback here, and is then reset.
            m_EffectAssetItem_One = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_fuhua_001");
            m_EffectAssetItem_One.Load(() =>
            {
                m_GameObjectOne = NGUITools.AddChild(EffectOne, m_EffectAssetItem_One.Prefab as GameObject);
                m_GameObjectOne.AddComponent<UIParticlesEffectAutoSort>();
                isContinue = true;
            });
            while (!isContinue)
            {
                yield return null;
            }
            isContinue = false;
            container.GetComponent<BoxCollider>().enabled = true;
            float time = 0f;
            // Skippable pause of up to 3.25 seconds. A tap destroys the first effect, while a
            // timeout leaves it in place.
            while (time <= 3.25f && !isContinue)
            {
                time += Time.deltaTime;
                yield return null;
            }
            if (isContinue)
            {
                GameObject.Destroy(m_GameObjectOne);
            }
            isContinue = false;
            // Pairs every hatch config with every reward ID, keeps the matching pairs and checks
            // whether any has produce type 1. For example, with IDs [3, 7], where config 3 has
            // type 0 and config 7 has type 1, the list holds 1 and the spirit branch runs.
            if (!Config_t_spirit_hatch.Singleton.Array
                    .SelectMany(s => rewardIndexList, (s, y) => new { s, y })
                    .Where(a => a.s.f_HatchID == a.y)
                    .Select(a => a.s.f_ProduceType).ToList().Contains(1))
            {
                // No spirit among the rewards, so the item reward window opens straight away.
                UI_ItemRewardWnd.Create(m_RewardItemElemList);
                yield break;
            }
            else
            {
                
                bg.gameObject.SetActive(true);
                container.GetComponent<BoxCollider>().enabled = false;
                // The same pairing, filtered to type 1. An ID that appears twice in
                // rewardIndexList yields two pairs, so that spirit is shown twice.
                var spiritHatchID = Config_t_spirit_hatch.Singleton.Array
                    .SelectMany(s => rewardIndexList, (s, y) => new { s, y })
                    .Where(a => a.s.f_HatchID == a.y && a.s.f_ProduceType == 1)
                    .Select(a => a.s.f_HatchID);
                // The player's sex picks between the ProduceItem_M and ProduceItem_F entries of
                // each hatch config.
                var isBoy = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy;
                foreach (var id in spiritHatchID.ToList())
                {
                    Debug.Log($"精灵ID: {id.ToString()}");
                    container.GetComponent<BoxCollider>().enabled = true;
                    isContinue = false;
                    var configSpiritHatch = Config_t_spirit_hatch.Singleton.GetConfig(id);
                    var spiritID = isBoy ? configSpiritHatch.ProduceItem_M.ItemID : configSpiritHatch.ProduceItem_F.ItemID;
                    // The previous spirit's model is destroyed and one frame passes before the
                    // next model is created.
                    if (infoTextureCtrl.TargetSpirit != null)
                    {
                        AppInterface.GUIModule.DestroyUISpirit(infoTextureCtrl.TargetSpirit.number);
                        infoTextureCtrl.TargetSpirit = null;
                        yield return null;
                    }
                    var isLoad = false;
                    // The coroutine waits until the creation callback hands over the model.
                    AppInterface.GUIModule.CreateUISpirit(spiritID, (sp) =>
                    {
                        infoTextureCtrl.TargetSpirit = sp;
                        isLoad = true;
                    });
                    while (!isLoad)
                    {
                        yield return null;
                    }
                    // Unlike the first effect, this load is not awaited, so the 4.5-second window
                    // below starts at once.
                    m_EffectAssetItem_Two = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_fuhua_002");
                    m_EffectAssetItem_Two.Load(() =>
                    {
                        m_GameObjectTwo = NGUITools.AddChild(EffectOne, m_EffectAssetItem_Two.Prefab as GameObject);
                        m_GameObjectTwo.AddComponent<UIParticlesEffectAutoSort>();
                    });
                    time = 0f;
                    // A skippable pause of up to 4.5 seconds; a tap destroys the second effect.
                    while (time <= 4.5f && !isContinue)
                    {
                        time += Time.deltaTime;
                        yield return null;
                    }
                    if (isContinue)
                    {
                        GameObject.Destroy(m_GameObjectTwo);
                    }
                    // Resetting here keeps the tap that skipped the effect from also skipping the
                    // name display.
                    isContinue = false;
                    ShowRootSpirit(spiritID);
                    // Placed under root_Spirit at (550, 300), with m_LabelHint passed in the list
                    // given to LoadInfo.
                    if(btnShare == null)
                    {
                        btnShare = BtnShare.Create(root_Spirit);
                        btnShare.gameObject.transform.localPosition = new Vector3(550f, 300f, 0f);
                        btnShare.LoadInfo(BtnShare.ShareStyle.Queue, m_UIID, null, null, new List<GameObject>() { m_LabelHint});
                    }
                    // The name display waits with no time limit for a tap before the next spirit
                    // is shown.
                    while (!isContinue)
                    {
                        yield return null;
                    }
                    isContinue = false;
                    HideRootSpirit();
                }
                UI_ItemRewardWnd.Create(m_RewardItemElemList);
                yield break;
            }
        }

        /// <summary>
        /// For each hatch ID, the player's sex chooses a produce item. Produce type 0 uses that
        /// item ID directly, while any other type treats it as a spirit ID and maps it to its
        /// f_SpiritShowItem. The count always comes from the chosen produce item. The list is
        /// stored in the field and also returned.
        /// </summary>
        private List<RewardItemElem> CreatRewardItemList(List<ushort> list)
        {
            m_RewardItemElemList = new List<RewardItemElem>();
            var isBoy = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy;
            uint nItemID = 0;
            int nItemCount = 0;
            for (int i = 0; i < list.Count; i++)
            {
                var config_Hatch = Config_t_spirit_hatch.Singleton.GetConfig(list[i]);
                RewardItemElem elem = new RewardItemElem();
                nItemID = isBoy ? config_Hatch.ProduceItem_M.ItemID : config_Hatch.ProduceItem_F.ItemID;
                nItemCount = isBoy ? config_Hatch.ProduceItem_M.ItemCount : config_Hatch.ProduceItem_F.ItemCount;
                if (config_Hatch.f_ProduceType ==  0)
                {
                    elem.m_nItemID = nItemID;
                }else
                {
                    var config_t_spirit = Config_t_spirit.Singleton.GetConfigById(nItemID);
                    elem.m_nItemID = config_t_spirit.f_SpiritShowItem;
                }
                elem.m_nCount = (uint)nItemCount;
                m_RewardItemElemList.Add(elem);
            }
            return m_RewardItemElemList;
        }
        /// <summary>
        /// ID is a spirit config ID, used both for the model and for the name lookup.
        /// </summary>
        private void ShowRootSpirit(uint ID)
        {
            root_Spirit.SetActive(true);
            infoTextureCtrl.gameObject.SetActive(true);
            var configSpirit = Config_t_spirit.Singleton;
            m_spiritName.text = configSpirit.GetConfigById(ID).f_SpiritName;
        }
        private void HideRootSpirit()
        {
            root_Spirit.SetActive(false);
            infoTextureCtrl.gameObject.SetActive(false);
        }
        void CloseWnd()
        {
            UIManager.HideUIWnd(UIFlag.ui_spirit_showhatchfeedback);
        }
        void OnClickScreen(GameObject go)
        {
            isContinue = true;
        }

        /// <summary>
        /// Covers hiding partway through the sequence as well as after it, so a loaded spirit model
        /// is not left behind.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (infoTextureCtrl.TargetSpirit != null)
            {
                AppInterface.GUIModule.DestroyUISpirit(infoTextureCtrl.TargetSpirit.number);
                infoTextureCtrl.TargetSpirit = null;
            }
            Messenger.Broadcast("Str_CheckSpiritBagRedPointState");
        }
    }
}
