/*
 * Shows one board cell: the icon click is forwarded to a handler, and `Reset` copies icon, grid
 * position, name and visibility from the cell data.
 */
using System;
using UnityEngine;

namespace Modules.UI
{
    public class UI_LianLianKanCell : UI_BaseWidget
    {
        public interface IHandler
        {
            void OnClick(UI_LianLianKanCell self);
        }

        [SerializeField] private UISprite m_spriteIcon;
        [SerializeField] private GameObject m_objSelected;
        [SerializeField] private UILabel m_labelName;
        [SerializeField] private BackAndForthWindow m_anim;

        private LianLianKanCell m_data;
        private IHandler m_handler;

        /// <summary>
        /// The icon sprite's width also serves as the grid spacing in `Reset`.
        /// </summary>
        public int Width
        {
            get { return m_spriteIcon.width; }
        }

        public bool Selected
        {
            get { return m_objSelected.activeSelf; }
            set { m_objSelected.SetActive(value); }
        }

        public LianLianKanCell Data
        {
            get { return m_data; }
        }

        private void Awake()
        {
            UIEventListener.Get(m_spriteIcon.gameObject).onClick = OnClickSelf;
        }

        private void OnClickSelf(GameObject go)
        {
            m_handler.OnClick(this);
        }

        /// <summary>
        /// Must be called before any click or `Reset`, because both use the data and the handler.
        /// </summary>
        public void Init(LianLianKanCell data, IHandler handler)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }

            this.m_data = data;
            this.m_handler = handler;
        }

        public void Reset()
        {
            // Icon 3 gives sprite "icon_3".
            m_spriteIcon.spriteName = "icon_" + m_data.Icon;
            // With X = 2, Y = 5 and width 80, the cell sits at (160, 400) in its parent.
            transform.localPosition = new Vector3(m_data.X * Width, m_data.Y * Width);
            transform.name = m_data.ToString();
            m_labelName.text = string.Format("{0}({1},{2})", m_data.Position, m_data.X, m_data.Y);
            // The position label is filled in but kept hidden.
            m_labelName.gameObject.SetActive(false);

            this.Show = m_data.Showing;
            this.Selected = false;
        }

        /// <summary>
        /// Plays the hide animation, and the `OnHide` callback set here marks the widget hidden.
        /// </summary>
        public void AnimHide()
        {
            m_anim.Hide();
            m_anim.OnHide = () => { Show = false; };
        }
    }
}
