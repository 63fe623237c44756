/*
 * Reports whether the player's role level reaches the opening level of at least one free-activity
 * config entry; a missing or empty config gives false, and the first entry that qualifies ends the
 * scan with true.
 */
using Network;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;
using LitJson;
using System.Collections.Generic;
using Modules.UI;

public class ClientReward : CSingleton<ClientReward>
{

    public bool check()
    {
        List<Item_t_freeactivity_new> freeactivity_news = Config_t_freeactivity_new.Singleton.GetItems();
        if (freeactivity_news == null || freeactivity_news.Count == 0)
        {
            return false;
        }
        for (byte i = 0; i < freeactivity_news.Count; i++)
        {
            if (ClientPlayer.Singleton.RoleInfo.Level >= FuncOpenManager.Singleton.GetNeedRoleLevelByActivityID((eFuncOpenKey)freeactivity_news[i].f_id))
            {
                return true;
            }
        }
        return false;
    }
    
}
