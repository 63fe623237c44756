/*
 * Shows the dialog for a world-map NPC. Create passes the NPC's config row as the window data;
 * OnShowWnd reads it back, fills the name and dialogue, rebuilds the function buttons from the
 * row's '|'-separated index list and looks up the NPC in the current room for its portrait. Each
 * button is named after its function index, so a click turns the name back into an index, finds
 * the function row and dispatches on it in OpenNPCFunction. Some functions only send a request,
 * and the reply comes back through the Messenger events registered in RegisterMessage. Closing
 * plays the hide animation first, and the window closes from its OnHide callback.
 */
using Common.Messenger;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UIMgr = Modules.UI.UIManager;
using ClientData;
using JallaRa.Network.Utility;
using Modules.UI;
using Room;


namespace Modules.UI
{
    /// <summary>
    /// Npc对话窗口
    /// </summary>
	public class UI_NPCDialogWnd : UI_AutoSortDepthWnd,ILittleRedPointable
   {
       [UnityEngine.SerializeField] private GameObject m_btnFullscreen;         //关闭按钮
       [UnityEngine.SerializeField] private BackAndForthWindow m_animDialog;    //播放动画
       [UnityEngine.SerializeField] private UILabel m_labelNPCName;             //NPC名称
       [UnityEngine.SerializeField] private UILabel m_labelContent;             //NPC对话
       [UnityEngine.SerializeField] private GameObject m_objFunction;           //功能按钮预删体
       [UnityEngine.SerializeField] private UIGrid m_grid;                      //功能菜单列表
       [UnityEngine.SerializeField] private UITexture m_texture;                // npc 头像
       /// <summary>
       /// 相应的紅點的 模块
       /// </summary>
       public static uint PuzzleType = 3;

       [UnityEngine.SerializeField] private UITextureEx labelBg;
       /// <summary>
       /// Set from the window data in OnShowWnd; read by Reset, ResetFunctions and the dance invite
       /// case.
       /// </summary>
       Item_t_world_npc m_config;
       /// <summary>
       /// Kept only so OnDestroy can tell the NPC that its speech is finished; it stays null when
       /// the room lookup fails.
       /// </summary>
       JapanNPC m_npc;
       /// <summary>
       /// Remembered when the exchange list is requested, because OnGetExchangeListRes receives
       /// only a result code and needs this to open the right exchange window.
       /// </summary>
       JallaRa.EWorldTourExchangeType m_CurrExchangeType;
       /// <summary>
       /// Filled only when the button with index 6 is built, so the count reply handler checks it
       /// for null.
       /// </summary>
       UILabel lblCount;
       GameObject objCount;

       /// <summary>
       /// The NPC row travels as the window's extra data, and OnShowWnd casts it back to
       /// Item_t_world_npc.
       /// </summary>
       public static void Create(Item_t_world_npc npc)
       {
           UIManager.ShowUISync(UIFlag.ui_travel_world, UIFlag.ui_npc_dialog, UIFlag.none, false, npc, UIFlag.none);
       }

