/*
 * One row of the world NPC or guide list. Reset(Item_t_world_guide) stores the guide, fills the
 * task, NPC or timed-task layout by f_type, and for NPC guides calls Reset(Item_t_world_npc).
 * Because of that call, the NPC overload's labels depend on whether a guide is already set. A
 * click in an IWorldWideRoom either makes the sitting player stand up, talks to the NPC, or walks
 * to the guide's position. Puzzle NPCs also register a red point.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using ClientData;
using JallaRa;
using Common;
using Room;

namespace Modules.UI
{
    public class UI_Cell_NPCInfo : UI_BaseWidget, ILittleRedPointable
    {
        [SerializeField]
        UISprite m_BtnGo;

        [SerializeField]
        private UISprite m_spriteIcon;

        [SerializeField]
        private UILabel m_labelName;

        [SerializeField]
        private UILabel m_labelDescription;

        [SerializeField]
        private GameObject m_ObjNpc;

        [SerializeField]
        private GameObject m_ObjTask;

        [SerializeField]
        private GameObject m_ObjTimeTask;

        [SerializeField]
        private UILabel m_labelTaskName;

        [SerializeField]
        private UILabel m_labelTimeTaskName;

        [SerializeField]
        private UILabel m_labelTimeTaskDes;

        private Item_t_world_npc m_npcConfig;
        private Item_t_world_guide m_guideConfig;

        /// <summary>
        /// The icon sprite if it is assigned, otherwise the go button. It is both the click target
        /// and the anchor of the red point.
        /// </summary>
        private UIWidget m_Widget { get { return m_spriteIcon != null ? m_spriteIcon : m_BtnGo; } }

        private void Start()
        {
            UIEventListener.Get(m_Widget.gameObject).onClick = OnClickSelf;
        }

        private void OnClickSelf(GameObject go)
        {
            RoomBase room = AppInterface.RoomModule.GetRoom();
            if (room == null) return;

            IWorldWideRoom argRoom = room as IWorldWideRoom;
            if (argRoom != null)
            {
                // While the player is sitting, a click only sends the stand-up message, so a
                // second click is needed to act.
                if (room.LocalPlayer.IsSitDownIng)
                {
                    room.LocalPlayer.SendMsgStandUp();
                    return;
                }

                // A null guide means the row was set only through the NPC overload. Guide type 1
                // also goes to the NPC.
                if (m_guideConfig == null || (m_guideConfig != null && m_guideConfig.f_type == 1)) //NPC类型
                {
                    argRoom.TrySpeakToNPC(m_npcConfig);
                }
                else if (m_guideConfig != null && !string.IsNullOrEmpty(m_guideConfig.f_position))
                {
                    // f_position holds three invariant-culture floats separated by commas, so
                    // "1.5,0,-3" becomes (1.5, 0, -3). Fewer than three parts throws.
                    string[] vecArray = m_guideConfig.f_position.Split(',');
                    float x = float.Parse(vecArray[0], CultureInfo.InvariantCulture);
                    float y = float.Parse(vecArray[1], CultureInfo.InvariantCulture);
                    float z = float.Parse(vecArray[2], CultureInfo.InvariantCulture);
                    Vector3 position = new Vector3(x, y, z);
                    argRoom.TryMoveToPos(position);
                }
            }
            else
            {
                Debug.Log("This is not a japan room.");
            }
        }

        public void Reset(Item_t_world_npc config)
        {
            m_npcConfig = config;

            // f_NpcSex 0 picks the first colour (31,159,242). Any other value picks the second
            // (255,88,207).
            Color32 backgroudColor =
                config.f_NpcSex == 0u ? new Color32(31, 159, 242, 255) :
                new Color32(255, 88, 207, 255);

            if (m_spriteIcon != null)
            {
                m_spriteIcon.spriteName = config.f_Npclist_Icon;
            }
            // When a guide is set, the name label shows the NPC description in white and the
            // description label is emptied. Otherwise the name is shown in the sex colour with the
            // description below it.
            m_labelName.text = m_guideConfig != null ?  config.f_Npclist_Desc : config.f_NpcName;
            m_labelName.color = m_guideConfig != null ? new Color32(255, 255, 255, 255) : backgroudColor;
            m_labelDescription.text = m_guideConfig != null ? "" : config.f_Npclist_Desc;

            // Only puzzle NPCs register with the red-point manager.
            if (IsPuzzle())
            {
                LittleRedPointManager.Singleton.Register(this);
            }
        }

        public void Reset(Item_t_world_guide config,bool isInFireworkTime = false)
        {
            // Stored before the switch so the nested NPC Reset in case 1 sees it.
            m_guideConfig = config;

            switch (config.f_type)
            {
                case 0: //任务
                {
                    m_labelTaskName.text = config.f_EventDes;
                    RefreshTimeTaskButton(true);
                    break;
                }
                case 1: //NPC
                {
                    // f_index must be a plain unsigned integer, or uint.Parse throws.
                    uint npcid = uint.Parse(config.f_index);
                    Reset(Config_t_world_npc.Singleton.GetWorldNpc(npcid));
                    RefreshTimeTaskButton(true);
                    break;
                }
                case 2: //限时
                {
                    m_labelTimeTaskName.text = config.f_EventDes;
                    m_labelTimeTaskDes.text = Localization.Get("暂未开始");
                    // The timed type shows the go button only during firework time. Otherwise it
                    // shows the description label. Types other than 0, 1 and 2 change no text and
                    // leave all three layout objects hidden.
                    RefreshTimeTaskButton(isInFireworkTime);
                    break;
                }
            }

            m_ObjNpc.SetActive(config.f_type == 1);
            m_ObjTask.SetActive(config.f_type == 0);
            m_ObjTimeTask.SetActive(config.f_type == 2);
        }

        /// <summary>
        /// The go button and the time-task description are always toggled opposite each other.
        /// Without a go button nothing changes.
        /// </summary>
        public void RefreshTimeTaskButton(bool show)
        {
            if (m_BtnGo != null)
            {
                m_BtnGo.gameObject.SetActive(show);
                m_labelTimeTaskDes.gameObject.SetActive(!show);
            }
        }

        /// <summary>
        /// Yields at most one red point, offset (25, 25) from m_Widget, and only for puzzle NPCs.
        /// UI_FashionPuzzleWnd.CanLightSomeCell decides whether it is lit.
        /// </summary>
        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            if (IsPuzzle())
                yield return new LittleRedPoint(eFuncOpenKey.None, m_Widget, new Vector3(25, 25), UI_FashionPuzzleWnd.CanLightSomeCell);
        }

        /// <summary>
        /// Splits f_NpcFunction on '|' and drops empty entries, so "a||b" yields a and b. The
        /// result is true if any entry equals PuzzleType's string form. It needs m_npcConfig, which
        /// is set only through the NPC overload.
        /// </summary>
        public bool IsPuzzle()
        {
            return Array.Exists(m_npcConfig.f_NpcFunction.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries), s => s == UI_NPCDialogWnd.PuzzleType.ToString());
        }
    }
}
