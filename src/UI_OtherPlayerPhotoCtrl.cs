using System;
using Common;
using UnityEngine;
#if TIMESYNCHRO_OPEN
#endif
using Modules.UI;

// 查看大图

public class UI_OtherPlayerPhotoCtrl : UI_BaseWidget
{
    [SerializeField]
    GameObject m_btn;
    [SerializeField]
    UITexture m_texturePhoto;
    [SerializeField]
    BackAndForthWindow m_anim;
    [SerializeField]
    GameObject m_reportPhoto;

    uint curShowPhotoIndex = 0;
    ClientData.OtherPlayerInfo curShowPlayerInfo;
    private void Awake()
    {
        UIEventListener.Get(m_btn).onClick = OnClickSelf;
        UIEventListener.Get(m_reportPhoto).onClick = OnClickReport;
        m_reportPhoto.SetActive(GameDefine.IsAuditReportOpen);
    }

    void OnClickSelf(GameObject go)
    {
        m_anim.Hide();
        curShowPhotoIndex = 0;
        curShowPlayerInfo = null;
        m_anim.OnHide = () =>
        {
            Show = false;
        };
    }

    void OnClickReport(GameObject go)
    {
        if (curShowPlayerInfo == null)
            return;
        UI_ReportWnd.Create(new ClientData.ChatParam(curShowPlayerInfo.RoleID, curShowPlayerInfo.Name, curShowPhotoIndex, ClientData.ReportType.PhotoReport), UIFlag.ui_chat_player_board);
    }

    public void ShowAndReset(Texture texture,UInt32 index, ClientData.OtherPlayerInfo _other = null)
    {
        curShowPhotoIndex = index;
        curShowPlayerInfo = _other;
        m_texturePhoto.mainTexture = texture;
        m_texturePhoto.MakePixelPerfect();
        m_texturePhoto.transform.localScale = Vector3.one * 0.1f;
        Show = true;
        m_anim.Show();
    }

}
