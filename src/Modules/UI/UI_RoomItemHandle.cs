/*
 * A button in the room's quick-entry menu for one HandleType. InitInfo sets its sprite, label and
 * function-open key. Start, OnEnable and OnDisable register and unregister the button with
 * FuncOpenManager under that key. A click closes the quick-entry window and then, depending on the
 * type, opens another window directly, runs a coroutine that drives an async open, shows an
 * "unopened" tip, or asks for confirmation. Confirmed choices queue a window for the world screen
 * and broadcast a room quit.
 */
using UnityEngine;
using System.Collections;
using ClientData;
using System;
using Room;

namespace Modules.UI
{
    public class UI_RoomItemHandle : MonoBehaviour
    {
        [SerializeField]
        private UISprite itemBg;
        [SerializeField]
        private UILabel lblName;

        /// <summary>
        /// Filled with the lower-case HandleType name, so HandleType.Bag gives "s_bag". The result
        /// is both the sprite name and the localization key.
        /// </summary>
        private const string spriteNameFormat = "s_{0}";

        private GameObject mObj;
        public GameObject cachedGameObject
        {
            // Caches the GameObject on first access.
            get { return mObj == null ? mObj = gameObject : mObj; }
        }

        private HandleType currHandleType;
        public HandleType CurrentHandleType { get { return currHandleType; } }

        private eFuncOpenKey key;
        /// <summary>
        /// Set once Start has run. On first activation OnEnable runs before Start, so registration
        /// waits for Start.
        /// </summary>
        private bool started;

        /// <summary>
        /// Registers again what OnDisable unregistered; the first registration is Start's.
        /// </summary>
        void OnEnable()
        {
            if (started)
                FuncOpenManager.Singleton.UIRegisterBtn(key, cachedGameObject);
        }
        /// <summary>
        /// Unregisters using the key from the latest InitInfo, which should match the key
        /// registered in Start and OnEnable.
        /// </summary>
        void OnDisable()
        {
            FuncOpenManager.Singleton.UIUnRegisterBtn(key, cachedGameObject);
        }

        /// <summary>
        /// InitInfo must have run before Start so that the right key is registered.
        /// </summary>
        void Start()
        {
            UIEventListener.Get(cachedGameObject).onClick = this.OnClickObj;
            FuncOpenManager.Singleton.UIRegisterBtn(key, cachedGameObject);
            started = true;
        }

        public void InitInfo(HandleType handleType)
        {
            key = FuncOpenManager.Singleton.GetFunOpenKeyByHandleType(handleType);
            currHandleType = handleType;
            itemBg.spriteName = string.Format(spriteNameFormat, handleType.ToString().ToLowerInvariant());
            lblName.text = Localization.Get(itemBg.spriteName);
        }

