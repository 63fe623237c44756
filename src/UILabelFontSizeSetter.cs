/*
 * Sets the UILabel's font size from the current language when the object wakes. A per-language
 * entry from m_fontSizes is applied first. For any language other than the two Chinese ones, a
 * nonzero fontSizeWithoutChinese then overrides it, and the spacing reset can zero the label's X
 * and Y spacing.
 */
using UnityEngine;

/// <summary>
/// 语言切换，自动设置文本的字体大小
/// </summary>
[RequireComponent(typeof(UILabel))]
public class UILabelFontSizeSetter : MonoBehaviour
{
    [System.Serializable]
    public class FontSize
    {
        public Language Language;
        public int Size;
    }

    [SerializeField]
    private int fontSizeWithoutChinese; //没有汉字的情况下用此字体


    /// <summary>
    /// 各种语言对应的字体大小
    /// </summary>
    [SerializeField]
    private FontSize[] m_fontSizes;

    /// <summary>
    /// 是否重置 spacing
    /// </summary>
    [SerializeField]
    private bool isResetSpacingXY = false;

    private void Awake()
    {
        UILabel label = GetComponent<UILabel>();
        Language curLan = LanguageSetting.CurrentLanguage;
        // Array.Find returns null when the current language has no entry, and the label's size is
        // then left unchanged.
        FontSize fontSize = System.Array.Find(m_fontSizes,fs => fs.Language == curLan);
        if (fontSize != null && label)
        {
            label.fontSize = fontSize.Size;
        }

        // A value of 0 turns the non-Chinese override off; otherwise it wins over the per-language
        // size.
        if (fontSizeWithoutChinese != 0 && label && curLan != Language.Chinese&& curLan != Language.ChineseSimple)
        {
            label.fontSize = fontSizeWithoutChinese;
        }
        if (isResetSpacingXY && curLan != Language.Chinese && curLan != Language.ChineseSimple)
        {
            label.spacingX = 0;
            label.spacingY = 0;
        }
    }
}
