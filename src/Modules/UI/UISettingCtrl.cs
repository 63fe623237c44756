/*
 * Hosts the settings tabs. Awake subscribes to the tag manager's choose event and hides the third
 * tab cell whenever a room window is current. Choosing index 1 re-runs the adjust page's OnShow.
 * SetDefaultSelect maps a TagType to a tab index by its enum position.
 */
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 设置
    /// </summary>
    public class UISettingCtrl : MonoBehaviour
    {
        public enum TagType
        {
            BaseSetting,
            AdjustSetting,
            DanceTeaching,
            NONE
        };

        [SerializeField] private UI_TagManager m_SettingTag;
        [SerializeField] private UISettingCtrl_Base m_SettingBase;
        [SerializeField] private UISettingCtrl_Adjust m_SettingAdjust;
        [SerializeField] private UISettingCtrl_DanceTeaching m_SettingDanceTeach;

        public void Awake()
        {
            m_SettingTag.onChooseHandle += OnTagChoose;
            if (CommonFunJump.Singleton.GetCurrentRoomUIWnd() != null)
            {
                // Index 2 lines up with TagType.DanceTeaching by enum order.
                m_SettingTag.TagArray[2].m_Cell.gameObject.SetActive(false);
            }
        }

        public void SetDefaultSelect(TagType selectedTag)
        {
            m_SettingTag.SetSelectedIndex((int) selectedTag);
        }

        private void OnTagChoose(int tagIndex)
        {
            if (tagIndex == 1)
                m_SettingAdjust.OnShow();
        }

        public void Reset(TagType tag)
        {
        }
    }
}
