/*
 * FamilySendListExData only pairs an exchange id with a sex type. UI_PlayerModelShow.Show finds
 * the first liuxinyu activity config row whose activity matches the given id. It parses that row's
 * show items for the player's sex and keeps only Equip-type items. It then draws the player's
 * character model wearing them on m_CharacterTextureCtrl.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

public class FamilySendListExData
{
    public uint exchangeId;
    public ClientData.Sex_Type sexType;
}

public class UI_PlayerModelShow : MonoBehaviour
{
    public UICharacterTextureCtrl m_CharacterTextureCtrl;
    
    public Item_t_activity_liuxinyu m_Config;
    public Item_t_activity_liuxinyu Config { get { return m_Config; } }

    void Start()
    {

    }

    public void Show(uint configID)
    {
        Item_t_activity_liuxinyu[] configs = Config_t_activity_liuxinyu.Singleton.Array;
        for (int i = 0; i < configs.Length; i++)
        {
            // When no row matches, m_Config keeps its earlier value, which may be null.
            if (configs[i].f_activity == configID)
            {
                m_Config = configs[i];
                break;
            }
        }

        // A male role uses the male show items; any other sex value uses the female list.
        List<JallaRa.RewardItemElem> rewardItemElems = GameHelper.ParseRewardItems(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == (byte)ClientData.Sex_Type.ST_Male ? Config.f_MaleShowItem : Config.f_FeMaleShowItem);
        List<ClientData.ClientItemData> list = new List<ClientData.ClientItemData>();
        for (int i = 0, count = rewardItemElems.Count; i < count; i++)
        {
            Item_t_item cfg = Config_t_item.Singleton.GetConfig(rewardItemElems[i].m_nItemID);
            // Items missing from the item config, or not of Equip type, are skipped.
            if (cfg != null && cfg.f_Type1 == (byte)(ItemType.Equip))
            {
                ClientData.ClientItemData item = ClientData.ClientItemData.CreateItem(rewardItemElems[i].m_nItemID);
                list.Add(item);
            }
        }
        GameHelper.ShowSelfCharacterModelID(m_CharacterTextureCtrl, list, false);
    }
}
