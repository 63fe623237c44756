/*
 * A clickable reward cell bound to one Item_t_gain_quest_obtain_suit config. InitUI stores the
 * handler and config, picks the male or female reward by the player's sex, sets the corner type
 * sprite and item icon, and sets the red point. Update then re-checks the red point every 0.4
 * seconds; it is shown only when every quest in the config's quest group is completed. A
 * "GetAllHasRewardQuestId" message toggles the received mark, and clicks pass the cell and config
 * to the handler. Reset swaps the background sprite to show selection.
 */
using UnityEngine;
using System;
using ClientData;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_SmallCell_Reward : UI_BaseWidget
    {
        [SerializeField] private GameObject m_Sprite_RedPoint;
        [SerializeField] private UISprite m_ButtonBg;
        [SerializeField] private UISprite m_ItemTypeBg;
        [SerializeField] private UITextureEx m_ItemTx;
        [SerializeField] private GameObject m_Received;
            
        /// <summary>
        /// Implemented by the owner of the cells to receive their clicks together with the bound
        /// config.
        /// </summary>
        public interface IHandler
        {
            void OnClickSmallButton(UI_SmallCell_Reward w, Item_t_gain_quest_obtain_suit c);
        }

        private UI_SmallCell_Reward.IHandler m_handler = null;
        private Item_t_gain_quest_obtain_suit _config;

        private uint rewardId;

        private void Awake()
        {
            // Registered here and removed in OnDestroy with the same key and method, so a
            // destroyed cell no longer receives the message.
            Messenger<GameMsg_S2C_GetQuestSuitInfoRes>.AddListener("GetAllHasRewardQuestId", ReSetButtonState);
            UIEventListener.Get(this.m_ButtonBg.cachedGameObject).onClick = this.OnClickSmallButton;
        }

        private void OnDestroy()
        {
            Messenger<GameMsg_S2C_GetQuestSuitInfoRes>.RemoveListener("GetAllHasRewardQuestId", ReSetButtonState);
        }

        /// <summary> 重新设置按钮状态
        /// </summary>
        /// <param name="arg1"></param>
        private void ReSetButtonState(GameMsg_S2C_GetQuestSuitInfoRes arg1)
        {
            m_Received.SetActive(false);
            // Only the keys of listRewardID are compared with the config id; the values are not
            // read.
            foreach (var t in arg1.listRewardID)
            {
                //当奖励已领取时，从领赞任务奖励传出列表里找对应的，有的话就显示领取过了，列表里没有则隐藏（为了动态显示）
                if (t.Key == _config.f_Id)
                {
                    m_Received.SetActive(true);
                }
            }
        }

        /// <summary> 小部件点击回调
        /// </summary>
        /// <param name="go"></param>
        private void OnClickSmallButton(GameObject go)
        {
            if (m_handler != null)
            {
                //传出小部件和配置文件进行处理
                m_handler.OnClickSmallButton(this, _config);
            }
        }

        /// <summary> 设置部件上角标显示类型
        /// </summary>
        /// <param name="typeID"></param>
        private void ShowItemTypeBg(uint typeID)
        {
            // Only types 0 to 3 set a sprite; any other value keeps the sprite already on
            // m_ItemTypeBg.
            switch (typeID)
            {
                case 0:
                    m_ItemTypeBg.spriteName = "icon_small_hair";
                    break;
                case 1:
                    m_ItemTypeBg.spriteName = "icon_small_cloth";
                    break;
                case 2:
                    m_ItemTypeBg.spriteName = "icon_small_dress";
                    break;
                case 3:
                    m_ItemTypeBg.spriteName = "icon_small_shoes";
                    break;
            }
        }

        /// <summary> 初始化部件
        /// </summary>
        /// <param name="handler"></param>
        /// <param name="config"></param>
        public void InitUI(UI_SmallCell_Reward.IHandler handler, Item_t_gain_quest_obtain_suit config)
        {
            m_handler = handler;
            _config = config;
            //根据性别拿取对应的奖励
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy)
            {
                // Only the item id of the parsed reward is kept; its count is not used by this
                // cell.
                rewardId = GameHelper.ParseReward(config.f_RewardMan).ItemID;
            }
            else
            {
                rewardId = GameHelper.ParseReward(config.f_RewardWman).ItemID;
            }

            // The item's f_Type2 is what selects the corner sprite in ShowItemTypeBg.
            ushort iconType = Config_t_item.Singleton.GetConfig(rewardId).f_Type2;
            //显示部件上角标类型
            ShowItemTypeBg(iconType);
            //加载道具iconName
            m_ItemTx.SetMainTexture("ItemIcon/", Config_t_item.Singleton.GetConfig(rewardId).f_IconName);
                
            //设置小红点状态
            m_Sprite_RedPoint.SetActive(CheckRedPointState());
        }

        /// <summary> 设置部件选中状态样式
        /// </summary>
        /// <param name="selected"></param>
        public void Reset(bool selected)
        {
            if (selected)
            {
                m_ButtonBg.spriteName = "bg_item1_yellow";
            }
            else
            {
                m_ButtonBg.spriteName = "bg_item1";
            }
        }
            
        public new UI_SmallCell_Reward Instantiate(Transform parent)
        {
            // Hides the base method with new and returns the copy under parent typed as this cell
            // class.
            return this.Instantiate<UI_SmallCell_Reward>(parent);
        }

        //计时器
        private float timer;
        private void Update()
        {
            timer += Time.deltaTime;
            // Resetting to zero after each check makes the red point poll about 2.5 times per
            // second.
            if (timer >= 0.4f && _config != null)
            {
                timer = 0;
                m_Sprite_RedPoint.SetActive(CheckRedPointState());
            }
        }

        /// <summary> 查看此部件所代表的的奖励是否可领取
        /// </summary>
        /// <returns></returns>
        private bool CheckRedPointState()
        {
            // f_QuestGroup holds '|'-separated quest ids, and each part must parse as uint. For
            // example, "101|102" checks 101 and then 102; it returns false at the first quest that
            // is not completed and true only when all are completed.
            string[] arr = _config.f_QuestGroup.Split('|');
            foreach (string questID in arr)
            {
                var quest = CSingleton<ClientTask>.Singleton.GetQuestInfoById(uint.Parse(questID));
                if (quest.EState != eQuestState.eQuestState_Completed)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
