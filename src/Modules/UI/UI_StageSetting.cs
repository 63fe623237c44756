/*
 * Shows the stage dance positions as sprites under stageParent. A free position is lit and
 * clickable; a position held by a role is hidden and can't be clicked. OnShowWnd reads the current
 * occupants from ClientWorld, and while the window is open the begin and end dance messages switch
 * one position at a time. Clicking a free position broadcasts a move to it and hides the window.
 */
using ClientData;
using Common.Messenger;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_StageSetting : UI_PopupWnd
    {
        [SerializeField] Transform stageParent;
        private int maxStageCount = 15;
        private List<UISprite> stagePosList = new List<UISprite>();

        public static void CreateUI()
        {
            UIManager.ShowUISync(UIFlag.ui_travel_world, UIFlag.ui_stage_setting);
        }

        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_stage_setting;
        }

        /// <summary>
        /// 注册消息
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<byte, bool>.AddListener("Str_BeginRoomDance", OnBeginRoomDance);
            Messenger<uint, byte>.AddListener("Str_EndRoomDance", OnEndRoomDance);
        }

        /// <summary>
        /// 移除消息
        /// </summary>
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<byte, bool>.RemoveListener("Str_BeginRoomDance", OnBeginRoomDance);
            Messenger<uint, byte>.RemoveListener("Str_EndRoomDance", OnEndRoomDance);
        }

        /// <summary>
        /// 显示UI
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // The position count comes from the number of children, so the default of 15 is
            // replaced on every show.
            maxStageCount = stageParent.childCount;
            for (int i = 0; i < maxStageCount; i++)
            {
                UISprite sprite = stageParent.GetChild(i).GetComponent<UISprite>();
                // A role ID of 0 at a position means the position is free.
                if (CSingleton<ClientWorld>.Singleton.GetDancePosRoleID((byte)i) == 0)
                {
                    sprite.spriteName = "stage_light";
                    sprite.GetComponent<BoxCollider>().enabled = true;
                }
                else
                {
                    sprite.spriteName = "stage_hide";
                    sprite.GetComponent<BoxCollider>().enabled = false;
                }
                // Naming each sprite by its index lets OnClickStage recover the position: child 4
                // is named "4", and a click on it broadcasts position 4.
                sprite.name = i.ToString();
                UIEventListener.Get(sprite.cachedGameObject).onClick = OnClickStage;
                stagePosList.Add(sprite);
            }
        }

        /// <summary>
        /// 开始舞台跳舞
        /// </summary>
        private void OnBeginRoomDance(byte pos, bool isOnHook)
        {
            // Positions beyond the list are ignored, so a message for an index with no sprite does
            // nothing.
            if (pos < stagePosList.Count)
            {
                stagePosList[pos].spriteName = "stage_hide";
                stagePosList[pos].GetComponent<BoxCollider>().enabled = false;
            }
        }

        /// <summary>
        /// 舞台跳舞结束
        /// </summary>
        private void OnEndRoomDance(uint roleId, byte pos)
        {
            // Same bounds check as OnBeginRoomDance; a valid position is lit and made clickable
            // again.
            if (pos < stagePosList.Count)
            {
                stagePosList[pos].spriteName = "stage_light";
                stagePosList[pos].GetComponent<BoxCollider>().enabled = true;
            }
        }

        /// <summary>
        /// 点击舞台位置
        /// </summary>
        private void OnClickStage(GameObject go)
        {
            // Parses the name set in OnShowWnd back into the position byte.
            byte pos = byte.Parse(go.name);
            Messenger<byte>.Broadcast("str_MoveToStagePos", pos);
            UIManager.HideUIWnd(UIID);
        }
    }
}
