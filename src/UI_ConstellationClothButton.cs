/*
 * Shows one star-sign clothing recipe as a button with a slot name and the icon of the item the
 * recipe produces. Reset stores the config and starts the icon load, whose callback keeps the
 * asset so OnDestroy can release it. Clicking opens the bag, synthesis and constellation windows,
 * selects the recipe in the synthesis window and hides the constellation window.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using Modules.UI;
using ClientData;
using JallaRa.Network.Utility;
using Common;

public class UI_ConstellationClothButton : UI_BaseWidget {

    [SerializeField]
    UITexture   m_textureIcon;
    [SerializeField]
    UILabel     m_name;

    Item_t_star_synthetise m_config;
    MainImageAssetItem m_imageAsset;

    void Start()
    {
        UIEventListener.Get(gameObject).onClick = OnClickSelf;
    }

    void OnDestroy()
    {
        if (m_imageAsset != null)
        {
            m_imageAsset.Destroy();
            m_imageAsset = null;
        }
    }

    void OnClickSelf(GameObject go)
    {
        var formula = CSingleton<ClientSynthesis>.Singleton.GetFormula(m_config.f_SynthetiseID);
        // The windows open even when no formula is found; in that case only the selection and the
        // hiding are skipped.
        UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_synthesis, UIFlag.ui_constellation);
        if (formula != null)
        {
            (UIManager.GetUIWnd(UIFlag.ui_synthesis) as UI_SynthesisWnd).OnChooseFormulaItem(formula);
            (UIManager.GetUIWnd(UIFlag.ui_constellation) as UI_ConstellationWnd).gameObject.SetActive(false);
        }
    }

    public void Reset(Item_t_star_synthetise config)
    {
        m_config = config;

        m_name.text = GetNameByComponent(config.f_SynthetiseComponentType);

        GameHelper.LoadItemIcon(CSingleton<ClientSynthesis>.Singleton.GetFormula(config.f_SynthetiseID).SynthesisItem.ConfigData, (texture, asset) =>
        {
            m_imageAsset = asset;
            m_textureIcon.mainTexture = texture;
        });
    }

    /// <summary>
    /// Codes 0 to 5 map to localized slot names; any other code logs an error and falls back to the
    /// name for code 0.
    /// </summary>
    string GetNameByComponent(uint component)
    {
        switch (component)
        {
            case 0: return Localization.Get("发型");
            case 1: return Localization.Get("上身");
            case 2: return Localization.Get("下身");
            case 3: return Localization.Get("鞋子");
            case 4: return Localization.Get("连身");
            case 5: return Localization.Get("袜子");
        }
        Debug.LogError("Unknown component: " + component.ToString());
        return Localization.Get("发型");
    }
}
