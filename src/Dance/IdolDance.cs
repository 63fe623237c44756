/*
 * Shared base for the idol-stage modes. It loads the idol stage and, once loaded, finds the stage
 * center and three scene cameras by path and deactivates them. When the camera-move setting is on,
 * the start, showtime and end cameras are activated in turn, and each dancer's top UI is switched
 * to the active camera until it ends. On results it builds the settlement data from the local
 * player's entry and every known dancer. A coroutine then centers the dancers, plays the end
 * camera and rank animations, lifts the winner with the stage, waits on the timer ticked in
 * Update, and opens the settlement window.
 */
using Cinemachine;
using Common;
using Modules.UI;
using ClientData;
using UnityEngine;
using Common.Messenger;
using JallaRa;
using System.Collections;
using System.Collections.Generic;
using Dance.MusicTool;
using JallaRa.Network.Utility;

namespace Dance
{
    public abstract class IdolDance : BaseDance
    {

        private Transform m_danceCenter;
        private GameObject m_idolCameraInStart;
        private GameObject m_idolCameraInShowTime;
        private GameObject m_idolCameraInEnd;
        /// <summary>
        /// Accumulated in Update while m_isPlayEndCamera is set, and compared against 7 seconds
        /// there.
        /// </summary>
        private float m_endWaitTime = 0f;
        /// <summary>
        /// Set by the end coroutine and cleared by Update once m_endWaitTime passes 7. The
        /// coroutine waits on it before opening the settlement.
        /// </summary>
        private bool m_isPlayEndCamera = false;


        public IdolDance(eDanceGameMode danceMode)
            : base(danceMode)
        { 
        }

        protected override void LoadStage()
        {
            this.stageAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Stage, "idodance");
            // LoadStageFinish is passed as the load callback, so the lookups below run only after
            // the stage asset has loaded.
            this.stageAsset.Load(LoadStageFinish);
        }

        protected override void LoadStageFinish()
        {
            base.LoadStageFinish();

            // The objects are found by their full hierarchy path under the loaded stage instance.
            m_danceCenter = GameObject.Find("DanceRoot/IdoDance(Clone)/wutai").transform;
            m_idolCameraInStart = GameObject.Find("DanceRoot/IdoDance(Clone)/camera_start");
            m_idolCameraInShowTime = GameObject.Find("DanceRoot/IdoDance(Clone)/camera_showtime");
            m_idolCameraInEnd = GameObject.Find("DanceRoot/IdoDance(Clone)/camera_end");
            // All three start inactive. StartNewCameraAnimation is the only code here that
            // activates them.
            m_idolCameraInStart.SetActive(false);
            m_idolCameraInShowTime.SetActive(false);
            m_idolCameraInEnd.SetActive(false);
        }

        public override void Update()
        {
            base.Update();
            if(m_isPlayEndCamera)
            {
                m_endWaitTime +=Time.deltaTime;
                // For example, at 60 frames per second with deltaTime near 0.0167, this passes 7
                // after about 420 frames.
                if(m_endWaitTime>7)
                {
                    m_isPlayEndCamera = false;
                }
            }
        }

        private void StartNewCameraAnimation(GameObject go)
        {
            Camera cam = go.GetComponent<Camera>();
            // An object without a Camera is left inactive, and the dancers keep their current UI
            // camera.
            if(cam!=null)
            {
                go.SetActive(true);

                for (int i = 0; i < dancers.Count; i++)
                {
                    dancers[i].ChangeTopUICamera(cam);
                }
            }
        }

        private void EndNewCameraAnimation(GameObject go)
        {
            // Acts only on an active object, so ending a camera that never started, or ending it
            // twice, does nothing.
            if(go.activeSelf)
            {
                for (int i = 0; i < dancers.Count; i++)
                {
                    dancers[i].ChangeTopUICamera(danceCamera);
                }
                go.SetActive(false);
            }
        }

        public override void EnableCameraMove(bool enable)
        {
            if (CameraCtrl != null)
            {
                CameraCtrl.EnableCameraMove(enable);
                if(!enable)
                {
                    // Turning camera movement off also ends the showtime camera and returns the
                    // dancers' UI to danceCamera.
                    if (m_idolCameraInShowTime.activeSelf)
                    {
                        EndNewCameraAnimation(m_idolCameraInShowTime);
                    }
                }
            }
        }

        protected override void LoadOpeningShow()
        {
            if (CSingleton<ClientSetting>.Singleton.
                IsOpenCameraMove)
            {
                StartNewCameraAnimation(m_idolCameraInStart);
            }
            // The 3-second delay before the base opening show runs whether or not the start camera
            // was activated.
            UICoroutine.uiCoroutine.StartCoroutine(CameraMoveInStart());
        }


        IEnumerator CameraMoveInStart()
        {
            yield return new WaitForSeconds(3.0f);
            base.LoadOpeningShow();
        }

        protected override void CameraBeginMove()
        {
            // The start camera is ended before the base camera move takes over.
            EndNewCameraAnimation(m_idolCameraInStart);
            base.CameraBeginMove();
        }

        public override void BeginShowTime()
        {
            base.BeginShowTime();

            if (CSingleton<ClientSetting>.Singleton.
                IsOpenCameraMove)
            {
                StartNewCameraAnimation(m_idolCameraInShowTime);
            }
        }

        public override void QuitShowTime()
        {
            base.QuitShowTime();
            // Called even when the setting is off, because ending an inactive camera does nothing.
            EndNewCameraAnimation(m_idolCameraInShowTime);
        }


