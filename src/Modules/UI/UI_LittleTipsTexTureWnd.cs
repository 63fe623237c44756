/*
 * Shows a small item tooltip in response to global messenger calls. A "ShowLittleTexTureTips"
 * message activates and positions the body, writes the count above the description, loads the item
 * icon by config id, sizes the icon and background, and fades in. "HideLittleTexTureTips" only
 * fades out. Both listeners are added in Awake and removed in OnDestroy with the same generic
 * signatures.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_LittleTipsTexTureWnd : MonoBehaviour
    {
        [SerializeField]public                                   GameObject m_body;
        [SerializeField]private                                  UILabel    m_LabelTips;
        [SerializeField]private                                  UILabel    m_LabelTitle;
        [SerializeField]private                                  UITextureEx    m_SpriteIcon;
        [SerializeField]private                                  UISprite   m_SpriteBack;
        [SerializeField]private                                  TweenAlpha m_TweenAlpha;

        #region Click Event
        void Awake()
        {
            AddEvent();
        }


        void OnDestroy()
        {
            RemoveEvent();
        }
        #endregion

        #region Property

        private void AddEvent()
        {
            // 添加全局消息
            Common.Messenger.Messenger<UITextureEx, uint, uint,string,string, Vector3>.AddListener("ShowLittleTexTureTips", ShowLittleTips);
            Common.Messenger.Messenger.AddListener("HideLittleTexTureTips", HideLittleTips);

        }
        private void RemoveEvent()
        {
            // 移除全局消息
            Common.Messenger.Messenger<UITextureEx, uint, uint,string,string, Vector3>.RemoveListener("ShowLittleTexTureTips", ShowLittleTips);
            Common.Messenger.Messenger.RemoveListener("HideLittleTexTureTips", HideLittleTips);
        }

        private void ShowLittleTips(UITextureEx _icon,uint itemId,uint count,string _title, string _des,Vector3 _pos)
        {
            m_body.SetActive(true);
            m_body.transform.position =_pos;
            // Puts the count on its own line above the description: count 3 and "Sword" become
            // "3\nSword".
            _des = string.Format("{0}\n{1}", count, _des);
            m_LabelTips.text = _des;
            // GetConfig must find itemId; the icon name comes from that config row, not from
            // _icon.
            string iconName =  Config_t_item.Singleton.GetConfig(itemId).f_IconName;
            m_SpriteIcon.SetMainTexture("ItemIcon/", iconName);
            m_SpriteIcon.MakePixelPerfect();
            // The loaded icon is fixed at 38 units high, with its width scaled by the aspect of
            // the passed _icon. For example, a 76x57 _icon gives rate 2 and a 28x38 icon.
            float rate = ((float)_icon.height) / 38;
            m_SpriteIcon.height = 38;
            m_SpriteIcon.width = (int)(_icon.width / rate);
            m_LabelTitle.text = _title;

            // The background follows the wrapped tip text, with 60 units of padding for the title
            // and icon.
            m_SpriteBack.height = m_LabelTips.height + 60;
            m_TweenAlpha.PlayForward();
        }

        private void HideLittleTips()
        {
            // Only reverses the fade; m_body stays active.
            m_TweenAlpha.PlayReverse();
        }
        #endregion

    }

}
