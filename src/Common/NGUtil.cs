/*
 * Sets a UILabel's text, wrapped in NGUI [b]...[-] markup when isBold is set; a null label or null
 * text leaves the label untouched.
 */
using UnityEngine;

namespace Common
{
    public class NGUtil
    {
        public static void SetLblText(UILabel lbl, string text, bool isBold = false)
        {
            if (null != lbl && text != null)
            {
                if (isBold == true)
                {
                    lbl.text = string.Format("[b]{0}[-]", text);
                }
                else
                {
                    lbl.text = text;
                }
            }
        }
    }
}
