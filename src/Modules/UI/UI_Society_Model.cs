/*
 * Shows a character model of the local player or another player in a social panel, with buttons to
 * send a gift, confess, view info and trace the player. ShowModel is a coroutine. For the local
 * player it builds the model from the equipped clothing directly. For others it requests their
 * info and waits until the "GetOtherRoleInfo" message arrives; OnGetPlayerInfoRes then builds the
 * model and decides which buttons are usable. ShowRoleModel and HideModel share mOtherCharacter
 * and the texture control's TargetPlayer, so a new model always replaces the old one. The click
 * handlers read m_OtherPlayerInfo, which is filled by that reply.
 */
using Modules.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;
using Common.Messenger;
using ClientData;
using NewPlayer;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Society_Model : MonoBehaviour {
        [SerializeField] 
        GameObject m_Root;
        [SerializeField] 
        GameObject m_ModelRoot;
        [SerializeField] 
        GameObject m_BtnSendPresent;
        [SerializeField] 
        GameObject m_BtnConfess;
        [SerializeField] 
        GameObject m_BtnPlayerInfo;
        [SerializeField] 
        GameObject m_BtnFindTa;
        [SerializeField] 
        UICharacterTextureCtrl m_CharacterCtr;
        [SerializeField] 
        UILabel m_LblPos;   
        [SerializeField] 
        UILabel labelClothMax;

        /// <summary>
        /// Colliders and sprites are cached in Awake so buttons can be disabled and darkened
        /// without repeated GetComponent calls.
        /// </summary>
        private Collider BtnFindTaCollider { get; set; }

        private Collider BtnConfessCollider { get; set; }

        private Collider BtnSendPresentCollider { get; set; }

        private UISprite BtnFindTaSp { get; set; }

        private UISprite BtnConfessSp { get; set; }

        private UISprite BtnSendSp { get; set; }

        /// <summary>
        /// Role whose model is shown or being loaded. Together with a non-null TargetPlayer, it
        /// lets ShowModel skip reloading the same role.
        /// </summary>
        uint                    m_PlayerInfoID;
        OtherPlayerInfo         m_OtherPlayerInfo;
        UIPlayer                mOtherCharacter;
        
        bool                    isSelf;
        /// <summary>
        /// Set by OnGetPlayerInfoRes; ShowModel polls it each frame while waiting for the reply.
        /// </summary>
        bool                    isGetPlayerInfo;
        /// <summary>
        /// Decides at the end of OnGetPlayerInfoRes whether the find button stays usable.
        /// </summary>
        bool                    canTrace;
        
        // Use this for initialization
        void Awake () {
            UIEventListener.Get(m_BtnSendPresent).onClick=OnClickSendPersent;
            UIEventListener.Get(m_BtnConfess).onClick = OnClickBtnConfess;
            UIEventListener.Get(m_BtnPlayerInfo).onClick = OnClickBtnPlayerInfo;
            UIEventListener.Get(m_BtnFindTa).onClick = OnClickBtnFindTa;
            BtnFindTaCollider = m_BtnFindTa.GetComponent<Collider>();
            BtnConfessCollider = m_BtnConfess.GetComponent<Collider>();
            BtnSendPresentCollider = m_BtnSendPresent.GetComponent<Collider>();

            BtnFindTaSp = m_BtnFindTa.GetComponent<UISprite>();
            BtnConfessSp = m_BtnConfess.GetComponent<UISprite>();
            BtnSendSp = m_BtnSendPresent.GetComponent<UISprite>();
        }        

        public IEnumerator ShowModel(uint roleID,bool needHideBtn=false)
	    {
            if (!m_Root.activeSelf)
            {
                m_Root.SetActive(true);
            }
            m_ModelRoot.SetActive(true);
            isSelf = false;
            m_LblPos.cachedGameObject.SetActive(false);
            // A role ID of 0 is treated as the local player.
            if (roleID==0 ||CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID == roleID)
            {
                isSelf = true;
                // Returns early if the local player's model is already on screen.
                if (m_CharacterCtr.TargetPlayer != null
                    && m_PlayerInfoID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    yield break;
                }
                HideModel();

                // Null slots in the equipped clothing list are dropped before the model is built.
                List<ClientItemData> array = new List<ClientItemData>();
                List<ClientItemData> list = CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth();
                for (int i = 0, max = list.Count; i < max; i++)
                {
                    if (list[i] != null)
                    {
                        array.Add(list[i]);
                    }
                }
                yield return StartCoroutine(ShowRoleModel(
                    CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID,
                    array, 
                    CSingleton<ClientSpirit>.Singleton.LeadingSpirit, 
                    true));
                m_PlayerInfoID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
                labelClothMax.text = CSingleton<ClientPlayer>.Singleton.RoleInfo.MaxClothMagnificence.ToString();
                // All four social buttons are hidden when the model shows the local player.
                m_BtnConfess.SetActive(false);
                m_BtnFindTa.SetActive(false);
                m_BtnPlayerInfo.SetActive(false);
                m_BtnSendPresent.SetActive(false);
            }
            else
            {
                // Same early return when this other role is already displayed.
                if (m_CharacterCtr.TargetPlayer != null
                    && m_PlayerInfoID == roleID)
                {
                    yield break;
                }
                m_BtnConfess.SetActive(!needHideBtn);
                m_BtnFindTa.SetActive(!needHideBtn);
                m_BtnPlayerInfo.SetActive(!needHideBtn);
                m_BtnSendPresent.SetActive(!needHideBtn);
                // Stored before the reply arrives, so the handlers that pass m_PlayerInfoID target
                // this role.
                m_PlayerInfoID = roleID;
                isGetPlayerInfo=false;
                // The listener is added before the request is sent so it is in place for the
                // reply; OnGetPlayerInfoRes removes it again.
                Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
                CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(roleID);
                // The coroutine ends once the reply arrives, not once the model has loaded,
                // because OnGetPlayerInfoRes starts ShowRoleModel without waiting for it.
                while(!isGetPlayerInfo)
                {
                    yield return null;
                }
            }
        }
        void OnGetPlayerInfoRes(OtherPlayerInfo info)
        {
            isGetPlayerInfo=true;
            // Removal happens before the null check, so a destroyed panel does not stay
            // subscribed.
            Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
            // Unity's overloaded equality makes a destroyed component compare equal to null, so
            // nothing is touched after the panel is gone.
            if (this==null)
            {
                return;
            }
            m_OtherPlayerInfo=info;
            StartCoroutine(ShowRoleModel(
                info.ModelID,
                info.Equip,
                info.LeadingSpirit,
                true));
            canTrace=false;
            labelClothMax.text = info.BaseInfo.m_nMaxClothMagnificence.ToString();
            if (isSelf)
            {
                BtnFindTaCollider.enabled = false;
                BtnConfessCollider.enabled = false;
                BtnSendPresentCollider.enabled = false;
                BtnFindTaSp.color = Color.black;
                BtnConfessSp.color = Color.black;
                BtnSendSp.color = Color.black;
            }
            else
            {
                BtnFindTaCollider.enabled = true;
                // Confess is usable only when both the other player and the local player are
                // single; otherwise its sprite is also darkened.
                BtnConfessCollider.enabled = info.IsSingle && CSingleton<ClientCouple>.Singleton.Single;
                BtnSendPresentCollider.enabled = true;
                BtnFindTaSp.color = Color.white;
                BtnConfessSp.color = info.IsSingle && CSingleton<ClientCouple>.Singleton.Single ? Color.white : Color.black;
                BtnSendSp.color = Color.white;
                // The position text is shown only for online players while the trace feature is
                // switched on.
                if (info.IsOnline && CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_Trace))
                {
                    m_LblPos.cachedGameObject.SetActive(true);
                    m_LblPos.text=info.GetPositionString(out canTrace);
                    canTrace = true;
                }
            }
            if (!canTrace)
            {
                BtnFindTaCollider.enabled = false;
                BtnFindTaSp.color = Color.black;
            }
        }
        public void HideModel()
	    {
            m_ModelRoot.SetActive(false);
            // Clearing TargetPlayer makes the next ShowModel call reload instead of returning
            // early.
            m_CharacterCtr.TargetPlayer = null;
            if (mOtherCharacter != null)
            {
                // The UI character is destroyed through the player manager by its number before
                // the reference is dropped.
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(mOtherCharacter.number);
                mOtherCharacter = null;
            }
        }
        public void ShowUI()
        {
            m_Root.SetActive(true);
        }
        public void HideUI()
        {
            m_Root.SetActive(false);
        }
        IEnumerator ShowRoleModel(
            uint modeID,
            List<ClientItemData> equipList,
            ClientSpiritData spiritData,
            bool isUseSpiritSkill)
        {
            HideModel();
            m_ModelRoot.SetActive(true);
            // The render texture stays hidden until the new character and its camera exist, so no
            // stale frame is shown.
            m_CharacterCtr.ui_Tx.cachedGameObject.SetActive(false);
            bool isLoad = false;
            // The callback sets isLoad, keeps the new character, creates its camera at the
            // texture's size and binds it to the texture control.
            Common.AppInterface.GUIModule.ShowUIPlayer(modeID, equipList, (result) =>
            {
                isLoad=true;
                mOtherCharacter = result;
                mOtherCharacter.CreateRoleCamera(m_CharacterCtr.ui_Tx.width, m_CharacterCtr.ui_Tx.height);
                m_CharacterCtr.TargetPlayer = mOtherCharacter;
            }, 
            spiritData,
            isUseSpiritSkill,
            true,
            true);
            while (!isLoad)
            {
                yield return null;
            }
            // One extra frame passes after loading before the texture is shown.
            yield return null;
            m_CharacterCtr.ui_Tx.cachedGameObject.SetActive(true);
            // Turns off the wait message once the model is visible.
            UIMessageMgr.ShowMsgWait(false, "");
        }
        #region 点击按钮

        void OnClickSendPersent(GameObject go)
        {
            // Each click handler checks the blacklist first, using the info from the last reply.
            if (CSingleton<ClientFriend>.Singleton.IsInBlackList(m_OtherPlayerInfo.RoleID))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
            }
            else if (UI_ExpressLoveWnd.IsOnline(m_OtherPlayerInfo.RoleID))
            {
                UI_PresentGiftWnd.Content content =
                    new UI_PresentGiftWnd.Content(m_OtherPlayerInfo.RoleID, m_OtherPlayerInfo.Name, null);
                UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_present_gift, UIFlag.ui_society, false, content);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家不在线"));
            }
        }
        void OnClickBtnConfess(GameObject go)
        {
            if (CSingleton<ClientFriend>.Singleton.IsInBlackList(m_OtherPlayerInfo.RoleID))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
            }
            else if (UI_ExpressLoveWnd.IsOnline(m_OtherPlayerInfo.RoleID))
            {
                if (m_OtherPlayerInfo.IsSingle)
                {
                    // The confess window receives the role ID currently shown.
                    UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_express_love, UIFlag.ui_society, false, m_PlayerInfoID);
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("此好友不是单身"));
                }
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家不在线"));
            }
        }
        void OnClickBtnPlayerInfo(GameObject go)
        {
            // For the local player, the player's own personal info window opens instead.
            if(isSelf)
            {
                UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_personal_info_new, UIFlag.ui_society);
            }
            else if (CSingleton<ClientFriend>.Singleton.IsInBlackList(m_OtherPlayerInfo.RoleID))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
            }
            else
            {
                UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_other_player_info_new, UIFlag.ui_society, false, m_PlayerInfoID);
            }
        }

        void OnClickBtnFindTa(GameObject go)
        {
            if (CSingleton<ClientFriend>.Singleton.IsInBlackList(m_OtherPlayerInfo.RoleID))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
            }
            else
            {
                // Asks the room logic to trace the role currently shown.
                CSingleton<ClientRoom>.Singleton.TraceRoomRole(m_OtherPlayerInfo.RoleID);
            }
        }
        #endregion
    }
}