        protected void OnClickObj(GameObject go)
        {         
            // The quick-entry window closes before any action, including those that only show a
            // tip or a confirmation box.
            UIManager.HideUIWnd(UIFlag.ui_quick_enter);
            switch (currHandleType)
            {
                case HandleType.Challenge:
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("is_GoToChallenge"), MsgOK_Challenge);
                    break;
                case HandleType.Friend:
                    UIManager.ShowUISync(UIFlag.ui_society);
                    break;
                case HandleType.Marry:
                    UIMessageMgr.ShowSystemUnopenedMsgTip();
                    break;
                case HandleType.Baby:
                    UIMessageMgr.ShowSystemUnopenedMsgTip();
                    break;
                case HandleType.StarSign:
                    UIManager.ShowUISync(UIFlag.ui_constellation, UIFlag.ui_waite_room);
                    break;
                case HandleType.Sprite:
                    OpenSpiritCultivateWnd();
                    break;
                case HandleType.Group:
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("is_GoToDanceGroup"), MsgOK_DanceGroup);
                    break;
                case HandleType.Mission:
                    UICoroutine.uiCoroutine.StartCoroutine(OpenTaskWnd());
                    break;
                case HandleType.Bag:
                    UICoroutine.uiCoroutine.StartCoroutine(RoomOpenBagWnd());
                    break;
                case HandleType.Honor:
                    UICoroutine.uiCoroutine.StartCoroutine(RoomOpenHonorWnd());
                    break;
                case HandleType.StarLight:
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("is_GoToStarLight"), MsgOK_StarLight);
                    break;
                case HandleType.WishingWell:
                    // Jumps through CommonFunJump with a fixed function id and the world window as
                    // the second argument.
                    CommonFunJump.Singleton.FunWndSkip(12,UIFlag.ui_world);
                    break;
                case HandleType.Mall:
                    UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_mall);
                    break;
            }
        }

        /// <summary>
        /// Opens the spirit cultivation window with a return window chosen by the current room
        /// model. Room models that are not listed open nothing.
        /// </summary>
        void OpenSpiritCultivateWnd()
        {
            switch (Common.AppInterface.RoomModule.GetRoom().EModel)
            {
                case eRoomModel.DanceGroup:
                    UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_cultivate, UIFlag.ui_dance_regiment);
                    break;
                case eRoomModel.SpiritCity:
                    // Spirit City also passes the spirit window in the extra trailing argument,
                    // unlike the other rooms.
                    UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_cultivate, UIFlag.ui_spirit, false, null, UIFlag.ui_spirit);
                    break;
                case eRoomModel.MarryRoom:
                    UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_cultivate, UIFlag.ui_marry_room);
                    break;
                case eRoomModel.Waite:
                case eRoomModel.IdolNoticeRoom:
                case eRoomModel.IdolPlayoffRoom:
                    UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_cultivate, UIFlag.ui_waite_room);
                    break;
                case eRoomModel.Japan:
                    UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_cultivate, UIFlag.ui_japan);
                    break;       
                case eRoomModel.Hawaii:
                    UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_cultivate, UIFlag.ui_hawaii);
                    break; 
                case eRoomModel.PartyRoom:
                    UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_cultivate, UIFlag.ui_yacht_partyroom);
                    break;
                case eRoomModel.CourtyardExternal:
                    UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_cultivate, UIFlag.ui_courtyard_external_main);
                    break;
                case eRoomModel.CourtyardInternal:
                    UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_cultivate, UIFlag.ui_courtyard_Internal_main);
                    break;
                case eRoomModel.IdolRoadWaitRoom:
                case eRoomModel.Guide_SpiritCity:
                case eRoomModel.CourtyardWait:
                default:
                    break;
            }
        }

        /// <summary>
        /// Steps the async open once per frame until it finishes, returning to the window picked by
        /// GetPreUIID.
        /// </summary>
        System.Collections.IEnumerator OpenTaskWnd()
        {
            System.Collections.IEnumerator itorWnd = UIManager.ShowUIAsync(UIFlag.ui_task, UIFlag.ui_task, GetPreUIID());
            while (itorWnd.MoveNext())
            { yield return null; }
        }

        /// <summary>
        /// Return window for the task and bag screens. Rooms other than dance group, spirit city
        /// and the waiting or idol rooms get none.
        /// </summary>
        UIFlag GetPreUIID()
        {
            eRoomModel roomModle = Common.AppInterface.RoomModule.GetRoom().EModel;
            UIFlag preUIID = UIFlag.none;
            if (roomModle == eRoomModel.DanceGroup)
            {
                preUIID = UIFlag.ui_dance_regiment;
            }
            else if (roomModle == eRoomModel.SpiritCity)
            {
                preUIID = UIFlag.ui_spirit;
            }
            else if (roomModle == eRoomModel.Waite
                || roomModle == eRoomModel.IdolNoticeRoom
                || roomModle == eRoomModel.IdolPlayoffRoom)
            {
                preUIID = UIFlag.ui_waite_room;
            }
            return preUIID;
        }

        public System.Collections.IEnumerator RoomOpenBagWnd()
        {
            // Marks the bag as opened from inside a room.
            UI_BagWnd.PayLoad payLoad = new UI_BagWnd.PayLoad();
            payLoad.isRoomEnter = true;

            System.Collections.IEnumerator itorWnd = UIManager.ShowUIAsync(UIFlag.ui_bag, UIFlag.ui_bag, GetPreUIID(), false, payLoad);
            while (itorWnd.MoveNext())
            { yield return null;  }
        }


        /// <summary>
        /// Opens the honor window with no return window or payload, stepping it once per frame.
        /// </summary>
        public System.Collections.IEnumerator RoomOpenHonorWnd()
        {
            System.Collections.IEnumerator itorWnd = UIManager.ShowUIAsync(UIFlag.ui_honor);
            while (itorWnd.MoveNext())
            { yield return null; }
        }

        /// <summary>
        /// Broadcasts the quit request; the room logic handles it elsewhere.
        /// </summary>
        void QuitRoom()
        {
            //退出房间
            Common.Messenger.Messenger.Broadcast(ClientRoom.QuitRoomFun);
        }

        void MsgOK_Challenge()
        {
            // The target window is queued before the quit, so the world screen can open it once
            // the room is left. The other two handlers follow the same order.
            UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_bulim_gather);
            QuitRoom();
        }

        void MsgOK_DanceGroup()
        {
            UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_dance_regiment);
            QuitRoom();
        }

        void MsgOK_StarLight()
        {
            UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_starlight_theatre);
            QuitRoom();
        }
    }
}
