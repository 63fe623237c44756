/*
 * Animates one album cell in a horizontal scroll: each frame its position relative to the scroll
 * gives a weight that peaks one grid cell in, and the weight drives selection, depth, frame alpha
 * and frame scale. Reset binds the album, scroll and grid, and Update does nothing until it has
 * run. Becoming selected raises OnSelected once per transition; clicking a selected cell opens the
 * album's song window if unlocked, while clicking an unselected cell reports its index through
 * OnClickNotSelectedAlbum.
 */
using System;
using System.Collections.Generic;
using ClientData;
using UnityEngine;

public class UI_StarlightTheatreAlbumWidget : UI_BaseWidget
{
    /// <summary>
    /// Frame alpha for an unselected cell; 156/255 is about 0.61.
    /// </summary>
    private const float minAlpha = 156f/255f;
    private const float minScale = 0.83243245f;

    public Action<Item_t_perform_album, int> OnSelected;
    public Action<int> OnClickNotSelectedAlbum;

    [SerializeField]
    private GameObject m_button;
    [SerializeField]
    private UITexture m_textureFrame;
    [SerializeField]
    private UITexture m_textureIcon;
    [SerializeField]
    private GameObject m_objLock;

    private UIScrollView m_scroll;
    private UIGrid m_grid;
    /// <summary>
    /// Each child widget's depth recorded in Awake, inactive children included, so SetState adds
    /// 100 to the original value and never accumulates.
    /// </summary>
    private Dictionary<UIWidget, int> m_srcDepth = new Dictionary<UIWidget, int>();
    private bool m_selected = true;
    private Item_t_perform_album m_configAlbum;
    private Item_t_perform_album ConfigAlbum { get { return m_configAlbum; } }
    private UIWidget[] m_widgets;
    private bool m_firstSelected = false;
    private int m_index;
    private bool m_unlocked = true;

    private Common.MainImageAssetItem m_imageAsset;
    [SerializeField]
    private short m_albumId;

    private void Awake()
    {
        UIEventListener.Get(m_button).onClick = OnClickObj;
        m_widgets = this.gameObject.GetComponentsInChildren<UIWidget>(true);
        for (int i = 0; i < m_widgets.Length; i++)
        {
            m_srcDepth.Add(m_widgets[i], m_widgets[i].depth);
        }
    }

    void OnDestroy()
    {
        if (m_imageAsset != null)
        {
            m_imageAsset.Destroy();
            m_imageAsset = null;
        }
    }

    private void OnClickObj(GameObject go)
    {
        if (m_selected)
        {
            if(m_unlocked)
                Modules.UI.UIManager.ShowUISync(Modules.UI.UIFlag.ui_starlight_theatre, Modules.UI.UIFlag.ui_starlight_theatre_song, Modules.UI.UIFlag.ui_starlight_theatre, true, ConfigAlbum, Modules.UI.UIFlag.none);
            else
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("完成上一专辑才能解锁此专辑"));
        }
        else
        {
            if (OnClickNotSelectedAlbum != null)
                OnClickNotSelectedAlbum(m_index);
        }
    }

    public void Reset(short albumId, int index, UIScrollView scroll, UIGrid grid, bool unlocked)
    {
        m_albumId = albumId;
        m_configAlbum = Config_t_perform_album.Singleton.GetById(m_albumId);
        m_index = index;
        m_scroll = scroll;
        m_grid = grid;
        m_unlocked = unlocked;
        m_objLock.SetActive(!unlocked);
        // The cover loads asynchronously; the icon texture is assigned only in the completion
        // callback.
        m_imageAsset = new Common.MainImageAssetItem("StarlightTheatre/AlbumIcon/", ConfigAlbum.f_AlbumCover, true, false);
        m_imageAsset.Load(() =>
        {
            m_textureIcon.mainTexture = m_imageAsset.TexObject;
        });
        // Both flags start false so the first frame whose weight passes 0.5 fires OnSelected.
        m_selected = false;
        m_firstSelected = false;
    }

    private void SetState(float weight)
    {
        // Selected means weight strictly above 0.5; m_firstSelected remembers the last state so
        // OnSelected fires only on a change to selected.
        m_selected = weight > 0.5f ? true : false;
        if (m_firstSelected != m_selected)
        {
            m_firstSelected = m_selected;
            if(m_firstSelected)
            {
                if (OnSelected != null)
                    OnSelected(ConfigAlbum, m_index);
            }
        }
        for (int i = 0; i < m_widgets.Length; i++)
        {
            m_widgets[i].depth = m_srcDepth[m_widgets[i]] + (m_selected ? 100 : 0);
        }
        m_textureFrame.color = new Color(1f, 1f, 1f, m_selected ? 1f : minAlpha);
        // Scale runs from minScale at weight 0 to 1 at weight 1, e.g. weight 0.5 gives about
        // 0.916.
        var scale = Mathf.Lerp(minScale, 1f, weight);
        m_textureFrame.transform.localScale = Vector3.one * scale;
    }

    private void Update()
    {
        // Until Reset supplies a scroll, the cell is left untouched.
        if (!m_scroll)
            return;
        // Cell position offset by the scroll: with cellWidth 200, x 150 gives weight 0.75
        // (rising), x 300 gives 2 - 1.5 = 0.5 (falling, not selected), and x at 0 or at 400 and
        // beyond gives 0.
        var srcPosX = this.transform.localPosition.x + m_scroll.transform.localPosition.x;
        float weight = 0f;
        if (srcPosX > 0 && srcPosX < m_grid.cellWidth)
        {
            weight = (srcPosX) / m_grid.cellWidth;
        }
        else if (srcPosX >= m_grid.cellWidth && srcPosX < m_grid.cellWidth * 2)
        {
            weight = 2f - (srcPosX) / m_grid.cellWidth;
        }
        else
        {
            weight = 0f;
        }
        SetState(weight);
    }
}
