/*
 * Drives the theatre theme page: Reset refreshes every theme tile, plays the page's show animation
 * and sets LoadEffect as its show callback, which loads a UI effect once and reuses it later. The
 * effect is hidden when this widget is disabled and its asset is released on destroy.
 * GetLittleRedPoint yields one red-dot marker per theme tile.
 */
using System.Collections.Generic;
using ClientData;
using Common;
using Modules.UI;
using UnityEngine;

public class UI_StarlightTheatreThemesWidget : UI_BaseWidget
{
    [SerializeField] private UI_StarlightTheatreThemeWidget[] m_themeWidgets;

    [SerializeField] private UIRenderQueueSorter m_effectParent;

    [SerializeField] private BackAndForthWindow m_anim;

    private GameObject m_effectObj;
    private EffectAssetItem m_effectAsset;

    public void Reset()
    {
        for (int i = 0; i < m_themeWidgets.Length; i++)
        {
            m_themeWidgets[i].Reset();
        }

        m_anim.Show();
        m_anim.OnShow = LoadEffect;
    }

    void LoadEffect()
    {
        if (m_effectAsset == null)
        {
            m_effectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_StarlightTheatre, "uifx_xggy");
            m_effectAsset.Load(() =>
            {
                // Initialize is called only after the effect is parented, placed and activated
                // under the sorter.
                m_effectObj = Instantiate(m_effectAsset.Prefab) as GameObject;

                m_effectObj.transform.parent = m_effectParent.transform;
                m_effectObj.transform.localScale = Vector3.one;
                m_effectObj.transform.localPosition = Vector3.zero;
                m_effectObj.SetActive(true);
                m_effectParent.Initialize();
            });
        }
        else
        {
            // While the first load is still pending the instance is null and nothing is shown
            // here; the load callback activates it itself.
            if (m_effectObj)
            {
                m_effectObj.SetActive(true);
            }
        }
    }

    void OnDisable()
    {
        if (m_effectObj)
        {
            m_effectObj.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if (m_effectAsset != null)
        {
            m_effectAsset.Destroy();
            m_effectAsset = null;
        }
    }

    public IEnumerable<LittleRedPoint> GetLittleRedPoint()
    {
        for (int i = 0; i < m_themeWidgets.Length; i++)
        {
            var widget = m_themeWidgets[i];
            // widget is declared inside the loop, so each lambda checks rewards for its own theme
            // rather than the last one.
            yield return new LittleRedPoint(eFuncOpenKey.StarlightThreatre, widget.LabelName
                , new Vector3(44f, 22f), () => ClientStarlightTheatre.HasRewardToReceive(widget.ConfigTheme));
        }
    }
}
