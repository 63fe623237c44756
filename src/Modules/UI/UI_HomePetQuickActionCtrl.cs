/*
 * Shows feed and pet buttons for a home pet the local player has clicked while close enough.
 * Distance messages record the pet type id and whether feeding is in range. A pet click first
 * checks the pet's state, then either toggles the buttons off or, when in range, holds the pet
 * idle, shows the buttons, sends a stop state and starts a three-second timer. Update sends a walk
 * state once the timer expires. A feed or pet click checks state again, plays WeiShi or FuMo on
 * the pet and cancels the timer.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using ClientData;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;


namespace Modules.UI
{
    public class UI_HomePetQuickActionCtrl : UI_BaseWidget
    {
        [SerializeField]
        private GameObject m_btnDaut = null;

        [SerializeField]
        private GameObject m_btnFeed = null;

        // 奖励列表
        private List<RewardItemElem> m_rewards = null;

        /// <summary>
        /// Depends on m_pet, which is only set by a successful TryShow.
        /// </summary>
        public Room.RoomPlayer ObjPlayer
        {
            get { return m_pet.Room.LocalPlayer; }
        }

        /// <summary>
        /// Set by the in-distance message and cleared by the out-distance message; TryShow reads
        /// it.
        /// </summary>
        private bool m_inFeedDistance = false;
        /// <summary>
        /// Pet type id from the last in-distance message, used in every state request and
        /// broadcast.
        /// </summary>
        private uint petId;

        private HomePet m_pet = null;

      

        private void Awake()
        {
            // The widget starts hidden and is shown only through TryShow.
            Show = false;
            m_btnDaut.SetActive(true);
            m_btnFeed.SetActive(true);
            UIEventListener.Get(m_btnDaut).onClick = OnClickDaut;
            UIEventListener.Get(m_btnFeed).onClick = OnClickFeed;

            Common.Messenger.Messenger<GameObject>.AddListener("HomePetClicked", TryShow);
            Common.Messenger.Messenger<uint>.AddListener("HomePetInFeedDistance", InFeedDistance);
            Common.Messenger.Messenger.AddListener("HomePetOutFeedDistance", OutFeedDistance);

        }

        private void OnDestroy()
        {
            Common.Messenger.Messenger<GameObject>.RemoveListener("HomePetClicked", TryShow);
            Common.Messenger.Messenger<uint>.RemoveListener("HomePetInFeedDistance", InFeedDistance);
            Common.Messenger.Messenger.RemoveListener("HomePetOutFeedDistance", OutFeedDistance);
        }

        private void OnClickFeed(GameObject go)
        {
            InteractDeer(true);
        }

        private void OnClickDaut(GameObject go)
        {
            InteractDeer(false);
        }

        //返回宠物类型id
        private void InFeedDistance(uint id)
        {
            petId = id;
            m_inFeedDistance = true;
        }
        private void OutFeedDistance()
        {
            Show = false;
            m_inFeedDistance = false;
        }

        private void TryShow(GameObject objPet)
        {
            uint msgID = 0;
            GameMsg_C2S_CheckPetState req = new GameMsg_C2S_CheckPetState();
            req.m_nHomeRoleID = CSingleton<ClientCourtyard>.Singleton.CurHomeID;
            req.m_nPetTypeID = petId;
            // msgID changes only if the callback runs before SendCheckPetState returns. Otherwise
            // it is still 0 at the check below.
            CSingleton<ClientCourtyard>.Singleton.SendCheckPetState(req, (res) =>
            {
                msgID = res.m_nMsgCode;
            });
            if (msgID != 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("被人抢先了~"));
                return;
            }
            // A second click hides the buttons but leaves a running timer alone, so the walk state
            // is still sent when it expires.
            if (Show == true)
            {
                Show = false;
                return;
            }
            // Outside feeding range a click does nothing after the state check.
            if (m_inFeedDistance)
            {              
                Common.Messenger.Messenger<uint>.Broadcast("SetPetStateIdle", petId);
       
                needAddTimer = true;
                timer = 0;
                Show = true;
               
                // The HomePet is looked up among the children of the clicked object's parent.
                m_pet = objPet.transform.parent.GetComponentInChildren<HomePet>();
                
                if (!m_pet)
                {
                    Debug.LogError("Cann't find pet.");
                    return;
                }
                // Sends the KeepStop state with the pet's index, position and rotation, tagged
                // with the current home and the local role id.
                CSingleton<ClientCourtyard>.Singleton.ChangeHomeShowState(petId, (byte)Room.EventIndex.ChangeState, (byte)Room.PetFSMStateType.KeepStop, m_pet.index, m_pet.transform.position.x, m_pet.transform.position.y, m_pet.transform.position.z, m_pet.transform.rotation.x, m_pet.transform.rotation.y, m_pet.transform.rotation.z,
                    CSingleton<ClientCourtyard>.Singleton.CurHomeID, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, 5);
            }
        }

        bool needAddTimer = false;
        float timer = 0;
        private void Update()
        {
            if (needAddTimer)
            {
                timer += Time.deltaTime;
            }
            // Three seconds after the pet was stopped with no feed or pet click, the pet's
            // position is refreshed, the buttons are hidden and a Walk state is sent with index +
            // 1.
            if (needAddTimer && (timer > 3))
            {
                m_pet.SelfUpdatePetPos();
                Show = false;               
                CSingleton<ClientCourtyard>.Singleton.ChangeHomeShowState(petId, (byte)Room.EventIndex.ChangeState, (byte)Room.PetFSMStateType.Walk, m_pet.index+1, m_pet.transform.position.x, m_pet.transform.position.y, m_pet.transform.position.z, m_pet.transform.rotation.x, m_pet.transform.rotation.y, m_pet.transform.rotation.z,
                    CSingleton<ClientCourtyard>.Singleton.CurHomeID, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, 0);
                // Clearing both values stops Update from sending the walk state again.
                timer = 0;
                needAddTimer = false;
            }
        }

        private void InteractDeer(bool feed)
        {
            if (!m_pet)
                return;

            // A pet that is not in its normal state refuses both actions and shows a tip instead.
            if (!m_pet.CanInteract())
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("回复到正常状态才能够交互哦"));
                return;
            }
            uint msgID = 0;
            GameMsg_C2S_CheckPetState req = new GameMsg_C2S_CheckPetState();
            req.m_nHomeRoleID = CSingleton<ClientCourtyard>.Singleton.CurHomeID;
            req.m_nPetTypeID = petId;
            CSingleton<ClientCourtyard>.Singleton.SendCheckPetState(req, (res) =>
            {
                msgID = res.m_nMsgCode;
            });
            if (msgID != 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("被人抢先了~"));
                return;
            }
            Show = false;


            if (feed)
            {
                m_pet.WeiShi();
            }
            else
            {
                m_pet.FuMo();
            }
            // Cancels the pending walk-resume from Update, so the pet's later state comes from
            // WeiShi or FuMo.
            needAddTimer = false;
        }
    }
}
