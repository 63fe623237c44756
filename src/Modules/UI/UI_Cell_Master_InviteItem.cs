/*
 * Refreshes an invite row with the base class's player and controls: if the player's role ID is a
 * key in the master invite map, the invite button is hidden and the localized already-invited text
 * is shown; otherwise the text is cleared.
 */
using UnityEngine;
using JallaRa;
using Network;
using ClientData;
using Modules.UI;

namespace Modules.UI
{
    public class UI_Cell_Master_InviteItem : UI_Cell_InviteItemBase
    {
        // 刷新状态（已邀请）
        public override void RefreshState()
        {
            // Nothing changes when the player or the state label is missing; a missing button is
            // skipped on its own.
            if (this.playerInfo != null && this.lblInviteState != null)
            {
                // 是否已邀请
                bool isInvite = CSingleton<ClientMaster>.Singleton.MasterInfo.m_mapInvite.ContainsKey(this.playerInfo.RoleID);
                if (this.btnInvite != null)
                {
                    this.btnInvite.SetActive(!isInvite);
                }
                this.lblInviteState.text = isInvite ? Localization.Get("已邀请") : "";
            }
        }
    }
}