        protected override void OnEndDancing(List<DancingResult> list)
        {
            m_isSongEnd = true;
            SetIsUseDanceEmotion(false);
            uint _gold = 0;
            uint _exp = 0;

            uint dailyGold = 0;
            uint dailyExp = 0;
            uint dailyIntimacy = 0;

            ClientData.eSettlementLevel level = ClientData.eSettlementLevel.None;

            // Stays 0 if no result has place 1, so the first dancer is treated as the winner. The
            // index comes from DancePlayerDataList but is later used to index dancers.
            int firstIndex = 0;
            //`~ 跳舞结算玩家数据
            List<SettlementPlayer> playerList = new List<SettlementPlayer>();
            ExpAdditionInfo addtionInfo = null;
            for (int i = 0, length = list.Count; i < length; i++)
            {
                // Only the local player's entry fills the reward fields. If no entry matches, they
                // stay 0 and the level stays None.
                if (list[i].m_nRoleID == CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    addtionInfo = list[i].m_ExpAdditionInfo;
                    _gold = (uint)list[i].m_nGold;
                    _exp = list[i].m_nExp;
                    level = ((ClientData.eSettlementLevel)list[i].m_nGrade);
                    dailyGold = list[i].m_nDailyGold;
                    dailyExp = list[i].m_nDailyExp;
                    dailyIntimacy = list[i].m_nDailyIntimacy;
                }
                // A result whose role ID is not in DancePlayerDataList is left out of playerList.
                int index = this.danceParam.DancePlayerDataList.FindIndex(p => p.roleId == list[i].m_nRoleID);
                if (index >= 0)
                {
                    if (list[i].m_nPlace == 1)
                    {
                        firstIndex = index;
                    }
                    SettlementPlayer rlp = new SettlementPlayer(list[i], this.danceParam.DancePlayerDataList[index].sextype, this.danceParam.DancePlayerDataList[index].roleName);
                    playerList.Add(rlp);
                }
            }

            SettlementInfo info = new SettlementInfo(true, level, _gold, _exp, this.RewardList, playerList);
            info.dailyExp = dailyExp;
            info.dailyGold = dailyGold;
            info.dailyCouple = dailyIntimacy;
            info.musicData = this.musicData;
            info.m_ExpAdditionInfo = addtionInfo;

            Messenger.Broadcast("DanceShowLight");
            UICoroutine.uiCoroutine.StartCoroutine(SetPlayerEndPosAndCenterUp(firstIndex, list, info));
        }


        private IEnumerator SetPlayerEndPosAndCenterUp(int first, List<DancingResult> list, SettlementInfo info)
        {
            yield return new WaitForSeconds(0.4f);
            for (int i = 0, length = dancers.Count; i < length; i++)
            {
                // Moves each dancer to the stage center on x and z and keeps its height.
                dancers[i].ModelTrans.localPosition = new Vector3(0, dancers[i].ModelTrans.localPosition.y, 0);
            }
            Messenger.Broadcast("HideAllToggleBtn");

            if (CSingleton<ClientSetting>.Singleton.
                IsOpenCameraMove)
            {
                StartNewCameraAnimation(m_idolCameraInEnd);
            }else
            {
                // Without camera movement, the Cinemachine brain is disabled so the manual 2-unit
                // forward push on the camera is not overridden.
                danceCamera.GetComponent<CinemachineBrain>().enabled = false;
                danceCamera.transform.localPosition += Vector3.forward * 2f;
            }

            // Starts the 7-second timer counted in Update; the waits below run inside that window.
            m_isPlayEndCamera = true;
            PlayIdolEndAnim(first);

            yield return new WaitForSeconds(0.6f);
            AudioManager.PlayAudio("idolplayofffinish", eAudioChannel.Sound_UI);
            if(CSingleton<ClientSetting>.Singleton.IsOpenScene)
            {
                if(m_danceCenter!=null)
                {
                    // 200 frames at 0.005 per frame raise the stage center and the winner by 1.0
                    // unit in total, one step per frame.
                    for (int i = 0; i < 200;i++ )
                    {
                        m_danceCenter.localPosition += Vector3.up* 0.005f;
                        dancers[first].ModelTrans.localPosition += Vector3.up * 0.005f;
                        yield return 0;
                    }
                }
            }

            // Waits for Update to clear the flag, so the settlement opens about 7 seconds after
            // the end camera started.
            while(m_isPlayEndCamera)
            {
                yield return 0;
            }
            Messenger.Broadcast("DanceEndResult");
            OpenSettlementWnd(info);
        }

        private void PlayIdolEndAnim(int first)
        {
            // Non-winners take ranks in dancer order from 2. Rank 2 plays _02, rank 3 plays _04,
            // rank 4 plays _03, and any later rank gets no animation. For example, with first = 1
            // and four dancers, dancers 0, 2 and 3 get ranks 2, 3 and 4.
            int rank = 2;
            for (int i = 0; i < dancers.Count; i++)
            {
                if(i == first)
                {
                    dancers[i].PlayModelLoopAnim("guanjun_ouxiang_01");
                }else
                {
                    if (rank == 2)
                    {
                        dancers[i].PlayModelLoopAnim("guanjun_ouxiang_02");
                    }
                    if (rank == 3)
                    {
                        dancers[i].PlayModelLoopAnim("guanjun_ouxiang_04");
                    }
                    if(rank == 4)
                    {
                        dancers[i].PlayModelLoopAnim("guanjun_ouxiang_03");
                    }
                    rank++;
                }
            }
        }
    }
}
