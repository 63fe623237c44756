/*
 * Shows the idol notice window and walks the player through its notices. On show it hides its
 * content nodes, asks the ClientIdol singleton for the notice list and shows a wait indicator.
 * When "MgsGetNoticeListRes" arrives, a coroutine loads the music data of every notice and waits
 * until all of it is loaded before setting ReadyShow to true. OnReadShow then starts the
 * animations and draws notice 0, and the arrow buttons move CurrIndex through the list. The reward
 * and broadcast buttons send requests whose replies come back through Messenger listeners; a
 * successful broadcast reply enters an idol notice room, and hiding destroys the loaded music
 * assets and restores the combination window.
 */
using ClientData;
using Common;
using Common.Messenger;
using Room;
using System;
using System.Collections;
using System.Collections.Generic;
using UIAnimation;
using UIAnimation.Actions;
using UnityEngine;
using JallaRa;
using Utility = JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_IdolAnnunciateWnd : UIWndBase, ILittleRedPointable
    {
        [SerializeField]
        private GameObject closeBtn;

        [SerializeField]
        private UILabel lblTitle;

        [SerializeField]
        private UILabel lblDesc;

        [SerializeField]
        private UILabel lblCount;        

        [SerializeField]
        private UILabel lblSong;

        [SerializeField]
        private UILabel lblNeed;

        [SerializeField]
        private UILabel lblTarget;

        [SerializeField]
        private GameObject getRewardBtn;

        [SerializeField]
        private GameObject btnBear;

        [SerializeField]
        private UILabel lblBrearContext;

        [SerializeField]
        private GameObject leftArrowBtn;

        [SerializeField]
        private GameObject rightArrowBtn;

        [SerializeField]
        private GameObject overNode;

        [SerializeField]
        private GameObject infoNode;

        [SerializeField]
        private ActionRunner actionRunner;

        [SerializeField]
        private GameObject upLevelNode;

        [SerializeField]
        private UILabel lblLevel;

        [SerializeField]
        private UILabel lblInfo;

        [SerializeField]
        private IdolNoticeRewardCtrl[] rewardArray;

        [SerializeField]
        private UIGrid rewardGrid;

        [SerializeField]
        private IdolLevelUpgradeCtrl upgradeCtrl;

        /// <summary>
        /// 已经读取的音乐数据数量
        /// </summary>
        private int loadedCount;

        private List<MusicDataAssetItem> musicDataAssetItemList = new List<MusicDataAssetItem>();

        private Dictionary<uint, Dance.MusicTool.MusicData> musicDataDic = new Dictionary<uint, Dance.MusicTool.MusicData>();

        private UITexture tmpBgTex;

        /// <summary>
        /// Binds the five buttons to their handlers and adds safe-area components to two anchor
        /// children. The child paths, including the spelling Acchor_TL, must match the prefab
        /// hierarchy.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(closeBtn).onClick = OnClickCloseBtn;
            UIEventListener.Get(getRewardBtn).onClick = OnClickGetReward;
            UIEventListener.Get(btnBear).onClick = OnClickBearBtn;
            UIEventListener.Get(leftArrowBtn).onClick = OnClickLeftArrow;
            UIEventListener.Get(rightArrowBtn).onClick = OnClickRightArrow;
            SafeArea.AddComponent(transform.Find("Panel_19/Anchor_R"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel_19/Acchor_TL"), ESafeArea.Left);
        }

        /// <summary>
        /// Undoes what showing and ReadyData set up. The combination window's root is re-shown if
        /// that window exists, and every music asset loaded by ReadyData is destroyed and the list
        /// cleared. The stage camera is reset only when a stage controller exists, then the action
        /// runner is stopped and RemoveFinishNotice is called on the idol data.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            var tmp = UIManager.GetUIWnd(UIFlag.ui_idol_combination);
            if (tmp != null)
            {
                tmp.SetActiveByRoot(true);
            }            
            for (int i = 0, len = musicDataAssetItemList.Count; i < len; i++)
            {
                musicDataAssetItemList[i].Destroy();
            }
            musicDataAssetItemList.Clear();
            if(Common.AppInterface.GUIModule.GetIdolStageCtrl() != null)
            {
                Common.AppInterface.GUIModule.GetIdolStageCtrl().ResetCamAnimation();
            }            
            actionRunner.Stop();
            Utility.CSingleton<ClientData.ClientIdol>.Singleton.RemoveFinishNotice();
        }

        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_idol_annunciate;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Each AddListener here has a matching RemoveListener in RemoveMessage with the same
            // message name and handler, so keep the two lists in step when adding messages.
            Messenger.AddListener("MgsGetNoticeListRes", GetNoticeListRes);
            Messenger<GameMsg_S2C_Idol_GetNoticeRewardRes>.AddListener("MsgGetNoticeRewardRes", GetRewardRes);
            Messenger.AddListener("MsgIdolLevelUpgrade", IdolLevelUpgrade);
            Messenger<GameMsg_S2C_Idol_ReceiveNoticeRes>.AddListener("IdolReceiveNoticeRes", IdolReceiveNoticeRes);
            Messenger.AddListener("msg_idolBeRemovedGroup", MineBeRemovedGroup);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("MgsGetNoticeListRes", GetNoticeListRes);
            Messenger<GameMsg_S2C_Idol_GetNoticeRewardRes>.RemoveListener("MsgGetNoticeRewardRes", GetRewardRes);
            Messenger.RemoveListener("MsgIdolLevelUpgrade", IdolLevelUpgrade);
            Messenger<GameMsg_S2C_Idol_ReceiveNoticeRes>.RemoveListener("IdolReceiveNoticeRes", IdolReceiveNoticeRes);
            Messenger.RemoveListener("msg_idolBeRemovedGroup", MineBeRemovedGroup);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Content nodes and the upgrade panel start hidden and ReadyShow is cleared, so
            // nothing is drawn until the notice list and its music data are in. The wait indicator
            // is cleared in GetNoticeListRes.
            upLevelNode.SetActive(false);
            overNode.SetActive(false);
            infoNode.SetActive(false);
            upgradeCtrl.Hide();
            ReadyShow = false;
            Utility.CSingleton<ClientData.ClientIdol>.Singleton.SendMsgGetNoticeList();
            UIMessageMgr.ShowMsgWait(true);
        }

        /// <summary>
        /// 协程--准备数据
        /// </summary>
        /// <returns></returns>
        IEnumerator ReadyData()
        {
            // Counters and both caches are reset first so data from an earlier show cannot mix
            // with this one.
            loadedCount = 0;
            musicDataAssetItemList.Clear();
            musicDataDic.Clear();
            for (int i = 0, len = Utility.CSingleton<ClientData.ClientIdol>.Singleton.CurrNoticeList.Count; i < len; i++)
            {
                // config is declared inside the loop body, so each callback below captures its own
                // notice's music id.
                var config = Config_t_notice.Singleton.GetConfig(Utility.CSingleton<ClientData.ClientIdol>.Singleton.CurrNoticeList[i].noticeId);
                Dance.BaseDance.LoadMusicData(config.f_MusicID, (asset, musicData) =>
                {
                    // Each finished load counts once, keeps its asset for destruction in OnHideWnd
                    // and stores the music data by music id. If two notices share a music id, the
                    // dictionary holds one entry but both assets are kept.
                    loadedCount++;
                    musicDataAssetItemList.Add(asset);
                    musicDataDic[config.f_MusicID] = musicData;
                });

            }
            // Polls once per frame until every load has reported; e.g. with 3 notices and 2
            // callbacks done, 2 < 3 keeps waiting. With a count of zero the loop is skipped and
            // ReadyShow is set at once.
            while (loadedCount < Utility.CSingleton<ClientData.ClientIdol>.Singleton.CurrNoticeCount)
            {
                yield return null;
            }
            ReadyShow = true;
        }


        void GetNoticeListRes()
        {
            UIMessageMgr.ShowMsgWait(false);
            // The coroutine is started on GameDefine.Mono rather than on this window.
            GameDefine.Mono.StartCoroutine(ReadyData());
        }

        void MineBeRemovedGroup()
        {
            Close();
        }

        public override void OnReadShow()
        {
            base.OnReadShow();
            actionRunner.Run();
            Common.AppInterface.GUIModule.GetIdolStageCtrl().PlayCamAnimation();
            // Every ready-show starts again from the first notice.
            CurrIndex = 0;
            RefreshInfo();
        }

        /// <summary>
        /// 点击关闭按钮
        /// </summary>
        void OnClickCloseBtn(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// 请求领取事件奖励
        /// </summary>
        /// <param name="go"></param>
        void OnClickGetReward(GameObject go)
        {
            // Requests the reward of the notice currently shown; the reply is handled in
            // GetRewardRes.
            Utility.CSingleton<ClientData.ClientIdol>.Singleton.SendMsgGetNoticeReward(CurrNoticeInfo.noticeId);
            UIMessageMgr.ShowMsgWait(true);
        }

        /// <summary>
        /// 事件奖励接收返回
        /// </summary>
        /// <param name="msg"></param>
        void GetRewardRes(GameMsg_S2C_Idol_GetNoticeRewardRes msg)
        {
            // Only code 0 is treated as success; for any other code the handler only clears the
            // wait indicator.
            if (msg.code == 0)
            {
                var cfg = Config_t_notice.Singleton.GetConfig(msg.noticeId);
                // The reward string is picked by the player's sex: Boy uses f_MaleReward, any
                // other value uses f_FemaleReward.
                var rewardItem = GameHelper.ParseRewardItems(Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? cfg.f_MaleReward : cfg.f_FemaleReward);
                List<RewardItemElem> showRewardList = new List<RewardItemElem>();
                RewardItemElem fansItem = null;
                rewardItem.ForEach(data => 
                {
                    // Item id 17 is kept out of the reward window and stored in fansItem, to be
                    // reported through the IdolFansCount tip instead. If several items have id 17,
                    // only the last one is kept.
                    if (data.m_nItemID != 17)
                    {
                        showRewardList.Add(data);
                    }
                    else
                    {
                        fansItem = data;
                    }
                });
                if (fansItem != null && fansItem.m_nCount > 0)
                {                    
                    UIMessageMgr.ShowMessageTipsById(string.Format(Localization.Get("IdolFansCount"), fansItem.m_nCount.ToString()));
                }
                //打开奖励显示界面
                UIManager.ShowUISync(UIFlag.ui_item_reward, showRewardList);
                //刷新事件信息
                CurrNoticeInfo.state = EIdolNoticeState.EIdolMax;
                RefreshInfo();
                Utility.CSingleton<ClientData.ClientIdol>.Singleton.IdolEvent?.Invoke(false);
            }
            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// 点击开始播报
        /// </summary>
        /// <param name="go"></param>
        void OnClickBearBtn(GameObject go)
        {
            // Does nothing until a notice has been selected.
            if (CurrNoticeInfo != null)
            {
                SendMsgIdolReceiveNotice(CurrNoticeInfo.noticeId);
            }
        }

        /// <summary>
        /// 点击左箭头
        /// </summary>
        /// <param name="go"></param>
        void OnClickLeftArrow(GameObject go)
        {
            CalCurrIndex(true);
        }

        /// <summary>
        /// 点击右箭头
        /// </summary>
        /// <param name="go"></param>
        void OnClickRightArrow(GameObject go)
        {
            CalCurrIndex(false);
        }

        //位置值
        int CurrIndex;

        //当前事件配置
        Item_t_notice CurrNoticeConfig;

        //当前事件信息
        IdolNotice CurrNoticeInfo;

        /// <summary>
        /// 计算当前位置值
        /// </summary>
        /// <param name="isLeft"></param>
        void CalCurrIndex(bool isLeft)
        {
            // Left clamps at 0 and right clamps at CurrNoticeCount - 1. For example, with 3
            // notices and the index at 2, pressing right leaves it at 2.
            if (isLeft)
            {
                CurrIndex--;
                if (CurrIndex < 0)
                {
                    CurrIndex = 0;
                }
            }
            else
            {
                CurrIndex++;
                if (CurrIndex > Utility.CSingleton<ClientData.ClientIdol>.Singleton.CurrNoticeCount - 1)
                {
                    CurrIndex = Utility.CSingleton<ClientData.ClientIdol>.Singleton.CurrNoticeCount - 1;
                }
            }
            RefreshNoticeInfoByIndex();
        }

        /// <summary>
        /// 根据位置值刷新信息
        /// </summary>
        void RefreshNoticeInfoByIndex()
        {
            // CurrNoticeInfo is replaced only when CurrIndex is in range; otherwise the notice
            // shown before stays current.
            if (CurrIndex >= 0 && CurrIndex <= Utility.CSingleton<ClientData.ClientIdol>.Singleton.CurrNoticeCount - 1)
            {
                CurrNoticeInfo = Utility.CSingleton<ClientData.ClientIdol>.Singleton.CurrNoticeList[CurrIndex];
            }
            // The reward button shows only for Finished, and the broadcast button shows for Init,
            // InProcess or Waiting. Any other state shows neither button.
            getRewardBtn.SetActive(CurrNoticeInfo.state == EIdolNoticeState.EIdolNoticeState_Finished);
            btnBear.SetActive(CurrNoticeInfo.state == EIdolNoticeState.EIdolNoticeState_Init ||
                CurrNoticeInfo.state == EIdolNoticeState.EIdolNoticeState_InProcess ||
                CurrNoticeInfo.state == EIdolNoticeState.EIdolNoticeState_Waiting);
            // Arrows hide at the ends of the list; with 3 notices, index 0 shows only the right
            // arrow and index 2 only the left.
            leftArrowBtn.SetActive(CurrIndex > 0);
            rightArrowBtn.SetActive(CurrIndex < Utility.CSingleton<ClientData.ClientIdol>.Singleton.CurrNoticeCount - 1);
            if (CurrNoticeInfo != null)
            {
                CurrNoticeConfig = Config_t_notice.Singleton.GetConfig(CurrNoticeInfo.noticeId);
                lblTitle.text = CurrNoticeConfig.f_NoticeName;
                lblDesc.text = CurrNoticeConfig.f_NoticeText;
                lblCount.text = string.Format(Localization.Get("IdolNoticeNeedPlayer"), CurrNoticeConfig.f_PeopleNum.ToString());
                lblSong.text = string.Format("《{0}》",Config_t_music.Singleton.GetConfigById(CurrNoticeConfig.f_MusicID).f_Name);
                lblNeed.text = GetSongNeed();
                // ReadyData must already have stored this music id, because the dictionary indexer
                // throws KeyNotFoundException for a missing key.
                var musicData = musicDataDic[CurrNoticeConfig.f_MusicID];
                // The target score is computed from the config's grade, difficulty and mode plus
                // the loaded music data, and is also written to ClientIdol.targetScore.
                int score = Utility.CSingleton<ClientData.ClientIdol>.Singleton.GetNoticeScore((eSettlementLevel)CurrNoticeConfig.f_Grade, (SongLevel)CurrNoticeConfig.f_Difficulty, (Dance.eDanceGameMode)CurrNoticeConfig.f_Pattern, musicData);
                Utility.CSingleton<ClientData.ClientIdol>.Singleton.targetScore = score;
                lblTarget.text = Localization.Get("打Call数: ") + score.ToString();
                // All reward slots are hidden first and then filled up to the smaller of slot
                // count and reward count. With 4 slots, 6 rewards show the first 4, and 2 rewards
                // leave 2 slots hidden.
                for (int i = 0, len = rewardArray.Length; i < len; i++)
                {
                    rewardArray[i].Hide();
                }
                var tmpRewardList = GameHelper.ParseRewards(Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? CurrNoticeConfig.f_MaleReward : CurrNoticeConfig.f_FemaleReward);
                for (int i = 0, len = Mathf.Min(rewardArray.Length, tmpRewardList.Count); i < len; i++)
                {
                    rewardArray[i].Show(tmpRewardList[i]);
                }
                rewardGrid.Reposition();
            }
        }

        /// <summary>
        /// 根据配置获取歌曲要求
        /// </summary>
        /// <returns></returns>
        string GetSongNeed()
        {
            // Both parts start empty, so with no current config the result is a single space.
            string mode = string.Empty;
            string level = string.Empty;
            if (CurrNoticeConfig != null)
            {
                // The mode text is the localized name of the f_Pattern enum value. When
                // localization returns an empty string, the no-mode-requirement text is used
                // instead.
                mode = Localization.Get(((Dance.eDanceGameMode)CurrNoticeConfig.f_Pattern).ToString());
                if (string.IsNullOrEmpty(mode)) mode = Localization.Get("无模式要求");
                // A difficulty of 0 or less gives the no-difficulty text. A positive value looks
                // up Music_Level_ followed by the SongLevel name.
                if (CurrNoticeConfig.f_Difficulty > 0)
                {
                    level = Localization.Get(string.Format("Music_Level_{0}", ((SongLevel)CurrNoticeConfig.f_Difficulty).ToString()));
                }
                else
                {
                    level = Localization.Get("无难度要求");
                }
            }
            
            return mode + " " + level;
        }
        bool isFinishedAllNotice;
        /// <summary>
        /// 刷新界面信息
        /// </summary>
        void RefreshInfo()
        {
            // The over node is shown when there are no notices or when HadGotAllNoticeReward is
            // false. Only otherwise is the info node shown and the current notice refreshed.
            isFinishedAllNotice = Utility.CSingleton<ClientData.ClientIdol>.Singleton.CurrNoticeCount <= 0 ||
                !Utility.CSingleton<ClientData.ClientIdol>.Singleton.HadGotAllNoticeReward;
            overNode.SetActive(isFinishedAllNotice);
            infoNode.SetActive(!isFinishedAllNotice);
            if (!isFinishedAllNotice)
            {
                RefreshNoticeInfoByIndex();
            }
        }

        /// <summary>
        /// idol升级成功
        /// </summary>
        void IdolLevelUpgrade()
        {
            // Shows the level-upgrade panel when "MsgIdolLevelUpgrade" arrives.
            if (null != upgradeCtrl)
            {                
                upgradeCtrl.Show();
            }
        }

        /// <summary>
        /// 发送事件广播
        /// </summary>
        /// <param name="noticeId"></param>
        public void SendMsgIdolReceiveNotice(ushort noticeId)
        {
            // Sends the broadcast request and keeps the wait indicator up until
            // IdolReceiveNoticeRes clears it.
            Utility.CSingleton<ClientData.ClientIdol>.Singleton.SendMsgIdolReceiveNotice(noticeId);
            UIMessageMgr.ShowMsgWait(true);
        }

        /// <summary>
        /// 回调广播事件申请
        /// </summary>
        /// <param name="msg"></param>
        void IdolReceiveNoticeRes(GameMsg_S2C_Idol_ReceiveNoticeRes msg)
        {
            // On code 0 this window is registered with UI_WorldWnd.SetNeedOpenUI, and the
            // IdolNoticeRoom model is entered with stage "IdoDance_Waiting". Any other code is
            // shown as a tip looked up by the code's string.
            if (msg.m_nMsgCode == 0)
            {
                UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_idol_annunciate);
                RoomParam param = new RoomParam();
                param.m_StageName = "IdoDance_Waiting";
                Common.AppInterface.RoomModule.EnterRoom(eRoomModel.IdolNoticeRoom,param);
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
            }
            UIMessageMgr.ShowMsgWait(false);
        }

        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            // Red points exist only once a notice is selected, one on each arrow offset 7 units
            // outward. Their visibility is decided by the two checks below.
            if (CurrNoticeInfo != null)
            {
                yield return new LittleRedPoint(eFuncOpenKey.Idol, leftArrowBtn.transform, 50, new Vector3(-7, 0), IsShowLeftRedPoint);
                yield return new LittleRedPoint(eFuncOpenKey.Idol, rightArrowBtn.transform, 50, new Vector3(7, 0), IsShowRightRedPoint);
            }
        }

        /// <summary>
        /// Both checks ask CheckNoticeRedPointById about the current notice. Left shows for Left or
        /// Double and right shows for Right or Double, so Double lights both arrows.
        /// </summary>
        bool IsShowLeftRedPoint()
        {
            if (CurrNoticeInfo != null)
            {
                var pos = Utility.CSingleton<ClientData.ClientIdol>.Singleton.CheckNoticeRedPointById(CurrNoticeInfo.noticeId);
                if (pos == ClientData.ClientIdol.eNoticeRedPointPos.Left ||
                    pos == ClientData.ClientIdol.eNoticeRedPointPos.Double)
                {
                    return true;
                }
            }
            return false;
        }

        bool IsShowRightRedPoint()
        {
            if (CurrNoticeInfo != null)
            {
                var pos = Utility.CSingleton<ClientData.ClientIdol>.Singleton.CheckNoticeRedPointById(CurrNoticeInfo.noticeId);
                if (pos == ClientData.ClientIdol.eNoticeRedPointPos.Right ||
                    pos == ClientData.ClientIdol.eNoticeRedPointPos.Double)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
