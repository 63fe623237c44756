/*
 * Shows one spirit fight area card from config and lets it be picked only on its open weekdays.
 * Show stores the area id, fills the picture, name and open-day text, and sets m_CanClick from the
 * area's open time and the server time. The click handler set up in Awake broadcasts
 * "Str_OnClickSpiritFlghtAreaSelect" with the stored id only while m_CanClick is true.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_Spirit_Fight_Area : MonoBehaviour
    {
        [SerializeField]
        UITextureEx m_TexBg;

        [SerializeField]
        UILabel m_AreaName;

        [SerializeField]
        UILabel m_AreaTime;

        [SerializeField]
        GameObject m_BtnSelect;

        uint m_AreaID;
        /// <summary>
        /// Stays false until Show runs, so clicks before then do nothing.
        /// </summary>
        bool m_CanClick = false;
        void Awake()
        {
            UIEventListener.Get(m_BtnSelect).onClick = (go) =>
            {
                if(m_CanClick)
                {
                    Common.Messenger.Messenger<uint>.Broadcast("Str_OnClickSpiritFlghtAreaSelect", m_AreaID);
                }
            };
        }

        public void Show(uint areaID,int serverTime)
        {
            m_AreaID = areaID;

            Item_t_spirit_fight_area area = Config_t_spirit_fight_area.Singleton.GetConfig(m_AreaID);
            m_TexBg.SetMainTexture("SpiritImage/", area.f_Picture);
            m_AreaName.text = area.f_AreaName;
            m_AreaTime.text = string.Format(Localization.Get("{0}开放"), Common.CommonFunc.StrWeekOfDayShow(area.f_OpenTime, ' '));
            // The same open-time value drives both the displayed weekday text and this check.
            m_CanClick = Common.CommonFunc.IsInConfigWeekDay(area.f_OpenTime, serverTime);

            // A closed area gets a black background and grey labels with no outline; an open one
            // gets white with an eight-way outline.
            m_TexBg.color = m_CanClick ? Color.white : Color.black;
            m_AreaName.color = m_CanClick ? Color.white : Color.grey;
            m_AreaName.effectStyle = m_CanClick ? UILabel.Effect.Outline8 : UILabel.Effect.None;
            m_AreaTime.color = m_CanClick ? Color.white : Color.grey;
            m_AreaTime.effectStyle = m_CanClick ? UILabel.Effect.Outline8 : UILabel.Effect.None;

        }
    }
}
