/*
 * Drives the star-light road panel inside UI_StarLightWnd: a wrapped scroll list of per-level
 * rewards, an experience bar, two preview cells, a showcase model and a one-click claim button.
 * Show reads level, experience and claim records from ClientActivity, fills the bar, positions the
 * list and previews, then calls RefreshPanel and ShowModel. GetShowData picks which configured
 * showcase to display and caches its equipment, which ShowModel then puts on either the player
 * character or a baby model. The claim button sends every unclaimed level to the server, and the
 * reply is merged into one reward popup before the list is refreshed. Hide destroys the models and
 * resets the showcase state.
 */
using ClientData;
using Common;
using Modules.UI;
using NewPlayer;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_StarLightRoadCtrl : MonoBehaviour
    {
        //滚动条Item
        [SerializeField] private List<UI_CellAwardItem> m_ListCommItem = new List<UI_CellAwardItem>();

        /// <summary>
        /// Pooled list whose index range is set in Awake; it calls OnInitializeCommItem whenever a
        /// cell is bound to a data row.
        /// </summary>
        [SerializeField] private UIWrapContent m_WrapContentComm;

        //父窗口
        [SerializeField] private UI_StarLightWnd m_wnd;

        [SerializeField] private UILabel m_LabelLevel;

        [SerializeField] private UISlider m_SliderLevel;

        [SerializeField] private UILabel m_LabelExp;

        [SerializeField] private UI_CellCommAwardItem m_PreviewCommAwardItem;

        [SerializeField] private UI_CellVipAwardItem m_PreviewVipAwardItem;

        [SerializeField] private UICharacterTextureCtrl m_CharacterCtr;

        [SerializeField] private UIScrollView m_CommScrollView;

        [SerializeField] private UI_BabyTexture m_textureBaby;

        [SerializeField] private UISprite m_SpriteChangeSex;

        [SerializeField] private UISprite m_oneKeyGetAward;

        /// <summary>
        /// Levels whose normal reward is already claimed; a level missing from here counts as
        /// claimable. Replaced in Show by the list held in ClientActivity.
        /// </summary>
        private List<byte> m_NormalRecord = new List<byte>();

        /// <summary>
        /// Same as m_NormalRecord for the luxury track, which is only considered while
        /// ClientActivity.Light is non-zero.
        /// </summary>
        private List<byte> m_RedRecord = new List<byte>();

        /// <summary>
        /// Baby models created by LoadBabyModel, keyed by baby id, kept so the next load or Hide
        /// can take off their costumes and destroy them.
        /// </summary>
        private Dictionary<uint, global::Baby.Baby> m_tempBabyModels = new Dictionary<uint, global::Baby.Baby>();

        /// <summary>
        /// Sex passed to Show, used for the reward cells and previews; the equipment helpers read
        /// the role sex from ClientPlayer instead.
        /// </summary>
        ClientData.Sex_Type selfSex;

        /// <summary>
        /// Showcase player model, created by LoadPlayerModel and reused until Hide destroys it.
        /// </summary>
        private UIPlayer mSelfCharacter;

        // 获取的合适展示的类型
        private ShowType m_CurrShowType = ShowType.None;

        //当前识别出来的应该预览的风格
        private Item_t_activity_starlight_level m_CurrShowConfig;

        /// <summary>
        /// Set by GetShowData when the chosen showcase level changes; ShowModel rebuilds the player
        /// only while it is true and then clears it.
        /// </summary>
        private bool isNeedRefreshModel = false;

        //预览的宝宝的性别
        private ClientData.Sex_Type m_CurrBabySex = ClientData.Sex_Type.Girl;

        //展示的数据
        private List<ClientData.ClientItemData> m_ShowPlayerEquip = new List<ClientData.ClientItemData>();

        /// <summary>
        /// Baby equipment ids cached by GetShowData for the current showcase; LoadBabyModel hands
        /// the list for the chosen sex to the renderer.
        /// </summary>
        private List<uint> m_BoyBabyEquip = new List<uint>();

        private List<uint> m_GirlBabyEquip = new List<uint>();

        public void Awake()
        {
            m_WrapContentComm.minIndex = 0;
            // The range 0..Count-1 needs m_wnd.ListCurGoods filled before this component wakes; an
            // empty list gives a max index of -1.
            m_WrapContentComm.maxIndex = m_wnd.ListCurGoods.Count - 1;
            m_WrapContentComm.onInitializeItem = OnInitializeCommItem;
            m_CommScrollView.onStoppedMoving = ScrollViewDragStop;
            UIEventListener.Get(m_SpriteChangeSex.cachedGameObject).onClick = OnClickChangeSex;
            UIEventListener.Get(m_oneKeyGetAward.gameObject).onClick = OnCliekOneKeyGetAward;
        }

        /// <summary>
        /// wrapIndex picks the pooled cell from m_ListCommItem, so that list must follow the wrap
        /// content's child order; realIndex picks the level row. The cell object is renamed to the
        /// row's level.
        /// </summary>
        private void OnInitializeCommItem(GameObject go, int wrapIndex, int realIndex)
        {
            go.name = m_wnd.ListCurGoods[realIndex].f_Level.ToString();
            m_ListCommItem[wrapIndex].InitData(m_wnd.ListCurGoods[realIndex], selfSex, m_NormalRecord, m_RedRecord);
        }

        public void Show(ClientData.Sex_Type m_SelfSex)
        {
            selfSex = m_SelfSex;
            m_NormalRecord = CSingleton<ClientActivity>.Singleton.NormalRecord;
            m_RedRecord = CSingleton<ClientActivity>.Singleton.RedRecord;

            // Level counts from 1, so index Level-1 holds the threshold already reached and index
            // Level the next one; at or beyond the last row both indices clamp to Count-1. Example
            // with thresholds 100, 250, 450, Level 1 and Exp 180: start 100, span 250-100 = 150,
            // current 80, shown as 80/150 with a slider of 0.53.
            int maxLevelExpIndex = CSingleton<ClientActivity>.Singleton.Level >= m_wnd.ListCurGoods.Count ? m_wnd.ListCurGoods.Count - 1 : (int)CSingleton<ClientActivity>.Singleton.Level - 1;
            uint startLevelExp = m_wnd.ListCurGoods[maxLevelExpIndex].f_StarlightExp;
            int curLevelIndex = (int)(CSingleton<ClientActivity>.Singleton.Level) >= m_wnd.ListCurGoods.Count ? m_wnd.ListCurGoods.Count - 1 :(int)CSingleton<ClientActivity>.Singleton.Level;
            uint endLevelExp = m_wnd.ListCurGoods[curLevelIndex].f_StarlightExp - startLevelExp;
            uint curExp = CSingleton<ClientActivity>.Singleton.Exp - startLevelExp;
            // Past the last configured level both indices point at the same row, so the span comes
            // from the buy-level table and experience wraps per extra level: with OneLevelExp 100
            // and 230 past the last threshold, the bar reads 30/100.
            if(CSingleton<ClientActivity>.Singleton.Level >= m_wnd.ListCurGoods.Count)
            {
                endLevelExp = Config_t_activity_starlight_buylevel.Singleton.Array[0].f_OneLevelExp;
                curExp %= endLevelExp;
            }
            else
            {
                // Experience beyond the next threshold is clamped so the bar never shows more than
                // full.
                if(endLevelExp != 0 && curExp > endLevelExp)
                    curExp = endLevelExp;
                if (endLevelExp == 0)
                {
                    endLevelExp = m_wnd.ListCurGoods[curLevelIndex].f_StarlightExp - m_wnd.ListCurGoods[curLevelIndex - 1].f_StarlightExp;
                }
            }

            m_LabelExp.text = string.Format(Localization.Get("经验值:{0}/{1}"), curExp, endLevelExp);
            m_SliderLevel.value = curExp / (float)endLevelExp;
            // The slider thumb is hidden while the bar is empty.
            m_SliderLevel.thumb.gameObject.SetActive(m_SliderLevel.value != 0);
            m_LabelLevel.text = string.Format(Localization.Get("星光等级.{0}"), CSingleton<ClientActivity>.Singleton.Level.ToString());

            //预览物品更新
            float scrollViewBeganIndex = CSingleton<ClientActivity>.Singleton.GetCommUnreceived;
            if (CSingleton<ClientActivity>.Singleton.Light > 0)
            {
                float tempIndex = CSingleton<ClientActivity>.Singleton.GetVipUnreceived;
                scrollViewBeganIndex = Math.Min(scrollViewBeganIndex, tempIndex);
            }
            float tempMax = m_wnd.ListCurGoods.Count;
            // Near the end of the list the start is pulled back to Count-4: with 30 rows and 27 as
            // the first unclaimed normal level, x becomes 26. Here the test uses the normal index
            // alone, while RefreshPanel tests the combined start.
            float x = (CSingleton<ClientActivity>.Singleton.GetCommUnreceived + 4) >= tempMax ? tempMax - 4 : scrollViewBeganIndex;
            m_PreviewCommAwardItem.ShowPreview(m_SelfSex, m_wnd, (uint)x);
            m_PreviewVipAwardItem.ShowPreview(m_SelfSex, m_wnd, (uint)x);

            RefreshPanel();
            // Resetting to Girl with a Boy icon before ShowModel means the first baby shown is a
            // girl and the icon names the sex the next click loads, since LoadBabyModel flips
            // m_CurrBabySex after each load.
            m_CurrBabySex = Sex_Type.Girl;
            m_SpriteChangeSex.spriteName = "babySex_Boy";
            ShowModel();
        }

        /// <summary>
        /// 一键领取按钮状态\文字染色
        /// </summary>
        private void RefreshOneKeyBtnStatus()
        {
            // These lists are throwaway; only the returned total is used, tinting the button white
            // when anything is claimable and black otherwise.
            List<byte> m_setNormalLevel = new List<byte>();
            List<byte> m_setLuxuryLevel = new List<byte>();
            if(GetOneKeyGetAwardIdList(ref m_setNormalLevel, ref m_setLuxuryLevel) > 0)
            {
                m_oneKeyGetAward.color = GameHelper.HexToColor("#FFFFFF");
                return;
            }
            m_oneKeyGetAward.color = GameHelper.HexToColor("#000000");
        }

        /// <summary>
        /// 展示模型
        /// </summary>
        private void ShowModel()
        {
            // m_CurrShowType is set by GetShowData; while it is still None both model views stay
            // hidden.
            bool isPlayer = m_CurrShowType == ShowType.CommPlayer || m_CurrShowType == ShowType.VipPlayer;
            if (isPlayer)
            {
                //玩家
                m_textureBaby.gameObject.SetActive(false);
                m_CharacterCtr.gameObject.SetActive(true);
                // A new player model is loaded only when GetShowData changed the showcase;
                // otherwise the cached character is rebound, and if none exists yet the view stays
                // empty.
                if (isNeedRefreshModel)
                {
                    // Runs on the shared UICoroutine runner rather than on this component.
                    UICoroutine.uiCoroutine.StartCoroutine(LoadPlayerModel());
                }
                else if(mSelfCharacter != null && !isNeedRefreshModel)
                {
                    m_CharacterCtr.TargetPlayer = mSelfCharacter;
                }
            }
            else if (!isPlayer && m_CurrShowType != ShowType.None)
            {
                //宝宝
                m_textureBaby.gameObject.SetActive(true);
                m_CharacterCtr.gameObject.SetActive(false);
                LoadBabyModel();
            }
            else
            {
                m_textureBaby.gameObject.SetActive(false);
                m_CharacterCtr.gameObject.SetActive(false);
            }
            // Cleared on every path so a later ShowModel reuses the loaded model until GetShowData
            // flags a change.
            isNeedRefreshModel = false;
        }

        /// <summary>
        /// 配置展示的玩家
        /// </summary>
        /// <returns></returns>
        private IEnumerator LoadPlayerModel()
        {
            // Flag flipped by the load callback; the loop below yields one frame at a time until
            // it is set.
            bool isLoad = false;
            List<ClientItemData> tempEquipedCloths = CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth();
            AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, tempEquipedCloths, (UIPlayer result) =>
            {
                isLoad = true;
                this.mSelfCharacter = result;
                // The role's currently equipped clothes go to the loader, and the cached showcase
                // equipment from GetShowData is put on afterwards before the view is bound.
                mSelfCharacter.CreateRoleCamera();
                mSelfCharacter.PutOnAllCostumes(m_ShowPlayerEquip);

                this.m_CharacterCtr.TargetPlayer = this.mSelfCharacter;
            }, null, false, true, true);
            while(!isLoad)
            {
                yield return null;
            }
        }

        /// <summary>
        /// 配置宝宝
        /// </summary>
        public void LoadBabyModel()
        {
            // Every earlier baby is stripped and destroyed first, so after this call the
            // dictionary holds only the model created here.
            foreach(var item in m_tempBabyModels)
            {
                item.Value.PutOffAllCostumes();
                item.Value.Destroy();
            }
            m_tempBabyModels.Clear();
            uint babyId = 0;
            List<uint> equips = new List<uint>();
            // Boy uses id 3 with m_BoyBabyEquip and Girl id 4 with m_GirlBabyEquip; any other sex
            // leaves id 0 and an empty list.
            if (m_CurrBabySex == Sex_Type.Boy)
            {
                babyId = 3;
                equips = m_BoyBabyEquip;
            }
            else if(m_CurrBabySex == Sex_Type.Girl)
            {
                babyId = 4;
                equips = m_GirlBabyEquip;
            }
            global::Baby.Baby pBaby = m_textureBaby.BabyRenderer.CreateModel(babyId, equips);
            m_textureBaby.BabyRenderer.ShowBaby(pBaby);
            m_tempBabyModels.Add(babyId, pBaby);

            // Flipped after loading, so m_CurrBabySex names the sex the next call will load.
            // Trace: Show sets Girl, the girl loads and the field becomes Boy; a click then loads
            // the boy and the field returns to Girl.
            m_CurrBabySex = m_CurrBabySex == Sex_Type.Boy ? Sex_Type.Girl : Sex_Type.Boy;
        }

        /// <summary>
        /// 宝宝性别切换
        /// </summary>
        /// <param name="go"></param>
        public void OnClickChangeSex(GameObject go)
        {
            // changeType is the opposite of the sex about to be loaded, so the icon shows what the
            // following click brings: when the boy loads, the icon reads Girl.
            ClientData.Sex_Type changeType = m_CurrBabySex == Sex_Type.Boy ? Sex_Type.Girl : Sex_Type.Boy;
            m_SpriteChangeSex.spriteName = string.Format("{0}{1}", "babySex_", changeType.ToString());
            LoadBabyModel();
        }

        public void RefreshPanel()
        {
            // Asks the wrap content to update all its cells, then re-tints the claim button from
            // the current records.
            m_WrapContentComm.UpdateAllItem(false);
            RefreshOneKeyBtnStatus();
            float scrollViewBeganIndex = CSingleton<ClientActivity>.Singleton.GetCommUnreceived;
            if (CSingleton<ClientActivity>.Singleton.Light > 0)
            {
                float tempIndex = CSingleton<ClientActivity>.Singleton.GetVipUnreceived;
                scrollViewBeganIndex = Math.Min(scrollViewBeganIndex, tempIndex);
            }
            float tempMax = m_wnd.ListCurGoods.Count;
            // Same start rule as in Show but tested on the combined start. Rows are treated as 140
            // units apart (ScrollViewDragStop divides by the same figure), so shifting the clip
            // offset right and the panel left by x*140 puts row x at the left edge; x 26 gives
            // 3640.
            float x = (scrollViewBeganIndex + 4) >= tempMax ? tempMax - 4 : scrollViewBeganIndex;
            m_CommScrollView.restrictWithinPanel = true;
            m_CommScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(x * 140, 0);
            m_CommScrollView.GetComponent<Transform>().localPosition = new Vector3(-x * 140, 0, 0);
        }

        public void Hide()
        {
            // The view's target is cleared before the character is destroyed, then its camera is
            // removed and the player manager releases it by number.
            m_CharacterCtr.TargetPlayer = null;
            if (mSelfCharacter != null)
            {
                mSelfCharacter.Destroy();
                mSelfCharacter.DestroyRoleCamera();
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(mSelfCharacter.number);
                mSelfCharacter = null;
            }
            for (int i = 0, imax = m_ListCommItem.Count; i < imax; i++)
            {
                m_ListCommItem[i].HideUI();
            }
            foreach(var item in m_tempBabyModels)
            {
                item.Value.PutOffAllCostumes();
                item.Value.Destroy();
            }
            m_tempBabyModels.Clear();
            // After this the dictionary is null; clearing type and config makes the next
            // GetShowData start from level 0 and rebuild its equipment.
            m_tempBabyModels = null;
            m_textureBaby.Clean();
            m_CurrShowType = ShowType.None;
            m_CurrShowConfig = null;
        }

        /// <summary>
        /// 获取玩家展示装备列表
        /// </summary>
        /// <returns></returns>
        public List<ClientData.ClientItemData> GetPlayerShowEquip()
        {
            List<ClientData.ClientItemData> tempItemList = new List<ClientData.ClientItemData>();
            // This local hides the selfSex field, so the reward column follows the role sex from
            // ClientPlayer. Only rewards that resolve to equipment are kept, and for baby showcase
            // types the list stays empty.
            Sex_Type selfSex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
            List<GameHelper.RewardItem> tempItems = new List<GameHelper.RewardItem>();
            if(m_CurrShowType == ShowType.CommPlayer)
            {
                tempItems = selfSex == Sex_Type.Boy ? GameHelper.ParseRewards(m_CurrShowConfig.f_OrdinaryRewardM) : GameHelper.ParseRewards(m_CurrShowConfig.f_OrdinaryRewardF);
            }
            else if(m_CurrShowType == ShowType.VipPlayer)
            {
                tempItems = selfSex == Sex_Type.Boy ? GameHelper.ParseRewards(m_CurrShowConfig.f_StarlightRewardM) : GameHelper.ParseRewards(m_CurrShowConfig.f_StarlightRewardF);
            }
            for (int i = 0, imax = tempItems.Count; i < imax; i++)
            {
                var item = ClientData.ClientItemData.CreateItem(tempItems[i].ItemID);
                if (item != null && item.IsEquip())
                {
                    tempItemList.Add(item);
                }
            }
            return tempItemList;
        }

        /// <summary>
        /// 获取男宝宝展示装备
        /// </summary>
        /// <returns></returns>
        public List<uint> GetBoyBabyShowEquip()
        {
            // Reads the M reward columns of the current config, and only for baby showcase types;
            // otherwise the list is empty.
            List<uint> tempItemList = new List<uint>();
            List<GameHelper.RewardItem> tempItems = new List<GameHelper.RewardItem>();
            if (m_CurrShowType == ShowType.CommBaby)
            {
                tempItems = GameHelper.ParseRewards(m_CurrShowConfig.f_OrdinaryRewardM);
            }
            else if (m_CurrShowType == ShowType.VipBaby)
            {
                tempItems = GameHelper.ParseRewards(m_CurrShowConfig.f_StarlightRewardM);
            }
            for (int i = 0, imax = tempItems.Count; i < imax; i++)
            {
                var item = ClientData.ClientItemData.CreateItem(tempItems[i].ItemID);
                if (item != null && item.IsEquip())
                {
                    tempItemList.Add(item.ItemID);
                }
            }
            return tempItemList;
        }

        /// <summary>
        /// 获取女宝宝装备
        /// </summary>
        /// <returns></returns>
        public List<uint> GetGirlBabyShowEquip()
        {
            // Mirror of GetBoyBabyShowEquip that reads the F columns.
            List<uint> tempItemList = new List<uint>();
            List<GameHelper.RewardItem> tempItems = new List<GameHelper.RewardItem>();
            if (m_CurrShowType == ShowType.CommBaby)
            {
                tempItems = GameHelper.ParseRewards(m_CurrShowConfig.f_OrdinaryRewardF);
            }
            else if (m_CurrShowType == ShowType.VipBaby)
            {
                tempItems = GameHelper.ParseRewards(m_CurrShowConfig.f_StarlightRewardF);
            }
            for (int i = 0, imax = tempItems.Count; i < imax; i++)
            {
                var item = ClientData.ClientItemData.CreateItem(tempItems[i].ItemID);
                if (item != null && item.IsEquip())
                {
                    tempItemList.Add(item.ItemID);
                }
            }
            return tempItemList;
        }

        public void GetShowData(uint currLevel)
        {
            // m_CurrShowType and m_CurrShowConfig are not reset here, so they keep the earlier
            // pick when the scan finds nothing new.
            isNeedRefreshModel = false;
            uint beforeLevel = 0;
            if(m_CurrShowConfig != null)
            {
                beforeLevel = m_CurrShowConfig.f_Level;
            }

            List<Item_t_activity_starlight_level> newList = new List<Item_t_activity_starlight_level>();
            newList.Clear();
            // Rows are scanned in table order: every row with a non-zero f_AloneDisplay is
            // collected, and the first whose level is above currLevel becomes the showcase.
            // Example: display rows at levels 10 and 20 with currLevel 12 choose level 20.
            foreach(var item in Config_t_activity_starlight_level.Singleton.Array)
            {
                if(item.f_AloneDisplay != 0)
                {
                    newList.Add(item);
                }
                if (item.f_AloneDisplay != 0 && currLevel < item.f_Level)
                {
                    m_CurrShowType = (ShowType)item.f_AloneDisplay;
                    m_CurrShowConfig = item;
                    break;
                }
            }
            // The fallback runs only when nothing was picked yet, for example after Hide; with the
            // same rows and currLevel 25 it sorts by level descending and takes level 20. An
            // existing pick is kept instead.
            if(m_CurrShowType == ShowType.None && m_CurrShowConfig == null)
            {
                //没有找到更高等级的展示配置，取所有展示配置里等级最高的
                newList.Sort((Item_t_activity_starlight_level x, Item_t_activity_starlight_level y) =>
                {
                    return y.f_Level.CompareTo(x.f_Level);
                });
                if (newList.Count > 0)
                {
                    m_CurrShowType = (ShowType)newList[0].f_AloneDisplay;
                    m_CurrShowConfig = newList[0];
                }
            }

            //当前等级看到的和表里的设置的等级不吻合的话，重新加载展示模型
            if(beforeLevel != m_CurrShowConfig.f_Level)
            {
                isNeedRefreshModel = true;
                m_ShowPlayerEquip = GetPlayerShowEquip();
                m_BoyBabyEquip = GetBoyBabyShowEquip();
                m_GirlBabyEquip = GetGirlBabyShowEquip();
                //处理性别按钮
                bool isShow = m_CurrShowType == ShowType.CommBaby || m_CurrShowType == ShowType.VipBaby;
                m_SpriteChangeSex.cachedGameObject.SetActive(isShow);
            }

        }

        /// <summary>
        /// 获取一键领取奖励的等级列表
        /// </summary>
        /// <param name="m_setNormalLevel"></param>
        /// <param name="m_setLuxuryLevel"></param>
        /// <returns></returns>
        private int GetOneKeyGetAwardIdList(ref List<byte> m_setNormalLevel, ref List<byte> m_setLuxuryLevel)
        {
            // Walks table rows in order and stops at the first above the player's level, so rows
            // must be in rising level order. A level goes to the normal list if absent from
            // m_NormalRecord, and to the luxury list if Light is non-zero and it is absent from
            // m_RedRecord.
            uint playerCurrLevel = CSingleton<ClientActivity>.Singleton.Level;
            byte currLevel = 0;
            foreach (var levelrow in Config_t_activity_starlight_level.Singleton.Array)
            {
                currLevel = (byte)levelrow.f_Level;
                if (currLevel > playerCurrLevel)
                    break;
                if (!m_NormalRecord.Contains(currLevel))
                    m_setNormalLevel.Add(currLevel);
                if (CSingleton<ClientActivity>.Singleton.Light != 0 && !m_RedRecord.Contains(currLevel))
                    m_setLuxuryLevel.Add(currLevel);
            }
            int playerMaxLevel = (int)playerCurrLevel;
            // Levels past the table, from its length+1 up to the player's level, are checked the
            // same way. Example: 50 rows, level 53, Light 0 and levels 1..50 all claimed yields
            // 51, 52 and 53 and returns 3.
            for (int level = Config_t_activity_starlight_level.Singleton.Array.Length + 1; level <= playerMaxLevel; level++)
            {
                currLevel = (byte)level;
                if (!m_NormalRecord.Contains(currLevel))
                    m_setNormalLevel.Add(currLevel);
                if (CSingleton<ClientActivity>.Singleton.Light != 0 && !m_RedRecord.Contains(currLevel))
                    m_setLuxuryLevel.Add(currLevel);
            }
            // The lists passed in are appended to, not replaced, so callers hand in empty lists.
            return m_setLuxuryLevel.Count + m_setNormalLevel.Count;
        }

        /// <summary>
        /// 请求一键领取奖励
        /// </summary>
        /// <param name="go"></param>
        private void OnCliekOneKeyGetAward(GameObject go)
        {
            GameMsg_C2S_Activity_StarAvenueBatchReward msg = new GameMsg_C2S_Activity_StarAvenueBatchReward();
            msg.m_setNormalLevel = new List<byte>();
            msg.m_setLuxuryLevel = new List<byte>();
            // The message's own lists are filled in place; if nothing is claimable a tip is shown
            // and no request goes out. The reply is handled by ActivityStarAvenueBatchRewardRes.
            if (GetOneKeyGetAwardIdList(ref msg.m_setNormalLevel, ref msg.m_setLuxuryLevel) <= 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您的奖励已全部领取！"));
                return;
            }
            CSingleton<ClientActivity>.Singleton.SendMsgActivityStarAvenueBatchReward(msg, ActivityStarAvenueBatchRewardRes);
        }

        /// <summary>
        /// 接收一键领取奖励接口
        /// </summary>
        /// <param name="res"></param>
        private void ActivityStarAvenueBatchRewardRes(GameMsg_S2C_Activity_StarAvenueBatchRewardRes res)
        {
            Sex_Type selfSex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
            // Levels up to the table length read ListCurGoods at level-1, so that list is expected
            // to line up with the table; higher levels use the first buy-level row, f_Reward for
            // normal and f_StarReward for luxury.
            int maxconfigLeveLindex = Config_t_activity_starlight_level.Singleton.Array.Length;
            Item_t_activity_starlight_buylevel buylevelrow = Config_t_activity_starlight_buylevel.Singleton.Array[0];
            string overflowCommAward = buylevelrow.f_Reward;
            string overflowLuxuryAward = buylevelrow.f_StarReward;
            string currLevelAward = "";
            Dictionary<uint, GameHelper.RewardItem> awardDic = new Dictionary<uint, GameHelper.RewardItem>();
            // Both tracks feed one dictionary, so the same item granted by several levels becomes
            // one entry with a summed count.
            foreach (byte level in res.m_setNormalLevel)
            {
                int reallyLevel = level - 1;
                if (level <= maxconfigLeveLindex)
                {
                    currLevelAward = selfSex == Sex_Type.Boy ? m_wnd.ListCurGoods[reallyLevel].f_OrdinaryRewardM : m_wnd.ListCurGoods[reallyLevel].f_OrdinaryRewardF;
                }
                else
                {
                    currLevelAward = overflowCommAward;
                }
                ParseRewards(currLevelAward, awardDic);
            }
            foreach (byte level in res.m_setLuxuryLevel)
            {
                int reallyLevel = level - 1;
                if (level <= maxconfigLeveLindex)
                {
                    currLevelAward = selfSex == Sex_Type.Boy ? m_wnd.ListCurGoods[reallyLevel].f_StarlightRewardM : m_wnd.ListCurGoods[reallyLevel].f_StarlightRewardF;
                }
                else
                {
                    currLevelAward = overflowLuxuryAward;
                }
                ParseRewards(currLevelAward, awardDic);
            }
            List<RewardItemElem> tempList = new List<RewardItemElem>();
            foreach(var ite in awardDic)
            {
                GameHelper.RewardItem item = ite.Value;
                RewardItemElem info = new RewardItemElem();
                info.m_nCount = (uint)item.ItemCount;
                info.m_nItemID = item.ItemID;
                info.m_nMatune = 0;
                tempList.Add(info);
            }
            // The popup opens only when something was granted; the panel refreshes either way.
            if (tempList.Count > 0)
            {
                UIManager.ShowUISync(UIFlag.ui_item_reward, tempList);
            }
            RefreshPanel();
        }

        /// <summary>
        /// If an item id is already present, its count is increased and the entry stored back,
        /// which keeps the change even if RewardItem is a value type. Example: two levels each
        /// giving item 1001 ×2 end as one entry with count 4.
        /// </summary>
        private void ParseRewards(string awardStr, Dictionary<uint, GameHelper.RewardItem> awardDic)
        {
            List<GameHelper.RewardItem> rewardList = GameHelper.ParseRewards(awardStr);
            for (int i = 0; i < rewardList.Count; i++)
            {
                uint itemId = rewardList[i].ItemID;
                if (awardDic.ContainsKey(itemId))
                {
                    GameHelper.RewardItem info = awardDic[itemId];
                    info.ItemCount += rewardList[i].ItemCount;
                    awardDic[itemId] = info;
                }
                else
                {
                    awardDic.Add(itemId, rewardList[i]);
                }
            }
        }

        /// <summary>
        /// 刷新预览面板
        /// </summary>
        private void ScrollViewDragStop()
        {
            // Converts the scroll position back to a row index by dividing by 140 and rounding up,
            // so a partly scrolled row counts as passed: -3640 gives 26, -3650 gives 27. The index
            // is then capped at the row count.
            int curBeginIndex = (int)Math.Ceiling((double)(Math.Abs(m_CommScrollView.GetComponent<Transform>().localPosition.x) / 140));
            curBeginIndex = m_wnd.ListCurGoods.Count < curBeginIndex ? m_wnd.ListCurGoods.Count : curBeginIndex;
            m_PreviewCommAwardItem.ShowPreview(selfSex, m_wnd, (uint)curBeginIndex);
            m_PreviewVipAwardItem.ShowPreview(selfSex, m_wnd, (uint)curBeginIndex);
        }



    }
}
