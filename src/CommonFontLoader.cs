/*
 * Shares one NGUI font among labels, in the same way as the common atlas. Initialize reloads the
 * font prefab asynchronously into a static field that survives scene loads. Each label retries in
 * Awake and in every Update until the font has loaded. It assigns the font only while the label
 * has no bitmap font of its own.
 */
using Common;
using UnityEngine;

//<summary>
//NGUI公用字体加载器
//</summary>
[RequireComponent(typeof(UILabel))]
public class CommonFontLoader : MonoBehaviour
{
    public const string CommonFontName = "fzcuqian";
    static UIFont s_font;
    UILabel m_label;

    static public void Initialize()
    {
        if (s_font)
        {
            Object.Destroy(s_font.gameObject);
            s_font = null;
        }

        NGUIAssetItem asset = new NGUIAssetItem(CommonFontName, CommonFontName);
        asset.Load(() =>
            {
                GameObject go = Object.Instantiate(asset.Prefab) as GameObject;
                go.SetActive(false);
                s_font = go.GetComponent<UIFont>();
                // Characters are requested at size 1000 on the dynamic font right after the prefab
                // is instantiated; the note below explains the repeated call.
                s_font.dynamicFont.RequestCharactersInTexture("", 1000);
                //加载了两次是因为有一次会没有,不知道怎么回事
                s_font.dynamicFont.RequestCharactersInTexture("", 1000);
                Object.DontDestroyOnLoad(go);
            });
    }

    void Awake()
    {
        TryInitFont();
    }

    public void TryInitFont()
    {
        // The label is fetched lazily so that TryInitFont also works when it is called from
        // outside before Awake has run.
        if (!m_label)
        {
            m_label = GetComponent<UILabel>();
        }

        if (m_label && m_label.bitmapFont == null && s_font)
        {
            m_label.bitmapFont = s_font;
        }
    }

    void Update()
    {
        TryInitFont();
    }
}
