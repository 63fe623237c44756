/*
 * Fills the master panel once in Start from the ClientMaster singleton's MasterInfo. It sets the
 * name, level, content text and the master's like count, then adds one cell per m_mapPlayer entry
 * under the grid. Awake only wires the enter button, which opens the master info window.
 */
using System.Collections.Generic;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UIMasterCtrl : MonoBehaviour
    {
        [SerializeField] private UILabel labelMasterName;
        [SerializeField] private UILabel labelMasterLevel;
        [SerializeField] private UILabel labelMasterPrise;
        [SerializeField] private UIGrid grid;
        [SerializeField] private GameObject cellPrefab;
        [SerializeField] private UILabel labelConent;
        [SerializeField] private GameObject btnEnter;

        private void Awake()
        {
            UIEventListener.Get(btnEnter).onClick = OnClickEnter;
        }
        private void Start()
        {
            MasterInfo info = CSingleton<ClientMaster>.Singleton.MasterInfo;
            labelMasterName.text = info.m_strName;
            labelMasterLevel.text = $"Lv.{info.m_nLevel}";

            labelConent.text = info.m_strContent;
            // Indexes m_mapPlayer by m_nMasterRoleID, so the master's own role must be present in
            // the map or the lookup throws KeyNotFoundException.
            labelMasterPrise.text = info.m_mapPlayer[info.m_nMasterRoleID].m_nBase.m_nBeLike.ToString();

            // 排个序，leader优先
            List<uint> keys = new List<uint>();
            // The master's ID goes first and the loop skips it, so the master cell is always the
            // first child. For example, keys {7, 3, 9} with master 9 give 9, 7, 3, with the rest
            // in dictionary enumeration order.
            keys.Add(info.m_nMasterRoleID);
            foreach (uint key in info.m_mapPlayer.Keys)
            {
                if (key != info.m_nMasterRoleID)
                {
                    keys.Add(key);
                }
            }

            foreach (uint index in keys)
            {
                MasterPlayer player = info.m_mapPlayer[index];
                
                GameObject obj = NGUITools.AddChild(grid.gameObject, cellPrefab);
                UI_Cell_MasterPlayer cell = obj.GetComponent<UI_Cell_MasterPlayer>();
                // The last argument is true only for the master's cell, so only that cell shows
                // the leader marker.
                cell.Show(player.m_nBase.basePlayer.m_nRoleID,(Sex_Type)player.m_nBase.basePlayer.m_nSex, player.m_nBase.basePlayer.m_nHeadFrame,
                    player.m_nBase.basePlayer.m_strName,
                    index == info.m_nMasterRoleID);
            }

            // Runs after all AddChild calls so the grid lays out every cell in the ordered
            // sequence.
            grid.Reposition();
        }

        private void OnClickEnter(GameObject go)
        {
            UI_MasterInfoWnd.CreateUI(UIFlag.ui_personal_info_new);
        }
    }
}
