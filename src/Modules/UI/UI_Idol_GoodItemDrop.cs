/*
 * An idol goods item that, when its activity tag is on, replaces the click tip with today's drop
 * count against the daily limit before the base click handling.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using Modules.UI;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Idol_GoodItemDrop : UI_Idol_GoodItemBase
    {
        [SerializeField]
        private UISprite DropSprite;

        private bool showTag = false;

        public void ShowActivityTag(bool show)
        {
            showTag = show;
            DropSprite.gameObject.SetActive(show);
        }

        /// <summary>
        /// When the tag is shown and the constants table has rows, any tip passed in is replaced
        /// with the count of today's drops over the limit parsed from row 0's drop-limit reward.
        /// Otherwise the tip passes through unchanged. Localization.Get receives the already
        /// formatted string.
        /// </summary>
        public override void OnClickSelf(uint goodId, uint count, int time, string specialDropTip = null)
        {
            if (showTag)
            {
                var p = Config_t_activity_idolroad_constant.Singleton.Array;
                if (p.Length > 0)
                {
                    uint maxDropNum = GameHelper.ParseRewardItem(p[0].f_Activity_Drop_Limit).m_nCount;
                    specialDropTip = Localization.Get($"今日掉落数量:{CSingleton<ClientData.ClientIdol>.Singleton.IdolRoadInfo.m_daily.m_nDropNum}/{maxDropNum}");
                }
            }

            base.OnClickSelf(goodId, count, time, specialDropTip);
        }
    }
}
