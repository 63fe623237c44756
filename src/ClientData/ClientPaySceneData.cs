/*
 * Tracks a paid scene: its config and scene id come from the constructor, then entry time, invite
 * time and invited roles come from server data via Init.
 */
using System.Collections.Generic;
using JallaRa;

namespace ClientData
{
    public class ClientPaySceneData
    {
        public Item_t_scene_pay configData;
        public uint sceneID;
        public uint enterTime;
        public uint invitedTime;

        public List<uint> inviteRoleList = new List<uint>();
        public ClientPaySceneData(Item_t_scene_pay config)
        {
            configData = config;
            sceneID = config.f_SceneID;
        }

        public void Init(WorldTourPerPayScene data)
        {
            enterTime = data.m_nEnterTime;
            invitedTime = data.m_nInvitedTime;
            // Holds the same list object as data, not a copy.
            inviteRoleList = data.m_setInviteRole;
        }
    }
}
