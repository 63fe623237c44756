/*
 * Drives the achievement panel: five category icons that open an achievement event window, a
 * tabbed list of achievements shown through a recycling wrap-content list, the total point label,
 * and a claim button for the next point-threshold reward with a preview of its items. OnEnable
 * subscribes to the reward response and score-update messages and starts OnShowWndAsync. That
 * coroutine loads the row prefab once, then refreshes the labels, the claim button, the selected
 * tab's list and the reward preview. Claiming sends a request, and the response handler shows the
 * received items and runs the same refresh again. The panel also gives five red-point markers, one
 * per category icon, to LittleRedPointManager.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;


namespace Modules.UI
{
    public class UI_AchCtrl : MonoBehaviour, ILittleRedPointable
    {
        [SerializeField] UILabel currAchPointLbl;
        [SerializeField] UILabel rewardAchpPointLbl;
        [SerializeField] GameObject btnReviewCurrReward;
        [SerializeField] UISprite sprGetReward;
        [SerializeField] GameObject btnReviewReward;
        [SerializeField] UI_TagManager tagManager;
        [SerializeField] UIWrapContentHelper wrapContentHelper;
        [SerializeField] UIAnimation.Actions.ActionRunner achRuner;
        [SerializeField] UI_AchievementRewardCtrl rewardCtrl;
        [SerializeField] UIGrid rewardGrid;
        [SerializeField] GameObject bg;


        /// <summary>
        /// Row controllers taken from the cells that wrapContentHelper creates; OnInitializeItem
        /// indexes into this list by wrapIndex, so its order follows the order that PrepareCell
        /// returns.
        /// </summary>
        List<UI_AchievementRowCtrl> rowList = new List<UI_AchievementRowCtrl>();
        /// <summary>
        /// Achievements of the selected tab; OnChooseHandle replaces this list with the one
        /// ClientHonor returns, and every visible row reads from it.
        /// </summary>
        List<AchievementItemInfo> currAchievementList = new List<AchievementItemInfo>();
        /// <summary>
        /// Pool of reward preview cells. It only grows; cells beyond the current reward count are
        /// hidden, not destroyed.
        /// </summary>
        List<GoodsItemCtrl> goodsList = new List<GoodsItemCtrl>();
        [SerializeField] UITextureEx icon_ChengZhang;
        [SerializeField] UITextureEx icon_ChaoLiu;
        [SerializeField] UITextureEx icon_SheJiao;
        [SerializeField] UITextureEx icon_Wuji;
        [SerializeField] UITextureEx icon_CaiFu;

        [SerializeField] GameObject m_UIFX_CG001;
        [SerializeField] GameObject m_UIFX_CG002;
        [SerializeField] GameObject m_UIFX_CG003;

        /// <summary>
        /// Effect instances created in the load callbacks in Start, parented under the matching
        /// serialized anchors above.
        /// </summary>
        GameObject UIFX_CG001;
        GameObject UIFX_CG002;
        GameObject UIFX_CG003;

        /// <summary>
        /// Loaded effect assets, kept so OnDestroy can release them.
        /// </summary>
        Common.EffectAssetItem UIFX_chengjiu_001;
        Common.EffectAssetItem UIFX_chengjiu_002;
        Common.EffectAssetItem UIFX_chengjiu_003;

        /// <summary>
        /// Row prefab asset, loaded at most once by OnShowWndAsync and released in OnDestroy.
        /// </summary>
        private NGUIAssetItem m_asset;

        void Awake()
        {
            // Tab changes reload currAchievementList and reset the list's scroll position through
            // OnChooseHandle.
            tagManager.onChooseHandle += OnChooseHandle;

            UIEventListener.Get(sprGetReward.cachedGameObject).onClick = OnClickGetRewardBtn;
            UIEventListener.Get(btnReviewReward).onClick = OnClickReviewReward;
            // Registration lets the manager query GetLittleRedPoint for the five icon markers.
            LittleRedPointManager.Singleton.Register(this);

            // 成长
            UIEventListener.Get(icon_ChengZhang.gameObject).onClick = OnClickChengZhang;
            // 超流
            UIEventListener.Get(icon_ChaoLiu.gameObject).onClick = OnClickChaoLiu;
            // 社交
            UIEventListener.Get(icon_SheJiao.gameObject).onClick = OnClickSheJiao;
            // 悟寂
            UIEventListener.Get(icon_Wuji.gameObject).onClick = OnClickWuji;
            // 财富
            UIEventListener.Get(icon_CaiFu.gameObject).onClick = OnClickCaiFu;
            // Keeps the background sprite out of the device's right-side unsafe area.
            SafeArea.AddComponent(transform.Find("Anchor_L/BNode/SpriteBG"), ESafeArea.Right);
        }

        void Start()
        {
            // 成长
            icon_ChengZhang.SetMainTexture("Achievement", "ChengZhang", true, false, false);
            // 超流
            icon_ChaoLiu.SetMainTexture("Achievement", "ChaoLiu", true, false, false);
            // 社交
            icon_SheJiao.SetMainTexture("Achievement", "SheJiao", true, false, false);
            // 悟寂
            icon_Wuji.SetMainTexture("Achievement", "Wuji", true, false, false);
            // 财富
            icon_CaiFu.SetMainTexture("Achievement", "CaiFu", true, false, false);


            // Each effect loads asynchronously; its callback instantiates the prefab under the
            // matching anchor and adds automatic particle depth sorting, so the instance fields
            // stay null until that callback has run.
            UIFX_chengjiu_001 = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI, "UIFX_chengjiu_001");
            UIFX_chengjiu_001.Load(() =>
            {
                UIFX_CG001 = NGUITools.AddChild(m_UIFX_CG001, UIFX_chengjiu_001.Prefab as GameObject);
                UIFX_CG001.AddComponent<UIParticlesEffectAutoSort>();
            });

            UIFX_chengjiu_002 = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI, "UIFX_chengjiu_002");
            UIFX_chengjiu_002.Load(() =>
            {
                UIFX_CG002 = NGUITools.AddChild(m_UIFX_CG002, UIFX_chengjiu_002.Prefab as GameObject);
                UIFX_CG002.AddComponent<UIParticlesEffectAutoSort>();
            });

            UIFX_chengjiu_003 = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI, "UIFX_chengjiu_003");
            UIFX_chengjiu_003.Load(() =>
            {
                UIFX_CG003 = NGUITools.AddChild(m_UIFX_CG003, UIFX_chengjiu_003.Prefab as GameObject);
                UIFX_CG003.AddComponent<UIParticlesEffectAutoSort>();
                Debug.Log(UIFX_CG003);
            });

            // Anchor offsets scale with the background texture size; for example, a width of 2564
            // gives x = -184 * (2564 / 1282) = -368, and a height of 722 leaves y at 414.
            m_UIFX_CG001.transform.localPosition = new Vector2(-184f* (bg.GetComponent<UITexture>().width / 1282f), 414f* (bg.GetComponent<UITexture>().height / 722f));
            m_UIFX_CG002.transform.localPosition = new Vector2(-643 * (bg.GetComponent<UITexture>().width / 1282f), -352 * (bg.GetComponent<UITexture>().height / 722f));
            m_UIFX_CG003.transform.localPosition = new Vector2(-171 * (bg.GetComponent<UITexture>().width / 1282f), -178* (bg.GetComponent<UITexture>().height / 722f));

            Debug.Log( bg.GetComponent<UITexture>().width + "  "+ bg.GetComponent<UITexture>().height);
        }

        #region GM 功能
        private float timer = 0;
        /// <summary>
        /// Re-evaluates the claim button about once per second, so it follows ClientHonor state
        /// changes even when no message arrives.
        /// </summary>
        void Update()
        {
            timer += Time.deltaTime;
            if (timer > 1)
            {
                timer = 0;
                CheckReceiveRewardBtnState();
            }
        }
        #endregion

        /// <summary>
        /// Puts the claim button into one of three looks: all achievements done, a reward
        /// claimable, or nothing to claim. The all-done check comes first, so it wins even if a
        /// reward is still flagged as claimable.
        /// </summary>
        void CheckReceiveRewardBtnState()
        {
            if ( CSingleton<ClientHonor>.Singleton.IsAllAchievemnetDone)
            {
                sprGetReward.spriteName = "btn_jump";
                sprGetReward.color = Color.black;
                (sprGetReward.transform.GetChild(0).GetComponent<UILabel>()).color = new Color(0.3215686f, 0.3215686f, 0.3215686f);
                // The label text is set only in the all-done case; in the other two cases the
                // label keeps whatever text it already had.
                sprGetReward.transform.GetChild(0).GetComponent<UILabel>().text = Localization.Get("已完成");
            }
            else
            {
                if ( CSingleton<ClientHonor>.Singleton.CanGetAchievementReward )
                {
                    sprGetReward.spriteName = "btn_receive";
                    sprGetReward.color = Color.white;
                    (sprGetReward.transform.GetChild(0).GetComponent<UILabel>()).color = new Color(0.7882353f, 0.4078431f, 0f);
                }
                else
                {
                    sprGetReward.spriteName = "btn_jump";
                    sprGetReward.color = Color.black;
                    (sprGetReward.transform.GetChild(0).GetComponent<UILabel>()).color = new Color(0.3215686f, 0.3215686f, 0.3215686f);
                }
            }
        }

        void OnClickChengZhang(GameObject go)
        {
            // Opens the achievement event window inside ui_honor, passing the first configured
            // achievement of type 0. The other icon handlers below do the same with types 4, 3, 2
            // and 1.
            Item_t_achievement info = Config_t_achievement.Singleton.GetAchievementListByType(0)[0];
            UIManager.ShowUISync(UIFlag.ui_honor, UIFlag.ui_achievement_event, UIFlag.none, false, info);
        }

        void OnClickChaoLiu(GameObject go)
        {
            Item_t_achievement info = Config_t_achievement.Singleton.GetAchievementListByType(4)[0];
            UIManager.ShowUISync(UIFlag.ui_honor, UIFlag.ui_achievement_event, UIFlag.none, false, info);

        }


        void OnClickSheJiao(GameObject go)
        {
            Item_t_achievement info = Config_t_achievement.Singleton.GetAchievementListByType(3)[0];
            UIManager.ShowUISync(UIFlag.ui_honor, UIFlag.ui_achievement_event, UIFlag.none, false, info);
        }

        void OnClickWuji(GameObject go)
        {
            Item_t_achievement info = Config_t_achievement.Singleton.GetAchievementListByType(2)[0];
            UIManager.ShowUISync(UIFlag.ui_honor, UIFlag.ui_achievement_event, UIFlag.none, false, info);
        }

        void OnClickCaiFu(GameObject go)
        {
            Item_t_achievement info = Config_t_achievement.Singleton.GetAchievementListByType(1)[0];
            UIManager.ShowUISync(UIFlag.ui_honor, UIFlag.ui_achievement_event, UIFlag.none, false, info);

        }

        void OnClickGetRewardBtn(GameObject go)
        {
            // Shows a tip instead of sending a request when ClientHonor reports nothing claimable.
            if (!CSingleton<ClientHonor>.Singleton.CanGetAchievementReward)
            {
                UIMessageMgr.ShowMessageTips( Localization.Get( "暂无可领取的成就奖励") );
                return;
            }

            // Requests the reward for the next threshold. The wait indicator stays up until
            // GetAchievementRewardRes hides it.
            CSingleton<ClientHonor>.Singleton.SendMsgGetAchievementReward(
                CSingleton<ClientHonor>.Singleton.NextGetAchievementRewardPoints());
            UIMessageMgr.ShowMsgWait(true);
        }

        void GetAchievementRewardRes(GameMsg_S2C_GetAchievementRewardRes msg)
        {
            // A message code of 0 takes the success path; any other code is shown as a tip looked
            // up by that code.
            if (msg.m_nMsgCode == 0)
            {
                List<RewardItemElem> eleList = new List<RewardItemElem>();
                // Each id in m_nLastScore is looked up as an achievement reward config. Ids
                // without a config are skipped, and items from all matched configs go into one
                // list.
                foreach(uint rewardId in msg.m_nLastScore)
                {
                    Item_t_achievement_reward achievementRewardCfg = Config_t_achievement_reward.Singleton.GetConfig(rewardId);
                    if (achievementRewardCfg != null)
                    {
                        string rewardStr = achievementRewardCfg.f_MaleReward;
                        // Female characters receive the female reward string; all other sexes
                        // receive the male one.
                        if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Girl)
                            rewardStr = achievementRewardCfg.f_FemaleReward;
                       eleList.AddRange(GameHelper.ParseRewardItems(rewardStr));
                    }
                }
                UIManager.ShowUISync(UIFlag.ui_item_reward, eleList);
                // Runs the full panel refresh again so the labels, the button and the reward
                // preview reflect the next threshold.
                UICoroutine.uiCoroutine.StartCoroutine(OnShowWndAsync());
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById( msg.m_nMsgCode.ToString() );
            }
            // Runs on both paths, which ends the wait shown by OnClickGetRewardBtn.
            UIMessageMgr.ShowMsgWait(false);
        }

        void OnClickReviewReward(GameObject go)
        {
            rewardCtrl.ShowUI();
        }

        void UpdateTotalScore()
        {
            currAchPointLbl.text = CSingleton<ClientHonor>.Singleton.newTotalScore.ToString();
        }

        void OnEnable()
        {
            // Listeners are added here and removed in OnDisable, so messages reach this panel only
            // while it is active.
            Messenger<GameMsg_S2C_GetAchievementRewardRes>.AddListener("GetAchievementRewardRes", GetAchievementRewardRes);
            Messenger.AddListener("UpdateAchievementTotalScore", UpdateTotalScore);

            UICoroutine.uiCoroutine.StartCoroutine(OnShowWndAsync());
        }

        /// <summary>
        /// Wrap-content callback: it fills the recycled row at wrapIndex with entries minIndex to
        /// maxIndex of the current tab's list.
        /// </summary>
        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            rowList[wrapIndex].InitData(minIndex, maxIndex, currAchievementList);
        }

        void OnDisable()
        {
            Messenger<GameMsg_S2C_GetAchievementRewardRes>.RemoveListener("GetAchievementRewardRes", GetAchievementRewardRes);
            Messenger.RemoveListener("UpdateAchievementTotalScore", UpdateTotalScore);

            achRuner.Stop();
            // Resetting the tab index makes the next OnEnable open the first tab again.
            currIndex = 0;
            for (int i = 0, length = rowList.Count; i < length; i++)
            {
                rowList[i].HideAllItem();
            }
            HideRewards();
        }

        /// <summary>
        /// Releases the row prefab asset and all three effect assets, nulling each so a repeated
        /// call does nothing.
        /// </summary>
        void OnDestroy()
        {
            if (m_asset != null)
            {
                m_asset.Destroy();
                m_asset = null;
            }
            if (UIFX_chengjiu_001 != null)
            {
                UIFX_chengjiu_001.Destroy();
                UIFX_chengjiu_001 = null;
            }
            if (UIFX_chengjiu_002 != null)
            {
                UIFX_chengjiu_002.Destroy();
                UIFX_chengjiu_002 = null;
            }
            if (UIFX_chengjiu_003 != null)
            {
                UIFX_chengjiu_003.Destroy();
                UIFX_chengjiu_003 = null;
            }
        }

        void HideRewards()
        {
            for (int i = 0, length = goodsList.Count; i < length; i++)
            {
                goodsList[i].Hide();
            }
        }

        /// <summary>
        /// Shows the wait indicator, loads the row prefab on first use and turns its prepared cells
        /// into rowList, then refreshes everything the panel displays.
        /// </summary>
        private IEnumerator OnShowWndAsync()
        {
            UIMessageMgr.ShowMsgWait(true);
            if (!wrapContentHelper.WasInitPrefab)
            {
                m_asset = new NGUIAssetItem(UIFlag.ui_honor, "ui_achievement_row");
                m_asset.Load(() =>
                {
                    GameObject go = m_asset.Prefab as GameObject;
                    if (null != go)
                    {
                        List<GameObject> list = wrapContentHelper.PrepareCell(go);
                        for (int i = 0, length = list.Count; i < length; i++)
                        {
                            UI_AchievementRowCtrl _UI_AchievementRowCtrl = list[i].GetComponent<UI_AchievementRowCtrl>();
                            if (null != _UI_AchievementRowCtrl)
                            {
                                rowList.Add(_UI_AchievementRowCtrl);
                            }
                        }
                    }
                });
                // Waits one frame before the refresh continues; the rows are added to rowList
                // inside the load callback.
                yield return null;
            }
            UIMessageMgr.ShowMsgWait(false);
            CheckReceiveRewardBtnState();
            currAchPointLbl.text = CSingleton<ClientHonor>.Singleton.newTotalScore.ToString();
            rewardAchpPointLbl.text = string.Format(Localization.Get("{0}点奖励"), CSingleton<ClientHonor>.Singleton.NextGetAchievementRewardPoints().ToString());

            // Reloads the selected tab's data, which resets the list's scroll position, and then
            // re-selects that tab in the tag bar.
            OnChooseHandle(currIndex);
            achRuner.Run();
            ShowCurrRewards();
            tagManager.SetSelectedIndex(currIndex);
        }

        int currIndex = 0;
        void OnChooseHandle(int index)
        {
            currAchievementList.Clear();
            currIndex = index;
            // Tab indexes are passed directly to ClientHonor as achievement type values.
            currAchievementList = CSingleton<ClientHonor>.Singleton.GetAchievementItemInfoListByType((uint)currIndex);
            RefreshCurrType(true);
        }

        void GetRewardRes()
        {
            RefreshCurrType(false);
        }
        /// <summary>
        /// Sets the wrap-content callback once, then sizes the list to the current achievement
        /// count. Passing true scrolls back to the start, and false redraws the rows in place.
        /// </summary>
        void RefreshCurrType(bool isResetPanel = false)
        {
            if (wrapContentHelper.onInitItem == null)
            {
                wrapContentHelper.onInitItem = OnInitializeItem;
            }
            wrapContentHelper.SetItemRange(currAchievementList.Count);
            if (isResetPanel)
            {
                wrapContentHelper.ResetPanelAndClildPos();
            }
            else
            {
                wrapContentHelper.UpdateAllItem();
            }
            achRuner.Run();
        }

        GoodsItemCtrl goodItemCtrl;
        /// <summary>
        /// Previews the item rewards of the next point threshold, using pooled cells from
        /// goodsList.
        /// </summary>
        void ShowCurrRewards()
        {
            List<ClientItemData> rewards = CSingleton<ClientHonor>.Singleton.GetRewardDatasByPoint(
                CSingleton<ClientHonor>.Singleton.NextGetAchievementRewardPoints() );
            // Hides all pooled cells first, so if the reward count drops from 4 to 2, cells 3 and
            // 4 stay hidden.
            HideRewards();
            PrepareGoodsByCount(rewards.Count);
            for (int i = 0, length = rewards.Count; i < length; i++)
            {
                goodsList[i].Show(rewards[i]);
            }
            rewardGrid.Reposition();
        }

        /// <summary>
        /// Creates only the missing cells: with 2 pooled and 5 needed it makes 3 more, and with
        /// enough cells it makes none.
        /// </summary>
        private void PrepareGoodsByCount(int count)
        {
            if (goodsList.Count < count)
            {
                for (int i = 0, length = count - goodsList.Count; i < length; i++)
                {
                    goodItemCtrl = GoodsItemCtrl.Create(rewardGrid.gameObject);
                    goodItemCtrl.SetScale(GoodsItemCtrl.minScale);
                    goodsList.Add(goodItemCtrl);
                }
            }
        }

        /// <summary>
        /// Yields one marker per category icon, each with its own offset and a predicate that asks
        /// ClientHonor about that icon's achievement type.
        /// </summary>
        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            yield return new LittleRedPoint(eFuncOpenKey.Honor, icon_ChengZhang.gameObject.transform, 100,
                           new Vector3(-111f,95f,0),
                           () => { return CSingleton<ClientHonor>.Singleton.RedPointStateCheck_AchievementType(eAhievementType.CZZL); });

            yield return new LittleRedPoint(eFuncOpenKey.Honor, icon_CaiFu.gameObject.transform, 100,
                            new Vector3(-72f, 103f, 0),
                            () => { return CSingleton<ClientHonor>.Singleton.RedPointStateCheck_AchievementType(eAhievementType.CFRS); });

            yield return new LittleRedPoint(eFuncOpenKey.Honor, icon_Wuji.gameObject.transform, 100,
                            new Vector3(-120f, 111f, 0),
                            () => { return CSingleton<ClientHonor>.Singleton.RedPointStateCheck_AchievementType(eAhievementType.WJCQ); });

            yield return new LittleRedPoint(eFuncOpenKey.Honor, icon_SheJiao.gameObject.transform, 100,
                            new Vector3(-131f, 127f, 0),
                            () => { return CSingleton<ClientHonor>.Singleton.RedPointStateCheck_AchievementType(eAhievementType.SJDR); });


            yield return new LittleRedPoint(eFuncOpenKey.Honor, icon_ChaoLiu.gameObject.transform, 100,
                            new Vector3(-110f, 105f, 0),
                            () => { return CSingleton<ClientHonor>.Singleton.RedPointStateCheck_AchievementType(eAhievementType.CLZX); });
        }
    }
}
