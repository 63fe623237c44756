/*
 * Shows a popup of dance stage slots and keeps them in step with changes to bless positions. When
 * the window opens, each child of stageParent except PatronSaintPos is either lit and clickable or
 * hidden with its collider disabled. Which one depends on whether the dance regiment already has a
 * role at the position parsed from the child's name. Add and remove messages then toggle the same
 * slots by index. A click broadcasts the chosen position and closes the window.
 */
using ClientData;
using Common.Messenger;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_DanceStageSetting : UI_PopupWnd
    {

        int maxStageCount = 15;
        List<UISprite> stagePosList = new List<UISprite>();


        [SerializeField]
        Transform stageParent;


        public static void CreateUI()
        {
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dance_stage_setting);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance_stage_setting;
        }


        public override void RegisterMessage()
        {
            base.RegisterMessage();

            // These listeners must match RemoveMessage exactly, by message name and handler, so
            // that a hidden window stops reacting to bless updates.
            Messenger<uint, byte>.AddListener("SyncAddBlessPlayer", OnBeginRoomDance);
            Messenger<uint,byte>.AddListener("UISyncRemoveBlessPlayer",OnEndRoomDance);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<uint, byte>.RemoveListener("SyncAddBlessPlayer", OnBeginRoomDance);
            Messenger<uint,byte>.RemoveListener("UISyncRemoveBlessPlayer", OnEndRoomDance);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // The count covers every child, PatronSaintPos included, so the capacity check in
            // OnClickStage compares against that total.
            maxStageCount = stageParent.childCount;

            for (int i = 0;i < maxStageCount;i++)
            {
                var stage = stageParent.GetChild(i).GetComponent<UISprite>();

                if(stage.name != "PatronSaintPos")
                {
                    // If the name does not parse as a byte, the position is 0.
                    byte.TryParse(stage.name, out byte pos);

                    if (CSingleton<ClientDanceRegiment>.Singleton.GetDancePosIsHaveRole(pos))
                    {
                        stage.spriteName = "stage_hide";
                        stage.GetComponent<BoxCollider>().enabled = false;
                    }
                    else
                    {
                        stage.spriteName = "stage_light";
                        stage.GetComponent<BoxCollider>().enabled = true;
                    }

                    UIEventListener.Get(stage.cachedGameObject).onClick = OnClickStage;

                    stagePosList.Add(stage);
                }


            }
        }


        void OnBeginRoomDance(uint roleId,byte pos)
        {
            // The position indexes stagePosList directly, so list order must match the numeric
            // child names. A position past the end, such as 20 with 14 slots, is ignored.
            if(pos < stagePosList.Count)
            {
                stagePosList[pos].spriteName = "stage_hide";
                stagePosList[pos].GetComponent<BoxCollider>().enabled = false;
            }
        }

        void OnEndRoomDance(uint roleId, byte pos)
        {
            if (pos < stagePosList.Count)
            {
                stagePosList[pos].spriteName = "stage_light";
                stagePosList[pos].GetComponent<BoxCollider>().enabled = true;
            }
        }

        private void OnClickStage(GameObject go)
        {
            // A click is accepted only while fewer blessings are recorded than maxStageCount.
            // Otherwise a localized tip appears and the window stays open.
            if(CSingleton<ClientDanceRegiment>.Singleton.CurrBlessData.Count < maxStageCount)
            {
                byte.TryParse(go.name, out byte pos);

                Messenger<byte>.Broadcast("LocalPlayerGoToBless", pos);

                UIManager.HideUIWnd(UIID);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("暂时没有赐福位置，稍后再试哦!"));
            }
        }

    }


    public class DanceGroupBaseWndExtend
    {
        public int topIndex =0;
        public int tagIndex = 1;
    }

}
