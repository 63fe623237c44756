/*
 * Shows the couple panel: a search view when the player has no partner, otherwise the partner's
 * info plus a two-character animation. Reset chooses between those views. When a partner exists
 * but their data is not yet cached, Reset subscribes to "GetOtherRoleInfo" and requests the data.
 * OnGetPlayerInfoRes then finishes the setup by adding an AnimationCouple component and calling
 * ShowCouple. The cached partner info and animation component survive repeated Reset calls until
 * Dispose clears them. The character callback given to Reset is stored so ShowCouple can call it
 * once the models are ready.
 */
using ClientData;
using Common;
using Common.Messenger;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UICoupleCtrl : MonoBehaviour, UI_ConfirmBreakUpWnd.IHandler
    {
        [SerializeField]
        private UI_CoupleInfo m_coupleInfoRoot = null;
        [SerializeField]
        private UI_SearchCouple m_searchCoupleRoot = null;
        
        /// <summary>
        /// Partner data cached after the first successful request; when it is non-null,
        /// m_animCouple was created alongside it in OnGetPlayerInfoRes.
        /// </summary>
        private ClientData.OtherPlayerInfo m_couplePlayerInfo = null;
            
        private AnimationCouple m_animCouple = null;

        /// <summary>
        /// Stored by Reset; it receives null in the single case, otherwise the player's animated
        /// character.
        /// </summary>
        private System.Action<NewPlayer.UIPlayer> m_howToShowCharacter;

        public void Reset(System.Action<NewPlayer.UIPlayer> howToShowCharacter)
        {
            gameObject.SetActive(true);

            m_howToShowCharacter = howToShowCharacter;

            if (ClientData.ClientCouple.Singleton.Single)
            {
                ResetContent(null, null);
                howToShowCharacter(null);
                
            }
            else
            {
                if (m_couplePlayerInfo != null)
                {
                    howToShowCharacter(m_animCouple.Character);

                    ResetContent(m_couplePlayerInfo, m_animCouple);
                }
                else
                {
                    // The listener is added before the request is sent so the response cannot
                    // arrive unobserved; OnGetPlayerInfoRes removes it again.
                    Messenger<ClientData.OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
                    ClientData.ClientPlayer.Singleton.GetOtherPlayerInfoAsync(ClientData.ClientCouple.Singleton.CoupleId);
                }
            }
        }

        private void OnGetPlayerInfoRes(ClientData.OtherPlayerInfo info)
        {
            // Removed before the destroyed check so a dead panel does not keep receiving
            // responses.
            Messenger<ClientData.OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetPlayerInfoRes);

            // Unity's overloaded equality makes a destroyed component compare equal to null, so a
            // response that arrives after the panel is destroyed is ignored.
            if (null == this)
            {
                return;
            }

            m_couplePlayerInfo = info;

            m_animCouple = gameObject.AddComponent<AnimationCouple>();
            
            ResetContent(info, m_animCouple);

            ShowCouple(GameHelper.GetSelfEquip());
        }

        public void ShowCouple(List<ClientData.ClientItemData> equips)
        {
            bool isShowMount = ClientData.ClientPlayer.Singleton.IsShowMountAnim;
            ClientData.ClientItemData _data = null;
            // The handler clears itself on its first call, making this a one-shot wait for the
            // couple action data before the models are built.
            ClientData.ClientCouple.Singleton.ListenCoupleActionDone(delegate
            {
                ClientData.ClientCouple.Singleton.ListenCoupleActionDone(null);

                // Builds both models from the player's and partner's model IDs and equipment plus
                // the couple actions in use; the trailing delegate runs once they are ready.
                m_animCouple.Reset(ClientData.ClientPlayer.Singleton.RoleInfo.ModelID, equips, m_couplePlayerInfo.ModelID, m_couplePlayerInfo.Equip, ClientData.ClientCouple.Singleton.UsedCoupleActions, delegate {
                    if (isShowMount)
                    {
                        Item_t_animation_card couple_item = Config_t_animation_card.Singleton.GetConfig(ClientData.ClientPlayer.Singleton.CurSetHorseCardID);
                        if (couple_item != null)
                        {
                            _data = ClientData.ClientItemData.CreateItem(couple_item.f_item);
                        }
                        // Mounting happens only when the configured horse card resolves to an
                        // item; a zero default rotation leaves the model's rotation as built.
                        if (_data != null)
                        {
                            m_animCouple.Character.PutOnOneCostumes(_data, true);

                            var tb = Config_t_equip.Singleton.GetConfig(couple_item.f_item);
                            if (tb != null && tb.f_DefaultRotation != 0)
                            {
                                m_animCouple.Character.model.transform.localRotation = Quaternion.Euler(new Vector3(0, tb.f_DefaultRotation, 0));
                            }

                            // The partner is seated as a passenger on whatever vehicle the
                            // player's model ended up on.
                            if (m_animCouple.Character.model.CurrentVehicle != null)
                                m_animCouple.CoupleCharacter.model.PassengerOnVehicle(m_animCouple.Character.model.CurrentVehicle);
                        }
                    }
                    m_howToShowCharacter(m_animCouple.Character);
                }, isShowMount);
            });          
        }

        private void ResetContent(ClientData.OtherPlayerInfo couplePlayerInfo, AnimationCouple animationCouple)
        {
            bool single = ClientData.ClientCouple.Singleton.Single;
            // Guards the partnered case with no data: it logs and returns without toggling either
            // view.
            if (!single && null == couplePlayerInfo)
            {
                Debug.LogError("!single && couplePlayerInfo == null");
                return;
            }

            m_coupleInfoRoot.gameObject.SetActive(!single);
            m_searchCoupleRoot.gameObject.SetActive(single);

            if (single)
            {
                m_searchCoupleRoot.Reset();
            }
            else
            {
                m_coupleInfoRoot.Reset(this, couplePlayerInfo, animationCouple);
            }
        }

        void UI_ConfirmBreakUpWnd.IHandler.OnBreakUp()
        {
            ClientData.ClientCouple.Singleton.ClearCouple();

            // This switches to the search view only if Single reads true after ClearCouple;
            // otherwise ResetContent logs its error and changes nothing.
            ResetContent(null, null);
        }

        public void RefreshCoupleCards()
        {
            // Unity's bool conversion is false for a missing or destroyed component, so nothing is
            // queued before the couple view has been built.
            if (m_animCouple)
            {
                ClientData.ClientCouple.Singleton.ListenCoupleActionDone(delegate
                {
                    ClientData.ClientCouple.Singleton.ListenCoupleActionDone(null);
                    m_animCouple.ResetCards(ClientData.ClientCouple.Singleton.UsedCoupleActions);
                });
            }
        }

        public void Dispose()
        {
            if (m_animCouple)
            {
                m_animCouple.DestroyUICharacter();
                m_animCouple = null;
            }
            // Clearing the cached info forces the next Reset to request the partner data again.
            m_couplePlayerInfo = null;
        }
    }
}
