using System.Collections.Generic;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine;

/// <summary>
/// The album strip of one starlight-theatre theme: one album cell per album of the theme
/// (f_AlbumList), laid out in the grid of the scroll view. An album is unlocked when it is the
/// first one or every song of the album before it has been passed. Clicking a cell that is not
/// in front scrolls it to the front.
/// </summary>
public class UI_StarlightTheatreAlbumsWidget : UI_BaseWidget
{
    [SerializeField] private UIScrollView m_scroll;
    [SerializeField] private UIGrid m_grid;
    [SerializeField] private UI_StarlightTheatreAlbumWidget m_template;

    private readonly List<UI_StarlightTheatreAlbumWidget> m_albums = new List<UI_StarlightTheatreAlbumWidget>();
    private Item_t_perform_theme m_theme;

    public Item_t_perform_theme Theme
    {
        get { return m_theme; }
    }

    public void Reset(Item_t_perform_theme theme)
    {
        m_theme = theme;
        for (int i = 0; i < m_albums.Count; i++)
        {
            if (m_albums[i] != null)
            {
                m_albums[i].Destroy();
            }
        }
        m_albums.Clear();
        if (theme == null || m_template == null || m_grid == null)
        {
            return;
        }

        uint[] albumIds = GameHelper.ParseUIntArray(theme.f_AlbumList);
        for (int i = 0; i < albumIds.Length; i++)
        {
            UI_StarlightTheatreAlbumWidget widget = m_template.Instantiate<UI_StarlightTheatreAlbumWidget>(m_grid.transform);
            widget.gameObject.SetActive(true);
            widget.Reset((short)albumIds[i], i, m_scroll, m_grid, i == 0 || IsAlbumPassed(albumIds[i - 1]));
            widget.OnClickNotSelectedAlbum = CenterOn;
            m_albums.Add(widget);
        }
        m_grid.Reposition();
        CenterOn(0);
    }

    /// <summary>
    /// Scrolls so that the album at index is in front (one cell width from the view's left).
    /// </summary>
    private void CenterOn(int index)
    {
        if (m_scroll == null || m_grid == null || index < 0 || index >= m_albums.Count)
        {
            return;
        }
        Transform scrollTrans = m_scroll.transform;
        Vector3 pos = scrollTrans.localPosition;
        pos.x = m_grid.cellWidth - m_albums[index].transform.localPosition.x;
        scrollTrans.localPosition = pos;
    }

    private static bool IsAlbumPassed(uint albumId)
    {
        PerformAlbumInfo info = CSingleton<ClientStarlightTheatre>.Singleton.GetAlbumInfo(albumId);
        if (info == null)
        {
            return false;
        }
        int songCount = Config_t_perform_music.Singleton.GetMusicsByAlbum((int)albumId).Count;
        return info.m_nPassedCount >= songCount;
    }
}
