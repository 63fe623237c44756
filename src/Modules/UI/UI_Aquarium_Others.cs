/*
 * Shows another player's aquarium, where the viewer can feed that player's fish and see how many
 * collections remain today. OnShowWnd reads the owner from the window's extra data and starts
 * loading the background textures. OnReadShow then starts LoadFish, which waits for AquariumCtrl
 * to build the fish and then sets up the render texture, one option widget per fish, and the owner
 * and collect labels. A feed click sends a request, and messenger callbacks carry the results
 * back: AddFoodRes drops a food object into the tank, FishEatRes passes the eat result to the
 * matching fish widget, and OnCollectRes shows the rewards. OnHideWnd releases the render texture,
 * the loaded assets and the collect data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Modules.UI;
using JallaRa;
using JallaRa.Network.Utility;
using System;
using Common;
using Common.Messenger;
using Aquarium;

namespace Modules.UI
{
    public class UI_Aquarium_Others : UIWndBase
    {
        [SerializeField]
        UITexture m_MainBG;                                                                                 //背景图片
        [SerializeField]
        GameObject m_Btn_Return;                                                                            //返回按钮
        [SerializeField]
        UISprite m_Btn_Feed;                                                                                //喂食按钮
        [SerializeField]
        UILabel m_Label_OwnerName;                                                                          //鱼缸主人昵称
        [SerializeField]
        UILabel m_Label_FeedAllCount;                                                                       //饲料总数量
        [SerializeField]
        UILabel m_Label_CurrentTimes;                                                                       //当日剩余采集次数
        [SerializeField]
        UILabel m_Label_AllTimes;                                                                           //当日总次数
        [SerializeField]
        UITexture m_Tex_Bottom;                                                                             //鱼缸砂底图片
        [SerializeField]
        GameObject m_FishsContent;                                                                         //鱼缸缩小模式
        [SerializeField]
        GameObject m_FishOpObj;
        [SerializeField]
        Camera m_FishCamera;
        [SerializeField]
        UITexture m_ShowTexture;
        [SerializeField]
        GameObject m_FishOpRoot;
        [SerializeField]
        GameObject m_FoodPre;
        /// <summary>
        /// Taken from this GameObject in LoadFish. AddFoodRes and OnHideWnd use it after that.
        /// </summary>
        AquariumCtrl aCtrl;

        /// <summary>
        /// Replaced by aCtrl.allFishObj once loading completes, so the list built here stays empty
        /// until then.
        /// </summary>
        List<AquariumFishCtrl> allFishList = new List<AquariumFishCtrl>();                                  //鱼列表
        Dictionary<uint, JallaRa.FishInfo> fishDir = new Dictionary<uint, JallaRa.FishInfo>();  //鱼信息
        /// <summary>
        /// One widget per fish, added in allFishList order by InitFishShow. FishEatRes scans it for
        /// a fish ID.
        /// </summary>
        List<UI_Aquarium_FishOpObj> fishOptionList = new List<UI_Aquarium_FishOpObj>();                     //鱼操作目标
        MainImageAssetItem bgAsset;
        MainImageAssetItem bottomAsset;
        MainImageAssetItem foodAsset;

        OtherRolerFish rolerFish;
        /// <summary>
        /// Seconds since the last accepted feed. It starts at 3, above feedCD, so the first click
        /// is not blocked by the cooldown.
        /// </summary>
        float clickTime = 3;
        float feedCD = 1.5f;
        OtherPlayerInfo otherInfo;
        uint playerID;
        uint PlayerID
        {
            set { playerID = value; }
            get { return playerID; }
        }
        /// <summary>
        /// Comes from the RenderTexture.GetTemporary pool and goes back to it in OnHideWnd.
        /// </summary>
        RenderTexture renderTex;
        /// <summary>
        /// Zero means not yet read. UpdateFishGiftInfo fills it from aquarium constant config row 1
        /// on first use.
        /// </summary>
        uint maxCollectCount;
        /// <summary>
        /// Feed payload built on the first click and reused for every later request.
        /// </summary>
        RewardItemElem foodObj;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_Btn_Feed.gameObject).onClick = OnFeedClick;
            UIEventListener.Get(m_Btn_Return).onClick = OnReturnClick;
            // Pins the top-left and top-right anchor groups to the screen's safe area.
            SafeArea.AddComponent(transform.Find("Panel_35/TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_35/TR"), ESafeArea.Right);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // With no extra data, rolerFish and PlayerID keep whatever the previous show set.
            if (wndData != null && wndData.ExData != null)
            {
                rolerFish = (OtherRolerFish)wndData.ExData;
                PlayerID = rolerFish.m_nRoleID;
            }

            // Each texture is assigned in its load callback, so the background can appear after
            // the window does.
            bgAsset = new MainImageAssetItem("UI_BG/", "bg_aquarium");
            bgAsset.Load(() =>
            {
                m_MainBG.mainTexture = bgAsset.TexObject;
            });

            bottomAsset = new MainImageAssetItem("UI_BG/", "bg_aquarium_mask");
            bottomAsset.Load(() =>
            {
                m_Tex_Bottom.mainTexture = bottomAsset.TexObject;
            });

            // Shows the viewer's own food stock, which is spent when feeding someone else's fish.
            m_Label_FeedAllCount.text = CSingleton<ClientFish>.Singleton.AquariumFoodCount.ToString();
        }

        public override void OnReadShow()
        {
            base.OnReadShow();
            StartCoroutine(LoadFish());
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // The same handler delegates are removed in RemoveMessage, so each add has a matching
            // remove.
            Messenger<uint, bool>.AddListener("str_OnAquariumFeedFish", AddFoodRes);
            Messenger<GameMsg_S2C_EatRes>.AddListener("str_OnAquariumFishEat", FishEatRes);
            Messenger.AddListener("str_OnAquariumCollect", OnCollectRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint, bool>.RemoveListener("str_OnAquariumFeedFish", AddFoodRes);
            Messenger<GameMsg_S2C_EatRes>.RemoveListener("str_OnAquariumFishEat", FishEatRes);
            Messenger.RemoveListener("str_OnAquariumCollect", OnCollectRes);
        }

        /// <summary>
        /// load鱼
        /// </summary>
        /// <returns></returns>
        IEnumerator LoadFish()
        {
            // Set by the InitOther completion callback. The loop below yields one frame per check
            // until it turns true.
            bool isLoadComplete = false;
            aCtrl = this.GetComponent<AquariumCtrl>();

            aCtrl.InitOther(m_FishsContent, rolerFish.m_mapFish, PlayerID, () =>
             {
                 isLoadComplete = true;
             });

            while (!isLoadComplete)
                yield return null;

            allFishList = aCtrl.allFishObj;
            // Order matters: widgets need allFishList, and InitSimpleInfo refreshes those widgets,
            // so it must run after InitFishShow.
            InitRenderTex();
            InitFishShow();
            InitSimpleInfo();
        }


        void Update()
        {
            // While within the cooldown, the button fills in proportion to elapsed time. For
            // example, 0.75 s after a feed, fillAmount = 0.75 / 1.5 = 0.5. Past 1.5 s the fill is
            // no longer touched.
            clickTime += Time.deltaTime;
            if (clickTime <= feedCD)
            {
                m_Btn_Feed.fillAmount = clickTime / feedCD;
            }
        }

        void InitRenderTex()
        {
            // OnHideWnd clears mainTexture, so a new temporary texture is taken on each show and
            // only one is taken within a show.
            if (m_ShowTexture.mainTexture != null)
                return;
            // Width follows the screen aspect at a fixed height of 720. For example, a screenRate
            // of 1.7778 gives Convert.ToInt32(1280.02) = 1280, so the texture is 1280x720 with a
            // 24-bit depth buffer.
            int width = Convert.ToInt32(AquariumDef.screenRate * 720f);
            int height = 720;
            renderTex = RenderTexture.GetTemporary(width, height, 24);
            renderTex.antiAliasing = 2;
            renderTex.filterMode = FilterMode.Bilinear;
            renderTex.wrapMode = TextureWrapMode.Clamp;
            m_FishCamera.targetTexture = renderTex;
            m_ShowTexture.mainTexture = renderTex;
        }

        void InitFishShow()
        {
            for (int i = 0; i < allFishList.Count; i++)
            {
                // Clones the inactive template, activates it, parents it under the operation root
                // and binds it to one fish.
                GameObject temObj = GameObject.Instantiate(m_FishOpObj);
                temObj.SetActive(true);
                temObj.transform.parent = m_FishOpRoot.transform;
                UI_Aquarium_FishOpObj t_OpObj = temObj.GetComponent<UI_Aquarium_FishOpObj>();
                t_OpObj.Init(allFishList[i]);
                t_OpObj.ShowFriendFishMess(PlayerID);
                fishOptionList.Add(t_OpObj);
            }
        }

        void InitSimpleInfo()
        {
            // Uses cached player info if present. Otherwise it subscribes for the async reply, and
            // GetOtherInfo sets the name later.
            var info = CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfo(PlayerID);
            if (info == null)
            {
                Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", GetOtherInfo);
                CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(PlayerID);
            }
            else
            {
                m_Label_OwnerName.text = info.Name;
    		}
            UpdateFishHangerInfo();
            UpdateFishGiftInfo();
        }

        void UpdateFishGiftInfo()
        {
            for (int i = 0; i < fishOptionList.Count; i++)
            {
                fishOptionList[i].UpdateFishGiftInfo();
            }
            // Read lazily and cached, so later refreshes skip the config lookup.
            if (maxCollectCount == 0)
            {
                maxCollectCount = Config_t_aquarium_constant.Singleton.GetConfig(1).f_Times_For_All_Families;
            }
            // The NGUI colour tag [FFED3BFF]...[-] tints only the "used/max" part, for example
            // "2/5" after the localized prefix.
            m_Label_AllTimes.text = string.Format("{0}[FFED3BFF]{1}/{2}[-]", Localization.Get("每日收集次数:"),
                CSingleton<ClientFish>.Singleton.curCollectCountOfFriamy, maxCollectCount);
        }

        void UpdateFishHangerInfo()
        {
            for (int i = 0; i < fishOptionList.Count; i++)
            {
                fishOptionList[i].UpdateFishHangerInfo();
            }
        }

        void OnFeedClick(GameObject go)
        {
            // Rejects clicks until 1.5 s have passed since the last confirmed feed. clickTime is
            // reset in AddFoodRes, not here.
            if (clickTime < feedCD)
                return;
            // Checks the viewer's own stock. At zero or below, a tip is shown and nothing is sent.
            if (CSingleton<ClientFish>.Singleton.AquariumFoodCount <= 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("饲料不足!"));
                return;
            }
            if (foodObj == null)
            {
                foodObj = new RewardItemElem();
                foodObj.m_nItemID = 94;
                foodObj.m_nCount = 1;
                foodObj.m_nMatune = -1;
            }
            GameMsg_C2S_Feed msg = new GameMsg_C2S_Feed();
            msg.m_nOwnerID = PlayerID;
            msg.m_feed = foodObj;
            // Nothing changes locally here. The cooldown, food count and food object all update
            // when the server reply reaches AddFoodRes.
            CSingleton<ClientFish>.Singleton.SendFeedFish(msg, false);
        }

        #region 消息处理
        void FishEatRes(GameMsg_S2C_EatRes msg)
        {
            // Replies for other owners are ignored. Only the first widget whose fish ID matches
            // receives the added value.
            if (msg.m_nOwnerID == PlayerID)
            {
                for (int i = 0; i < fishOptionList.Count; i++)
                {
                    if (fishOptionList[i].info.m_nFishID == msg.m_nFishID)
                    {
                        fishOptionList[i].EatFoodRes(msg.m_nAddValue);
                        break;
                    }
                }
            }
        }
        #endregion

        #region 服务器返回
        void AddFoodRes(uint id, bool isfeedall)
        {
            // Only feeds for this aquarium's owner count. Setting clickTime and the fill to 0
            // restarts the 1.5 s cooldown that Update refills.
            if (id == PlayerID)
            {
                m_Btn_Feed.fillAmount = 0;
                clickTime = 0;
                m_Label_FeedAllCount.text = CSingleton<ClientFish>.Singleton.AquariumFoodCount.ToString();
                {
                    // Each confirmed feed spawns one food object under the operation root, with
                    // its food behaviour component attached.
                    GameObject clone = Instantiate(m_FoodPre.gameObject);
                    clone.transform.parent = m_FishOpRoot.transform;
                    clone.SetActive(true);
                    clone.transform.localScale = Vector3.one;
                    clone.AddComponent<UI_Aquarium_FoodItem>();
                    // The food icon is loaded once per show and kept in foodAsset. The first clone
                    // gets its texture in the load callback, and later clones get it right away.
                    if (foodAsset == null)
                    {
                        foodAsset = new MainImageAssetItem("ItemIcon/", "item_fish_food"); ;
                        foodAsset.Load(() =>
                        {
                            clone.GetComponent<UITexture>().mainTexture = foodAsset.TexObject;
                        });
                    }
                    else
                        clone.GetComponent<UITexture>().mainTexture = foodAsset.TexObject;
                    // AquariumCtrl takes the object from here on.
                    aCtrl.AddFood(clone);
                }
            }
        }

        void GetOtherInfo(ClientData.OtherPlayerInfo info)
        {
            otherInfo = info;
            m_Label_OwnerName.text = info.Name;
            // One-shot subscription: it is removed as soon as the reply arrives.
            Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", GetOtherInfo);
        }

        void OnCollectRes()
        {
            List<RewardItemElem> returnitems = CSingleton<ClientFish>.Singleton.collectRewardItems;
            // The reward window opens only when there are items, but the collect counts are
            // refreshed either way.
            if (returnitems != null && returnitems.Count > 0)
                UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.none, returnitems, UIFlag.none);
            UpdateFishGiftInfo();
        }
        #endregion

        #region 按钮点击
        void OnReturnClick(GameObject go)
        {
            Close();
        }
        #endregion

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_aquarium_other;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Removes the player-info listener in case the reply never arrived while the window
            // was shown.
            Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", GetOtherInfo);
            if (renderTex != null)
            {
                // renderTex is not nulled, but InitRenderTex checks m_ShowTexture.mainTexture,
                // which is cleared next, so the released texture is not reused.
                RenderTexture.ReleaseTemporary(renderTex);
            }
            m_ShowTexture.mainTexture = null;
            m_FishCamera.targetTexture = null;
            aCtrl.OnDispose();
            if (bgAsset != null)
            {
                bgAsset.Destroy();
                bgAsset = null;
                m_MainBG.mainTexture = null;
            }
            if (foodAsset != null)
            {
                foodAsset.Destroy();
                foodAsset = null;
            }
            if (bottomAsset != null)
            {
                bottomAsset.Destroy();
                bottomAsset = null;
                m_Tex_Bottom.mainTexture = null;
            }
            // Clears the collect data held in ClientFish once the window is hidden.
            CSingleton<ClientFish>.Singleton.ClearCollectData();
        }
    }
}