       /// <summary>
       /// Linear scan of the function table that returns the first row whose index matches, or
       /// null; callers log a missing index and skip it.
       /// </summary>
       static Item_t_world_npc_function GetFuncConfig(int id)
       {
           foreach (Item_t_world_npc_function config in Config_t_world_npc_function.Singleton.Array)
           {
               if (config.f_Index == id)
               {
                   return config;
               }
           }
           return null;
       }

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_npc_dialog; }
        }

        protected override void Awake()
        {
            base.Awake();
            UIEventListener.Get(m_btnFullscreen).onClick = OnClickFullscreen;
        }
        /// <summary>
        /// Starts the hide animation and then sets OnHide to Close, so the window closes after the
        /// animation rather than at once. The argument is not used, which lets OnCloseNpcDialog
        /// pass null.
        /// </summary>
        private void OnClickFullscreen(GameObject go)
        {
            m_animDialog.Hide();
            m_animDialog.OnHide = Close;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            labelBg.SetMainTexture("SpiritImage", "dialog_back", true, false, false);
            // The extra data must be an Item_t_world_npc; a different type makes this cast throw.
            m_config = (Item_t_world_npc)wndData.ExData;
            m_animDialog.Show();
            // Reset reads m_config, so it has to run after the assignment above.
            Reset();
        }
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Each listener added here is removed in RemoveMessage under the same name and
            // handler.
            Messenger<uint>.AddListener("WorldTourGetExchangeListRes", OnGetExchangeListRes);
            Messenger.AddListener("Str_GetParachutingCountRes", OnGetParachutingCountRes);
            Messenger.AddListener("Str_BeginParachutingRes", OnBeginParachutingRes);
            Messenger.AddListener("Str_OnCloseNpcDialog", OnCloseNpcDialog);
        }
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint>.RemoveListener("WorldTourGetExchangeListRes", OnGetExchangeListRes);
            Messenger.RemoveListener("Str_GetParachutingCountRes", OnGetParachutingCountRes);
            Messenger.RemoveListener("Str_BeginParachutingRes", OnBeginParachutingRes);
            Messenger.RemoveListener("Str_OnCloseNpcDialog", OnCloseNpcDialog);
        }


        void Reset()
        {
            m_labelNPCName.text = m_config.f_NpcName;
            m_labelContent.text = m_config.f_NpcDialogue;

            ResetFunctions();
            ResetNPCPhoto();
        }

        void ResetNPCPhoto()
        {
            // When the current room is not an IWorldWideRoom, this logs and returns, and the
            // portrait and m_npc keep their previous values.
            Room.IWorldWideRoom room = Common.AppInterface.RoomModule.GetRoom() as Room.IWorldWideRoom;
            if (room == null)
            {
                Debug.LogError("This is not a worldwide room");

                return;
            }
            JapanNPC npc = room.FindNPC(m_config);
            // Unity's object-to-bool conversion is false both for null and for a destroyed NPC.
            if (npc)
            {
                m_npc = npc;

                m_texture.mainTexture = npc.Texture;
            }
            else
            {
                Debug.LogError("Cann't find worldwide npc...");
            }
        }

        private void OnDestroy()
        {
            if (m_npc != null)
            {
                m_npc.OnSpeakFinished();
            }
        }
        void ResetFunctions()
        {
            // Buttons left under the grid from an earlier npc are hidden first, and only the
            // indices this npc lists are activated again.
            foreach (Transform child in m_grid.transform)
            {
                child.gameObject.SetActive(false);
            }
            // RemoveEmptyEntries drops gaps, so "1|2||6" yields "1", "2" and "6". Entries that are
            // not integers, or have no row in the function table, are logged and skipped.
            string[] splitIDs = m_config.f_NpcFunction.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string id in splitIDs)
            {
                int result;
                if (int.TryParse(id, out result))
                {
                    Item_t_world_npc_function funcConfig = GetFuncConfig(result);
                    if (funcConfig != null)
                    {
                        ResetFuncButton(funcConfig);
                    }
                    else
                    {
                        Debug.Log("npc function index is not found in [t_world_npc_function], index: " + id);
                    }
                }
                else
                {
                    Debug.Log("npc function index is not a int, index: " + id);
                }
            }
            // Lays out the grid again after buttons have been activated or deactivated.
            m_grid.Reposition();
        }

        /// <summary>
        /// Reuses the grid child whose name equals the function index, or clones the button prefab
        /// and gives it that name. OnClickFuncButton and GetLittleRedPoint both locate buttons by
        /// this name.
        /// </summary>
        void ResetFuncButton(Item_t_world_npc_function funcConfig)
        {
            string index = funcConfig.f_Index.ToString();
            Transform trans = m_grid.transform.Find(index);
            if (trans == null) //不存在直接添加
            {
                trans = NGUITools.AddChild(m_grid.gameObject, m_objFunction).transform;
                trans.name = index;
            }

            UISprite uiSprite = trans.GetComponent<UISprite>();
            // The prefab must contain a child named "_@Label" with a UILabel.
            UILabel uiLabel = trans.Find("_@Label").GetComponent<UILabel>();
            uiSprite.spriteName = funcConfig.f_Icon;
            uiLabel.text = funcConfig.f_Name;

            // 添加事件
            UIEventListener.Get(trans.gameObject).onClick = OnClickFuncButton;
            trans.gameObject.SetActive(true);
            // For the parachuting button, the count badge stays hidden until
            // OnGetParachutingCountRes fills in the remaining count and shows it.
            if (funcConfig.f_Index == 6)
            {
                objCount = trans.Find("Tips").gameObject;
                objCount.SetActive(false);
                lblCount = trans.Find("Tips/_@Count").GetComponent<UILabel>();

                // 获取跳伞剩余次数
                CSingleton<ClientWorld>.Singleton.SendMsgGetParachutingCount();
            }
        }
        /// <summary>
        /// Parses the button's name back into a function index; a name that is not an integer is
        /// ignored.
        /// </summary>
        void OnClickFuncButton(GameObject go)
        {
            int id;
            if (!int.TryParse(go.name, out id))
            {
                return;
            }

            Item_t_world_npc_function funcConfig = GetFuncConfig(id);
            if (funcConfig != null)
            {
                OpenNPCFunction(funcConfig);
            }
            else
            {
                Debug.Log("npc function index is not found in [t_world_npc_function], index: " + id);
            }
        }

        /// <summary>
        /// 打開某一個功能
        /// </summary>
        /// <param name="funcConfig"></param>
        public void OpenNPCFunction(Item_t_world_npc_function funcConfig)
        {
            // Only indices 1 to 17 are handled. A row with any other index passes GetFuncConfig
            // but throws InvalidOperationException here.
            switch (funcConfig.f_Index)
            {
                case 1: // 时尚商店
                    UI_MallWnd.Create(UIFlag.none, UIFlag.ui_npc_dialog);
                    break;
                case 2: // 樱花币兑换
                    m_CurrExchangeType = JallaRa.EWorldTourExchangeType.EWorldTourExchangeType_Sakura;
                    CSingleton<ClientWorld>.Singleton.Send_WorldTour_GetExchangeList((byte)m_CurrExchangeType);
                    break;
                case 3: // 时尚拼图
                    UI_FashionPuzzleWnd.Create();
                    break;
                case 4: // 碎片兑换
                    UI_FragmentExchangeWnd.Create();
                    break;
                case 5: // 碎片赠送
                    UI_FragmentPresentWnd.Create();
                    break;
                case 6: // 跳伞
                    // Uses the locally stored count. When it is above zero, the begin request is
                    // sent, and OnBeginParachutingRes opens the parachuting window and hides this
                    // one.
                    if (CSingleton<ClientWorld>.Singleton.LeftParachutingCount > 0)
                    {
                        CSingleton<ClientWorld>.Singleton.SendMsgBeginParachuting();
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("您没有跳伞次数了！"));
                    }
                    break;
                case 7: // 彩虹币兑换
                    m_CurrExchangeType = JallaRa.EWorldTourExchangeType.EWorldTourExchangeType_Rainbow;
                    CSingleton<ClientWorld>.Singleton.Send_WorldTour_GetExchangeList((byte)m_CurrExchangeType);
                    break;
                case 8: // 摩天轮
                    // Acts only when the difference is at least 60. For example, 1000 - 950 = 50
                    // does nothing and shows no message, while 1000 - 940 = 60 broadcasts the
                    // sit-down event and hides this window.
                    if (CSingleton<ClientPlayer>.Singleton.SavedServerTime - CSingleton<ClientParty>.Singleton.LastSkyWheelTime >= 60)
                    {
                        Messenger.Broadcast(Room.PartyRoom.PartyRoomSitDownSkyWheel);
                        UIMgr.HideUIWnd(UIID);
                    }
                    break;
                case 9: // 直升机跳转
                    Messenger.Broadcast(Room.PartyRoom.PartyRoomSitDownCopter);
                    UIMgr.HideUIWnd(UIID);
                    break;
                case 10: // 钓鱼说明介绍
                    UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.Fishing, UIFlag.none);
                    UIMgr.HideUIWnd(UIID);
                    break;
                case 11: // 鱼缸
                    UI_FishingCatchWnd.Create();
                    break;
                case 12: // 鱼图鉴
                    UI_FishingHandbookWnd.Create();
                    break;             
                case 13: // 水族馆
                    UIMgr.ShowUISync(UIFlag.ui_aquarium, UIFlag.ui_aquarium, UIFlag.none, false, null, UIFlag.none);//必须單個分開打開水族箱，是爲了優化加載問題
                    UIMgr.HideUIWnd(UIID);
                    break;
                case 14: // 任务
                    UI_FishingQuestWnd.Create();
                    break;
                case 15:// 领取炸弹
                    UI_DanceBall_GiftWnd.CreateWnd();
                    break;
                case 16:// 排行榜
                    UI_DanceBall_RankWnd.Create(); break;
                case 17:// 舞会邀请
                    // The invite is sent with the NPC id from this dialog's config row.
                    CSingleton<ClientDanceBall>.Singleton.SendMsgDanceInvite(m_config.f_NpcID, true, false);
                    break;
                default: throw new System.InvalidOperationException("Unknown index: " + funcConfig.f_Index);
            }
        }

        /// <summary>
        /// A code of 0 opens the exchange window with the type remembered in OpenNPCFunction. Any
        /// other code is shown as the localized text whose key is the code's decimal string.
        /// </summary>
        public void OnGetExchangeListRes(uint code)
        {
            if (code == 0)
            {
                UI_SakuraExchangeWnd.Create(m_CurrExchangeType, UIFlag.none);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(code.ToString()));
            }
        }

        /// <summary>
        /// The null checks cover replies that arrive when the parachuting button has not been built
        /// for this NPC.
        /// </summary>
        void OnGetParachutingCountRes()
        {
            if (lblCount != null)
            {
                lblCount.text = CSingleton<ClientWorld>.Singleton.LeftParachutingCount.ToString();
            }

            if (objCount != null)
            {
                objCount.SetActive(true);
            }
        }

        void OnBeginParachutingRes()
        {
            UI_HawaiiParachutingWnd.CreateUI();

            UIManager.HideUIWnd(UIID);
        }


        /// <summary>
        /// Looks for the button named after PuzzleType. It yields one red point when that button
        /// exists and none otherwise, and UI_FashionPuzzleWnd.CanLightSomeCell is passed as the red
        /// point's condition.
        /// </summary>
        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            var go = m_grid.transform.Find(PuzzleType.ToString());
            if (go)
            {
                yield return new LittleRedPoint(eFuncOpenKey.None, go, 100, new Vector3(25, 25), UI_FashionPuzzleWnd.CanLightSomeCell);
            }
        }

        /// <summary>
        /// Reuses the fullscreen-click path, so a close from outside also plays the hide animation
        /// before closing.
        /// </summary>
        private void OnCloseNpcDialog()
        {
            OnClickFullscreen(null);
        }


      
    }
}
