/*
 * Shows one lucky star's name and head. InitInfo stores the role id, activates the item and
 * assigns a click handler that opens that role's player board. The assignment replaces any earlier
 * handler, so calling InitInfo again does not stack clicks.
 */
using UnityEngine;
using Modules.UI;

public class UI_LuckyStarInfo : MonoBehaviour
{
    [SerializeField]
    UILabel lb_name;
    [SerializeField]
    private HeadItem m_headItem;

    private uint roleid;
    public void InitInfo(JallaRa.BasePlayerInfo info)
    {
        lb_name.text = info.m_strName;
        m_headItem.InitInfo(info.m_nRoleID, (ClientData.Sex_Type)info.m_nSex,info.m_nHeadFrame);
        roleid = info.m_nRoleID;
        gameObject.SetActive(true);
        UIEventListener.Get(gameObject).onClick = OnClickItem;
    }

    private void OnClickItem(GameObject go)
    {
        UI_Chat_PlayerBoardWnd.CreateUI(roleid, Modules.UI.UIFlag.ui_dreamisland_fireworks);
    }
}
