/*
 * Shows the parachuting result: the coin count passed in as window data, and the texture of a
 * worldwide-room NPC. CreateUI hands the count to the UI manager as extra data, OnShowWnd formats
 * it and looks up the NPC, and OnDestroy tells that NPC it has finished speaking.
 */
using UnityEngine;
using Room;

namespace Modules.UI
{
    public class UI_HawaiiParachutingResult : UI_PopupWnd
    {
        [SerializeField] UILabel            lblContent;
        [SerializeField] UITexture          txNPC;

        private JapanNPC                    m_npc;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_hawaii_parachuting_result;
        }

        public static void CreateUI(ushort count)
        {
            UIManager.ShowUISync(UIFlag.ui_travel_world, UIFlag.ui_hawaii_parachuting_result, UIFlag.none, false, count);
        }
        
        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData.ExData != null)
            {
                // ExData is unboxed as the ushort given to CreateUI; a boxed value of any other
                // type would throw here.
                ushort count = (ushort)wndData.ExData;
                lblContent.text = string.Format(Localization.Get("收集了{0}枚彩虹币！"), count);
            }

            IWorldWideRoom room = Common.AppInterface.RoomModule.GetRoom() as IWorldWideRoom;
            if (room == null)
            {
                Debug.LogError("This is not a worldwide room");
                return;
            }

            Item_t_world_npc npcCfg = null;
            // There is no early exit: if several entries have NpcID 202 the last one is used, and
            // if none does, npcCfg stays null.
            foreach (var cfg in Config_t_world_npc.Singleton.Array)
            {
                if (cfg.f_NpcID == 202)
                {
                    npcCfg = cfg;
                }
            }
            JapanNPC npc = room.FindNPC(npcCfg);
            if (npc)
            {
                // Kept only so that OnDestroy can call OnSpeakFinished on the same NPC.
                m_npc = npc;
                txNPC.mainTexture = npc.Texture;
            }
            else
            {
                Debug.LogError("Cann't find worldwide npc...");
            }
        }

        void OnDestroy()
        {
            if (m_npc != null)
            {
                m_npc.OnSpeakFinished();
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }
    }
}
