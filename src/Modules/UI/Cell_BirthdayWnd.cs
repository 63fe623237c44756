/*
 * Shows one cell of a birthday picker, either a numbered month or day label or a mood's name, and
 * activates the cell's object.
 */
using System;
using UnityEngine;
using Common;
using JallaRa;
using Object = UnityEngine.Object;

namespace Modules.UI
{
    public class Cell_BirthdayWnd : MonoBehaviour
    {
        [SerializeField]private UISprite m_SpriteBg;

        [SerializeField]private UILabel m_LabelContent;

        public void Show(int num,bool isMonth = false)
        {
            if (isMonth)
            {
                // The localized text is used as a format pattern, with num filling its {0} slot;
                // the day branch below works the same way.
                m_LabelContent.text = string.Format(Localization.Get("{0}月"), num);
            }
            else
            {
                m_LabelContent.text = string.Format(Localization.Get("{0}日"), num);
            }
            
            gameObject.SetActive(true);
        }

        public void ShowMood(Item_t_mood mood)
        {
            m_LabelContent.text = mood.f_Name;
            gameObject.SetActive(true);
        }

    }
}
