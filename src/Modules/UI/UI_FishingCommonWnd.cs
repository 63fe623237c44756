/*
 * Runs a single casual fishing round and shows its timer, buttons and quest panel. A start message
 * through StartFishRes resets a local timer and shows a shrinking ring. Update advances the timer,
 * enables the end buttons once the fish's catch time passes, and ends the round as a miss after
 * the aquarium time limit. Ending, by click or by timeout, goes through ClientFish.SendEndFish.
 * The end reply plays the player's result action and opens the reward window with the caught fish
 * ID. The first fish quest is mirrored in a side panel whose reward can be claimed here.
 */
using ClientData;
using Common;
using JallaRa;
using JallaRa.Network;
using Utility = JallaRa.Network.Utility;
using Common.Messenger;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_FishingCommonWnd : UIWndBase
    {

        [SerializeField]    UISprite m_Close = null;
        [SerializeField]GameObject m_Btn_EndFish_Normal = null;
        [SerializeField]GameObject m_Btn_EndFish_Purpuse = null;
        [SerializeField]    UILabel m_LabFish;
        [SerializeField]    UISprite m_spriteTick = null;
        [SerializeField]    UISprite m_BtnGet = null;
        [SerializeField]    UILabel m_LabGet;
        [SerializeField]    UISprite m_Obj_Cell = null;
        [SerializeField]GameObject m_Obj_QuestRoot = null;
        [SerializeField]    GameObject m_RightBack = null;

        /// <summary>
        /// True from a start reply until the round ends by click or timeout; Update does nothing
        /// while it is false.
        /// </summary>
        private bool isFishing = false;
        /// <summary>
        /// Static, so every instance shares the limit that was last read from
        /// AquariumDef.fishOutTime on awake.
        /// </summary>
        private static float maxTimer;
        /// <summary>
        /// Seconds since the latest start reply; only StartFishRes resets it to zero.
        /// </summary>
        private float timer;
        /// <summary>
        /// Set once the timer passes curType.fishSecond; OnEndFishingClick ignores clicks while it
        /// is false.
        /// </summary>
        private bool canFish;
        private List<ClientQuestData> fishQuestList = new List<ClientQuestData>();
        ModelAssetItem m_FishModel;
        private StartFishType curType;
        /// <summary>
        /// First entry of ClientTask.FishQuestList as set by UpdateFishQuest; null until that list
        /// has had an entry.
        /// </summary>
        private ClientQuestData curQuest;
        /// <summary>
        /// Config of the quest whose submit reply succeeded, used to pick the reward list.
        /// </summary>
        private Item_t_quest questConfig;

        /// <summary>
        /// Opens this window in the ui_fishing group, passing m_preUIID as the previous window ID.
        /// </summary>
        public static void Create(UIFlag m_preUIID)
       {

           UIManager.ShowUISync( UIFlag.ui_fishing, UIFlag.ui_fishing_common, m_preUIID);
           
       }



        protected override void SetWndFlag()
       {
           m_UIID = UIFlag.ui_fishing_common;           
       }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_Close.cachedGameObject).onClick = OnCloseClick;
            UIEventListener.Get(m_Btn_EndFish_Normal).onClick = OnEndFishingClick;
            UIEventListener.Get(m_Btn_EndFish_Purpuse).onClick = OnEndFishingClick;
            UIEventListener.Get(m_BtnGet.gameObject).onClick = OnClickQuest;
            // Tapping the right-side backdrop does the same as the close button, including leaving
            // the fishing action state.
            UIEventListener.Get(m_RightBack).onClick = OnCloseClick;

            maxTimer = AquariumDef.fishOutTime;
                     

            // Fills the quest panel at once instead of waiting for a RefreshTaskInfo broadcast.
            UpdateFishQuest();

            //发送进入休闲钓鱼
            Utility.CSingleton<ClientRoom>.Singleton.SendEnterCurActionStateForSingle(eActionRefuseState.Fishing);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Removal in RemoveMessage passes a new delegate for the same method and target, which
            // compares equal, so it removes the one added here.
            Messenger<ClientData.StartFishType>.AddListener("str_OnAquariumStartFishType", new Callback<ClientData.StartFishType>(StartFishRes));
            Messenger<uint>.AddListener("str_OnAquariumEndFishRes", new Callback<uint>(EndFishRes));
            Messenger.AddListener("str_OnFishNoFood", OnNoFoodoRes);
            Messenger<GameMsg_S2C_SubmitQuestRes>.AddListener("SubmitQuestRes", OnGetRewardRes);
            Messenger.AddListener("RefreshTaskInfo", UpdateFishQuest);
                        
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<ClientData.StartFishType>.RemoveListener("str_OnAquariumStartFishType", new Callback<ClientData.StartFishType>(StartFishRes));
            Messenger<uint>.RemoveListener("str_OnAquariumEndFishRes", new Callback<uint>(EndFishRes));
            Messenger.RemoveListener("str_OnFishNoFood", OnNoFoodoRes);
            Messenger<GameMsg_S2C_SubmitQuestRes>.RemoveListener("SubmitQuestRes", OnGetRewardRes);
            Messenger.RemoveListener("RefreshTaskInfo", UpdateFishQuest);
        }

        /// <summary>
        /// The timeout check runs before the catch-window check. For example, with fishSecond 3 and
        /// maxTimer 10, the buttons turn white at 3.1 s and clicks count from then on. Past 10 s
        /// the round is sent as a miss and the ring and buttons are hidden.
        /// </summary>
        void Update()
        {
            if (isFishing)
            {
                timer += Time.deltaTime;

                if(timer > maxTimer)
                {
                    isFishing = false;
                    canFish = false;

                    m_Obj_Cell.gameObject.SetActive(false);

                    m_Btn_EndFish_Normal.SetActive(false);
                    m_Btn_EndFish_Purpuse.SetActive(false);
                    
                    GameMsg_C2S_EndFishing msg1 = new GameMsg_C2S_EndFishing();
                    // A timeout always reports no catch, whatever the fish type.
                    msg1.m_bGetFish = false;
                    Utility.CSingleton<ClientFish>.Singleton.SendEndFish(msg1);

                }

                // curType is null before the first start reply. Because canFish is tested first,
                // the colour change runs once per round.
                if(curType!=null && timer > curType.fishSecond)
                {
                    if (!canFish)
                    {
                        canFish = true;
                        m_Btn_EndFish_Normal.GetComponent<UISprite>().color = Color.white;
                        m_Btn_EndFish_Purpuse.GetComponent<UISprite>().color = Color.white;
                    }
                }

            }
        }

        /// <summary>
        /// Ignored unless a round is running and its catch window has opened. Both flags are
        /// cleared before sending, so a second click in the same round does nothing.
        /// </summary>
        public void OnEndFishingClick(GameObject go)
        {
            if (!isFishing || !canFish)
            {
                return;
            }
                
            isFishing = false;
            canFish = false;

            GameMsg_C2S_EndFishing msg = new GameMsg_C2S_EndFishing();

            msg.m_bGetFish = CheckIsGetFish(timer);

            Utility.CSingleton<ClientFish>.Singleton.SendEndFish(msg);

            // Back to black, the colour used while a catch is not yet possible.
            m_Btn_EndFish_Purpuse.GetComponent<UISprite>().color = Color.black;
            m_Btn_EndFish_Normal.GetComponent<UISprite>().color = Color.black;
        }

        /// <summary>
        /// Returns true only when fishSecond &lt;= t &lt;= maxTimer. With fishSecond 3 and maxTimer
        /// 10, t = 2 or t = 11 gives false and t = 5 gives true. curType must be set whenever t is
        /// within the limit.
        /// </summary>
        bool CheckIsGetFish(float t)
        {
            if (t > maxTimer)
            {
                return false;
            }

            if (t < curType.fishSecond)
                return false;

            return true;

        }

        /// <summary>
        /// Submits only a quest in the Completed state; the wait overlay stays up until
        /// OnGetRewardRes clears it.
        /// </summary>
        void OnClickQuest(GameObject go)
        {
            if (curQuest == null)
            {
                return;
            }
            if (curQuest.EState != eQuestState.eQuestState_Completed)
            {
                return;
            }

            UIMessageMgr.ShowMsgWait(true, "");

            Utility.CSingleton<ClientTask>.Singleton.SendMsgSubmitQuest(curQuest.QuestID);
        }


     

         /// <summary>
         /// Begins a new round, replacing the previous fish type and restarting the timer with the
         /// catch window closed.
         /// </summary>
         void StartFishRes(ClientData.StartFishType info)
        {
            curType = info;

            timer = 0f;

            isFishing = true;

            canFish = false;

            ShowFishingBtn(info.fishType);
        }       

        /// <summary>
        /// f_EffectOfItemFrame from the fish's item config picks the button and ring pair: 0 uses
        /// the normal button, 1 the alternate one, and any other value only logs.
        /// </summary>
        void ShowFishingBtn(uint id)
        {
            ushort v = Config_t_item.Singleton.GetConfig(id).f_EffectOfItemFrame;

            m_Obj_Cell.gameObject.SetActive(true);

            m_Obj_Cell.transform.localScale = Vector3.one;

            // The ring shrinks from scale 1 to 0.6 over fishSecond, so it finishes when clicks
            // start to count.
            TweenScale.Begin(m_Obj_Cell.gameObject, curType.fishSecond, new Vector3(0.6f,0.6f,1));

            if (v==0)
            {
               
                    m_Btn_EndFish_Normal.SetActive(true);
                    m_Btn_EndFish_Purpuse.SetActive(false);

                    m_Obj_Cell.spriteName = "quanlv_1";

                m_Btn_EndFish_Normal.GetComponent<UISprite>().color = Color.black;

            }
            
            else if (v==1)
            {
                    m_Btn_EndFish_Normal.SetActive(false);
                    m_Btn_EndFish_Purpuse.SetActive(true);

                    m_Obj_Cell.spriteName = "quanlv_2";
                    m_Btn_EndFish_Purpuse.GetComponent<UISprite>().color = Color.black;
            }
            else
            {
                Debug.Log("FishEffectOfItemFrameError");
            }


        }

        /// <summary>
        /// fishID 0 means nothing was caught. The local player plays the fail or win action, then
        /// the reward window opens with fishID as its extra data, where 0 selects its failure view.
        /// </summary>
        void EndFishRes(uint fishID)
        {
            var player = AppInterface.RoomModule.GetRoom().LocalPlayer.player;
            string curAct = "";
            if (fishID==0)
            {
                curAct = "diaoyu_shibai";
                player.FishingComplete(curAct, false);
            }
            else
            {
                curAct ="diaoyu_shengli";
                player.FishingComplete(curAct, true);
            }
            UIManager.ShowUISync(UIFlag.ui_fishing, UIFlag.ui_fish_endfishreward, m_PreUIID, false, fishID);        
        }

        

        /// <summary>
        /// Cancels local fishing and closes. Unlike OnCloseClick, it sends no exit from the action
        /// state.
        /// </summary>
        void OnNoFoodoRes()
        {
            Messenger.Broadcast("LocalPlayerCancelFish");
            Close();
        }

        /// <summary>
        /// Only the first fish quest is shown. With a null or empty list the panel keeps its
        /// previous contents.
        /// </summary>
        void UpdateFishQuest()
        {
            fishQuestList = Utility.CSingleton<ClientTask>.Singleton.FishQuestList;
            if (fishQuestList == null || fishQuestList.Count == 0)
            {
                return;
            }

            curQuest = fishQuestList[0];

            if (curQuest.EState == eQuestState.eQuestState_HasReward)
            {
                m_LabGet.text = Localization.Get("已领取");
            }
            else
            {
                m_LabGet.text =Localization.Get("领取");
            }

            // A progress of 2 against a target of 5 reads as "desc(2/5)".
            m_LabFish.text = string.Format("{0}({1}/{2})", curQuest.ConfigData.f_Describe, curQuest.Progress, curQuest.ConfigData.f_Value);

            // The Get button is white only in the Completed state.
            m_BtnGet.GetComponent<UISprite>().color = curQuest.EState == eQuestState.eQuestState_Completed ? Color.white : Color.black;

            // The tick shows once progress reaches the target, as at 5/5 or 6/5.
            m_spriteTick.gameObject.SetActive(curQuest.Progress >= curQuest.ConfigData.f_Value);
        }

        /// <summary>
        /// Also receives submit replies from other windows; a missing curQuest or another quest's
        /// reply stops it only after the wait overlay is cleared.
        /// </summary>
        void OnGetRewardRes(GameMsg_S2C_SubmitQuestRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");

            //检测是否成功
            if (curQuest == null || msg.m_nQuestID != curQuest.QuestID)
            {
                return;
            }

            // A nonzero code is an error, and its number is used as the localization key for the
            // message box.
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
                return;
            }

            //弹出奖励预览
            questConfig = Config_t_quest.Singleton.GetConfig(msg.m_nQuestID);

            // Sex 0 selects the male reward string; any other value selects the female one.
            byte sex =  (byte)Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;

            List<RewardItemElem> rewardItemList = GameHelper.ParseRewardItems(sex == 0 ? questConfig.f_MaleReward : questConfig.f_FemaleReward);

            // Greys the Get button at once; the label text changes only when UpdateFishQuest next
            // runs.
            m_BtnGet.GetComponent<UISprite>().color =Color.black;

            UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.none ,rewardItemList);
        }
        
        /// <summary>
        /// Cancels local fishing and closes, then tells the room the player left the fishing action
        /// state entered on awake.
        /// </summary>
        public void OnCloseClick(GameObject go)
        {
            Messenger.Broadcast("LocalPlayerCancelFish");
            Close();

            Utility.CSingleton<ClientRoom>.Singleton.SendExitCurActionStateForSingle();
        }


    }
}
