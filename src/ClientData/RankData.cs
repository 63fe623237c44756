/*
 * Prepares the rank hall display: GeneralItemData pairs a character model with one ranked player's
 * info and a pooled head billboard. Platform holds a billboard that shows a rank type. RankData
 * turns a rank hall result message into one list per rank type, creating a character for every
 * listed player. Billboards come from and return to the shared BillboardUI, and Dispose both
 * recycles the billboard and destroys the character.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa;
using ClientData;
using JallaRa.Network.Utility;
using NewPlayer;

namespace ClientData
{
public class GeneralItemData
{
    public NewPlayer.Player character;
    public CRankPlayerInfo otherRoleInfo = null;

    private Modules.UI.UI_Billboard_CharacterTop characterTopUI = null;

    public void ShowTopUI(Camera cam)
    {
        // A new billboard is fetched only when both camera and character exist; otherwise a
        // billboard fetched by an earlier call is reused.
        if (null != cam && null != character)
        {
            characterTopUI = Common.AppInterface.GUIModule.BillboardUI.GetCharacterTopUI(character.BipHead, cam);
        }

        // The billboard is filled from the player's info, so nothing is shown until otherRoleInfo
        // is set; the two zero arguments are passed as they stand.
        if (null != characterTopUI && null != otherRoleInfo)
        {
            var info = otherRoleInfo.m_Info;
            var param = new Modules.UI.CharacterTopParam(info.m_nRoleID, (Sex_Type)info.m_nSex, info.m_strName, info.m_nLev, 
            info.m_nVipLev, info.m_bHideVIP, info.m_nDanceGroupId, info.m_strDanceGroupName, 0, 0, info.m_nNameColor);
            characterTopUI.Show(param);
        }
    }

    /// <summary>
    /// Returns the billboard to the pool and clears the reference, so repeated calls do nothing.
    /// </summary>
    void DestroyTopUI()
    {
        if (characterTopUI != null)
        {
            Common.AppInterface.GUIModule.BillboardUI.RecycleCharacterUI(characterTopUI);
            characterTopUI = null;
        }
    }
    public void Dispose()
    {
        DestroyTopUI();
        // The character is destroyed after its billboard is recycled, and the reference is then
        // cleared.
        if (character != null)
            character.Destroy();
        character = null;
    }
}

public class Platform
{
    public ERankType rankType;

    private Modules.UI.UI_Billboard_PlatformTop platformTopUI = null;

    public void ShowPlatTopUI(Camera cam, Transform targetTrans)
    {
        if (null != cam)
        {
            // The billboard is anchored to targetTrans and uses cam; without a camera an earlier
            // billboard is reused.
            platformTopUI = Common.AppInterface.GUIModule.BillboardUI.GetPlatformTop(targetTrans, cam);
        }

        if (null != platformTopUI)
        {
            platformTopUI.Show(rankType);
        }
    }

    public void DestroyTopUI()
    {
        if (null != platformTopUI)
        {
            Common.AppInterface.GUIModule.BillboardUI.RecyclePlatformTopUI(platformTopUI);
            platformTopUI = null;
        }
    }

    public void ActiveTopUI(bool isopen)
    {
        if (null != platformTopUI)
        {
            // Runs only while this platform holds a billboard, and calls the BillboardUI module
            // without passing platformTopUI.
            Common.AppInterface.GUIModule.BillboardUI.SetParentRootActive(isopen);
        }
    }
}

public class RankData
{
    public Dictionary<ERankType, List<GeneralItemData>> generalItemDataDic = new Dictionary<ERankType, List<GeneralItemData>>();
    /// <summary>
    /// Disposes every entry of every list before emptying the dictionary, which recycles billboards
    /// and destroys characters.
    /// </summary>
    private void ClearData()
    {
        foreach (var collection in generalItemDataDic)
        {
            for (int i = 0, count = collection.Value.Count; i < count; i++)
            {
                collection.Value[i].Dispose();
            }
        }
        generalItemDataDic.Clear();
    }

    public void InitImageShowDataList(GameMsg_S2C_GetRankHallResult msg)
    {
        // Only the dictionary is emptied here; the disposing of entries happens in ClearData.
        generalItemDataDic.Clear();
        List<CRankRowInfo> tempList = msg.m_listRowInfo;
        if (tempList != null)
        {
            for (int i = 0, count = tempList.Count; i < count; i++)
            {
                CRankRowInfo rankRow = tempList[i];
                // Null rows are skipped and add no key.
                if (rankRow != null)
                {
                    List<GeneralItemData> list = new List<GeneralItemData>();
                    List<CRankPlayerInfo> allotherRoleInfoList = rankRow.m_listPlayersInfo;
                    for (int j = 0, count2 = allotherRoleInfoList.Count; j < count2; j++)
                    {
                        var modelId = allotherRoleInfoList[j].m_ModelID;
                        // Every player's character gets the same five action names.
                        List<string> listActionPath = new List<string>();
                        listActionPath.Add("daiji");
                        listActionPath.Add("xiuxian_01");
                        listActionPath.Add("xiuxian_03");
                        listActionPath.Add("xiuxian_04");
                        listActionPath.Add("daiji_fly");
                        NewPlayer.Player character = new NewPlayer.Player(modelId, listActionPath);
                        GeneralItemData data = new GeneralItemData();
                        data.character = character;
                        data.otherRoleInfo = allotherRoleInfoList[j];
                        list.Add(data);
                    }

                    // Dictionary.Add throws ArgumentException if two rows carry the same m_nType.
                    generalItemDataDic.Add((ERankType)rankRow.m_nType, list);
                }
            }
        }
    }
}
}
