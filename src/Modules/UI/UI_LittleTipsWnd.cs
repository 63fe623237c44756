/*
 * Shows a small tooltip for an item icon when "ShowLittleTips" arrives, and fades it out on
 * "HideLittleTips". ShowLittleTips moves the body to the given position and builds the text: the
 * player's owned count of the item, looked up from the icon's sprite name, then the description.
 * It also copies and rescales the icon and sizes the background to fit the text. Only the spirit
 * power icon turns on a recovery countdown: LeftTimes sets the shared showLeftTime, leftTime and
 * strleftTime fields, which the display code reads right after. When
 * "Str_GetSpriteRolePowerInfoRes" arrives, the text and countdown are rebuilt from the stored
 * description and a fresh recovery time.
 */
using System;

using Common;
using Common.Messenger;

using ClientData;

using JallaRa.Network.Utility;

using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 道具描述小ui  用于点击道具icon显示的ui
    /// </summary>
    public class UI_LittleTipsWnd : MonoBehaviour
    {
        /// <summary>
        /// Localized countdown format, set only by LeftTimes for the spirit power icon and passed
        /// to the countdown label as its format string.
        /// </summary>
        string strleftTime = "";
        [SerializeField]
        public GameObject m_body;
        [SerializeField]
        private UILabel m_LabelTips = null;
        [SerializeField]
        private UILabel m_LabelTitle = null;
        [SerializeField]
        private UI_LabelCountDown m_LabelLeftTime = null;
        [SerializeField]
        private UISprite m_SpriteIcon = null;
        [SerializeField]
        private UISprite m_SpriteBack = null;
        [SerializeField]
        private TweenAlpha m_TweenAlpha = null;

        /// <summary>
        /// Countdown state written by LeftTimes and read both by ShowLittleTips and by
        /// GetSpriteRolePowerInfoRes.
        /// </summary>
        bool showLeftTime = false;
        int leftTime = 0;
        /// <summary>
        /// Last shown description, kept so GetSpriteRolePowerInfoRes can rebuild the text without a
        /// new ShowLittleTips call.
        /// </summary>
        string des;

        void Awake()
        {
            AddEvent();
        }

        /// <summary>
        /// Every listener added here has a matching removal in RemoveEvent, which OnDestroy calls.
        /// </summary>
        private void AddEvent()
        {
            Messenger<UISprite, string, string, Vector3>.AddListener("ShowLittleTips", ShowLittleTips);
            Messenger.AddListener("HideLittleTips", HideLittleTips);
            Messenger.AddListener("Str_GetSpriteRolePowerInfoRes", GetSpriteRolePowerInfoRes);
        }

        private void RemoveEvent()
        {
            Messenger<UISprite, string, string, Vector3>.RemoveListener("ShowLittleTips", ShowLittleTips);
            Messenger.RemoveListener("HideLittleTips", HideLittleTips);
            Messenger.RemoveListener("Str_GetSpriteRolePowerInfoRes", GetSpriteRolePowerInfoRes);

        }

        /// <summary>
        /// 展示ui
        /// </summary> 
        void ShowLittleTips(UISprite _icon, string _title, string _des, Vector3 _pos)
        {
            m_body.SetActive(true);
            m_body.transform.position = _pos;
            des = _des;
            // A null icon means plain text: no count line, no countdown, and the icon sprite is
            // hidden further down.
            if (_icon == null)
            {
                showLeftTime = false;
                m_LabelTips.text = _des;
            }
            else
            {
                // The count comes first, e.g. owning 120 gold with description "Buy items" gives
                // "120\nBuy items". LeftTimes must run before the countdown check below, because
                // it sets showLeftTime and leftTime.
                m_LabelTips.text = string.Format("{0}\n{1}", GetGoodsCount(_icon.spriteName), _des);
                LeftTimes(_icon.spriteName);
            }

            // The countdown shows only for spirit power, and only while the recovery time is still
            // ahead of the server time; a zero or negative difference hides it.
            if (showLeftTime && leftTime > 0)
            {
                m_LabelLeftTime.Show(strleftTime, leftTime, false, false, 1, null);
                // When the countdown ends, other listeners are told through
                // "Str_SpriteRecoveryTime".
                m_LabelLeftTime.onFinished = delegate ()
                {
                    Messenger.Broadcast("Str_SpriteRecoveryTime");
                };
            }
            else
            {
                m_LabelLeftTime.Hide();
            }


            if (_icon != null)
            {
                m_SpriteIcon.gameObject.SetActive(true);
                m_SpriteIcon.atlas = _icon.atlas;
                m_SpriteIcon.spriteName = _icon.spriteName;
                m_SpriteIcon.MakePixelPerfect();
                // Scales the icon to a fixed 38 px height and keeps its aspect ratio: a 76x60
                // source gives _temp 2 and a width of 30.
                float _temp = ((float)_icon.height) / 38;
                m_SpriteIcon.height = 38;
                m_SpriteIcon.width = (int)(_icon.width / _temp);
            }
            else
            {
                m_SpriteIcon.gameObject.SetActive(false);
            }

            m_LabelTitle.text = _title;

            // Background height is the label height, plus 60 px padding, plus 20 px when the
            // countdown row is visible. For example, a 40 px label with a countdown gives 120.
            int addlefttime = (showLeftTime && leftTime > 0) ? 20 : 0;
            m_SpriteBack.height = m_LabelTips.height + 60 + addlefttime;
            m_TweenAlpha.PlayForward();
        }
        /// <summary>
        /// 获取对应道具拥有数量
        /// </summary> 
        private uint GetGoodsCount(string iconName)
        {
            uint goodsCount = 0;
            switch (iconName)
            {
                case "new/gold":
                    goodsCount = CSingleton<ClientPlayer>.Singleton.RoleInfo.GoldCount;
                    break;
                case "new/gem":
                    goodsCount = CSingleton<ClientPlayer>.Singleton.RoleInfo.GemCount;
                    break;
                case "starStone":
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(6U);
                    break;
                case "new/heart":
                    goodsCount = CSingleton<ClientPlayer>.Singleton.RoleInfo.Apt;
                    break;
                case "gemStar":
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(9U);
                    break;
                case "new/pt":
                    goodsCount = CSingleton<ClientPlayer>.Singleton.RoleInfo.PtCount;
                    break;
                case "goldStar":
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(8U);
                    break;
                case "spiritStone":
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(12U);
                    break;
                case "new/s_group_c_little":
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(13U);
                    break;
                case "spirit_ball":
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(104U);
                    break;
                case "new/coin1_small":
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(11U);
                    break;
                case "new/coin2_small":
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(10U);
                    break;
                case "sprite_hatch_coin":
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(15U);
                    break;
                case "Idol_icon":
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(16U);
                    break;
                case "lovetree_water_small":
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(18U);
                    break;
                case "sakuraCoin":
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(19U);
                    break;
                case "keycoin":
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.IllustrationCion));
                    break;
                case "energy":
                    goodsCount = CSingleton<ClientIdol>.Singleton.IdolRoadInfo.m_daily.m_nLeftPoint;
                    break;
                case "fishcoin":
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(93U);
                    break;
                case "new/courtyard_glod":
                    goodsCount = CSingleton<ClientPlayer>.Singleton.RoleInfo.HomeCoinCount;
                    break;
                case "item_shining_heart":
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(125U);
                    break;
                case "rainbowCoin":   //彩虹币
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.RainbowCoin));
                    break;
                case "new/family":           //族币ID
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Family));
                    break;
                case "icon_flower_lamp":           //试之花（除妖）
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(135U);
                    break;
                case "new/spirit_power":           //精力（除妖）
                    goodsCount = CSingleton<ClientSpirit>.Singleton.SpiritTrainerInfo.m_nPower;
                    // Reading spirit power also resets the recovery time to 0 once power reaches
                    // the recover limit in the first fight-constant row. ShowLittleTips calls this
                    // before LeftTimes, so LeftTimes then reads the value set here.
                    if (goodsCount >= Config_t_spirit_fight_constant.Singleton.Array[0].f_FightRecoverLimt)
                    {
                        CSingleton<ClientSpirit>.Singleton.SetRecoveryTime(0);
                    }
                    break;
                //图片不同  微光水晶和微光水晶源核都是TheCrystalSource     包括英文和数值
                case "new/item_world_epistar":          //微光水晶／微光水晶源核（除妖）
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.TheCrystalSource));
                    break;
                case "new/redgem":          // 精灵试炼红宝石
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(91U);
                    break;
                case "PrayCoin":
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.PrayCoin));
                    break;
                case "qingdian/guess_gold":
                    goodsCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(130U);
                    break;
            }

            return goodsCount;
        }

        void LeftTimes(string iconName)
        {
            if (iconName == "new/spirit_power")
            {
                showLeftTime = true;
                // Remaining time is the recovery timestamp minus the saved server time, cast to
                // int; e.g. 1500 - 1200 gives 300.
                leftTime = (int)(CSingleton<ClientSpirit>.Singleton.RecoveryTime - CSingleton<ClientPlayer>.Singleton.SavedServerTime);
                strleftTime = Localization.Get("恢复体力：{0}:{1}");
            }
            else
            {
                showLeftTime = false;
            }
        }

        /// <summary>
        /// 隐藏界面
        /// </summary> 
        private void HideLittleTips()
        {
            // Only reverses the fade; m_body stays active here.
            m_TweenAlpha.PlayReverse();
        }

        void OnDestroy()
        {
            RemoveEvent();
        }

        /// <summary>
        /// Reply handler for a spirit power refresh. It recomputes leftTime and rewrites the text
        /// with the spirit power count and the stored description, whatever icon was last shown. It
        /// then updates the countdown and the background; showLeftTime keeps its value from the
        /// last ShowLittleTips call.
        /// </summary>
        void GetSpriteRolePowerInfoRes()
        {
            leftTime = (int)(CSingleton<ClientSpirit>.Singleton.RecoveryTime - CSingleton<ClientPlayer>.Singleton.SavedServerTime);
            m_LabelTips.text = string.Format("{0}\n{1}", GetGoodsCount("new/spirit_power"), des);
            if (showLeftTime && leftTime > 0)
            {
                m_LabelLeftTime.Show(strleftTime, leftTime, false, false, 1, null);
                m_LabelLeftTime.onFinished = delegate ()
                {
                    Messenger.Broadcast("Str_SpriteRecoveryTime");
                };
            }
            else
            {
                m_LabelLeftTime.Hide();
            }

            // Here the extra 20 px depends only on leftTime, not on showLeftTime.
            int addlefttime = leftTime > 0 ? 20 : 0;
            m_SpriteBack.height = m_LabelTips.height + 60 + addlefttime;
        }
    }
}
