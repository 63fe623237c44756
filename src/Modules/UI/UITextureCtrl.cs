/*
 * Shows 3D character avatars that a UICharacterTextureCtrl displays in the UI, either a single
 * player or a couple. A player-info event decides whose avatar to build. For the local role it
 * uses the current equipment; for any other role it asks for that player's info, and it may also
 * ask for the partner's. Replies arrive on the GetOtherRoleInfo event, whose listener is added
 * just before each request and removed after each reply. Every path that creates, replaces or
 * destroys an avatar also updates the texture controller's TargetPlayer. While m_CharacterPlayer
 * is set, further ShowCharacter calls only retarget it.
 */
using ClientData;
using Common;
using Common.Messenger;
using static GameDefine;
using NewPlayer;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network;

namespace Modules.UI
{
    public class UITextureCtrl : MonoBehaviour
    {
        public Vector2Int m_Size = new Vector2Int(1080, 720);
        public bool m_IsShowCharacter = false;
        public UICharacterTextureCtrl m_UICharacterTextureCtrl;
        public bool m_IsShowCouple = false;
        public bool m_IsShowSpirit = false;

        /// <summary>
        /// Cached info of the viewed player when that player is not the local role; ShowCouple
        /// needs it.
        /// </summary>
        ClientData.OtherPlayerInfo m_OtherSelfInfo;
        ClientData.OtherPlayerInfo m_OtherCoupleInfo;
        UIPlayer m_CharacterPlayer;
        UIPlayer m_CouplePlayer;
        AnimationCouple m_AnimCouple;

        /// <summary>
        /// Role whose info event arrived last. m_CoupleID stays 0 until the partner's reply is
        /// matched, and m_TargetID is 0, which accepts any role.
        /// </summary>
        uint m_RoleID = 0;
        uint m_CoupleID = 0;
        uint m_TargetID = 0;
        List<ItemCloth_3rdType> hideCloths;
        void Awake()
        {
            Messenger<uint>.AddListener("Str_OnGetPlayerInfoHandle", OnGetPlayerInfoRes);
        }

        /// <summary>
        /// The GetOtherRoleInfo listener is removed too, because this object may be destroyed while
        /// a reply is still pending.
        /// </summary>
        void OnDestroy()
        {
            Messenger<uint>.RemoveListener("Str_OnGetPlayerInfoHandle", OnGetPlayerInfoRes);
            Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetOtherPlayerInfoRes);

            DestroyCharacter();
        }

        /// <summary>
        /// For the local role it shows the avatar from equipped clothes and, when couple display is
        /// on and the player has a partner, asks for the partner's info. For other roles it asks
        /// for that role's info.
        /// </summary>
        void OnGetPlayerInfoRes(uint roleId)
        {
            m_RoleID = roleId;

            if (m_TargetID == 0 || m_RoleID == m_TargetID)
            {
                if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID == m_RoleID)
                {
                    ShowSelfCharacter(CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth());
                    if (m_IsShowCouple && !CSingleton<ClientCouple>.Singleton.Single)
                    {
                        Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetOtherPlayerInfoRes);
                        CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(CSingleton<ClientCouple>.Singleton.CoupleId);
                    }
                }
                else
                {
                    Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetOtherPlayerInfoRes);
                    CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(roleId);
                }
            }
        }

        /// <summary>
        /// Handles replies in two steps. For example, viewing player A whose partner is B: A's
        /// reply shows A and requests B; B's reply has CoupleID equal to A, so B becomes m_CoupleID
        /// and the couple is shown.
        /// </summary>
        void OnGetOtherPlayerInfoRes(OtherPlayerInfo info)
        {
            // ShowCharacter keeps an existing avatar, so the partner's reply does not replace the
            // first one shown.
            ShowOtherCharacter(info);
            // The listener stays registered only while a reply is awaited; the partner request
            // below re-uses the same event, so it registers again first.
            Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetOtherPlayerInfoRes);

            bool isOwner = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID == m_RoleID;
            if (m_IsShowCouple && m_CoupleID == 0)
            {
                if (info.RoleID == m_RoleID)
                {
                    if (!isOwner)
                        m_OtherSelfInfo = CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfo(m_RoleID);
                    Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetOtherPlayerInfoRes);
                    CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(info.CoupleID);
                }
                else if (info.CoupleID == m_RoleID)
                {
                    // Setting m_CoupleID makes later replies skip the couple branch.
                    m_CoupleID = info.RoleID;
                    m_OtherCoupleInfo = info;
                    // The owner's couple appears at once; for other players it waits for
                    // ClientCouple's couple-action-done callback.
                    if (isOwner)
                        ShowCouple();
                    else
                        CSingleton<ClientCouple>.Singleton.ListenCoupleActionDone(() =>
                        {
                            ShowCouple();
                        });
                }
            }
        }

        /// <summary>
        /// Chooses the first model and equipment from the local player or from m_OtherSelfInfo, so
        /// a non-owner path needs the info cached in OnGetOtherPlayerInfoRes.
        /// </summary>
        void ShowCouple()
        {
            bool isOwner = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID == m_RoleID;
            List<ClientItemData> equips = isOwner
                ? global::JallaRa.GameHelper.GetSelfEquip()
                : m_OtherSelfInfo.Equip;
            uint modelId = isOwner
                ? CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID
                : m_OtherSelfInfo.ModelID;
            Mono.StartCoroutine(ShowDoubleCharacter(modelId, equips, m_OtherCoupleInfo.ModelID, m_OtherCoupleInfo.Equip));
        }

        /// <summary>
        /// Completes after the GUIModule coroutine finishes. Audio and loop animations play only
        /// for non-empty names, so the defaults skip them.
        /// </summary>
        public IEnumerator ShowDoubleCharacter(uint firstModelID, List<ClientItemData> firstEquips, uint secondModelID, List<ClientItemData> secondEquips, string audioName = "", string firstAnim = "", string secondAnim = "")
        {
            var coroutine = Common.AppInterface.GUIModule.ShowCoupleModels(firstModelID, firstEquips, secondModelID, secondEquips, (p1, p2) =>
             {
                 // Only the first avatar gets a role camera, and it also becomes the texture
                 // target.
                 p1.CreateRoleCamera();
                 // A single avatar shown before the pair is released, not left behind.
                 DestroyCharacter();
                 m_CharacterPlayer = p1;
                 m_CouplePlayer = p2;
                 m_UICharacterTextureCtrl.TargetPlayer = m_CharacterPlayer;

                 if (!string.IsNullOrEmpty(audioName))
                 {
                     AudioManager.PlayAudio(audioName);
                 }
                 if (!string.IsNullOrEmpty(firstAnim))
                     m_CharacterPlayer.model.PlayLoopAnim(firstAnim);
                 if (!string.IsNullOrEmpty(secondAnim))
                     m_CouplePlayer.model.PlayLoopAnim(secondAnim);
             });
            yield return Mono.StartCoroutine(coroutine);
        }

        /// <summary>
        /// 双人动作
        /// </summary>
        public void DoubleAnimationCouple(uint firstModelID, List<ClientData.ClientItemData> firstEquips, uint secondModelID, List<ClientData.ClientItemData> secondEquips)
        {
            // The component is added once and reused until DestroyCoupleAll removes it.
            if (m_AnimCouple == null)
                m_AnimCouple = this.gameObject.AddComponent<AnimationCouple>();

            // Nothing is built until ClientCouple reports a couple action as done. The avatars are
            // then rebuilt with ClientCouple's used actions, and the texture target is set once
            // AnimationCouple reports them ready.
            CSingleton<ClientCouple>.Singleton.ListenCoupleActionDone(() =>
            {
                CSingleton<ClientCouple>.Singleton.ListenCoupleActionDone(null);
                m_AnimCouple.Reset(firstModelID, firstEquips, secondModelID, secondEquips, CSingleton<ClientCouple>.Singleton.UsedCoupleActions, () =>
                {
                    m_UICharacterTextureCtrl.TargetPlayer = m_AnimCouple.Character;
                });
            });
        }

        /// <summary>
        /// Converts both item dictionaries to equipment lists and hands them to the list overload.
        /// </summary>
        public void DoubleAnimationCouple(uint firstModelID, Dictionary<uint, ItemDiscolor> firstItems, uint secondModelID, Dictionary<uint, ItemDiscolor> secondItems)
        {
            if (m_AnimCouple == null)
                m_AnimCouple = this.gameObject.AddComponent<AnimationCouple>();

            List<ClientItemData> firstEquips = new List<ClientItemData>();
            InitEquipData(firstItems, ref firstEquips);
            List<ClientItemData> secondEquips = new List<ClientItemData>();
            InitEquipData(secondItems, ref secondEquips);

            DoubleAnimationCouple(firstModelID, firstEquips, secondModelID, secondEquips);
        }

        public void ShowSelfCharacter(List<ClientData.ClientItemData> equipCloths)
        {
            ShowCharacter(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID,
             equipCloths,
             CSingleton<ClientSpirit>.Singleton.LeadingSpirit);
        }

        void ShowOtherCharacter(ClientData.OtherPlayerInfo info)
        {
            ShowCharacter(info.ModelID, info.Equip, info.LeadingSpirit);
        }

        /// <summary>
        /// 单人展示
        /// </summary>
        public void ShowCharacter(uint modelID, List<ClientData.ClientItemData> equips,
            ClientSpiritData spiritData, string audioName = "", string firstAnim = "",
            float? playerCameraFOV = null, bool isShowAction = true)
        {
            // An existing avatar is only retargeted, and the model, equipment and animation
            // arguments are ignored; call DestroyCharacter first to show someone else.
            if (m_CharacterPlayer != null)
            {
                m_UICharacterTextureCtrl.TargetPlayer = m_CharacterPlayer;
                return;
            }

            // The avatar is stored inside the callback, so m_CharacterPlayer stays null until it
            // arrives. Spirit data is passed only when m_IsShowSpirit is set.
            Common.AppInterface.GUIModule.ShowUIPlayer(modelID, equips, (UIPlayer result) =>
            {
                m_CharacterPlayer = result;
                if (playerCameraFOV != null)
                    m_CharacterPlayer.CreateRoleCamera().fieldOfView = (float)playerCameraFOV;
                else
                    m_CharacterPlayer.CreateRoleCamera();

                m_UICharacterTextureCtrl.TargetPlayer = m_CharacterPlayer;
                if (!string.IsNullOrEmpty(firstAnim))
                {
                    m_CharacterPlayer.model.PlayOnceAnim(firstAnim);
                }
                if (!string.IsNullOrEmpty(audioName))
                {
                    AudioManager.PlayAudio(audioName);
                }
            }, m_IsShowSpirit ? spiritData : null, m_IsShowSpirit, true, isShowAction);
        }

        public void ShowCharacter(uint modelID, Dictionary<uint, ItemDiscolor> dic, List<ItemCloth_3rdType> hideCloths = null,
            ClientSpiritData spiritData = null, string audioName = "", string firstAnim = "",
            float? playerCameraFOV = null, bool isShowAction = true)
        {
            if (m_CharacterPlayer != null)
            {
                m_UICharacterTextureCtrl.TargetPlayer = m_CharacterPlayer;
                return;
            }
            // Remembered for RefreshClothAndEquip. It is set only when a new avatar is built,
            // because the early return above skips it.
            this.hideCloths = hideCloths;

            Dictionary<uint, ItemDiscolor> newDic = null;

            // Drops every item whose config f_Type2 is in hideCloths. With no hide list the
            // original dictionary is used as is.
            if (hideCloths != null && hideCloths.Count > 0)
            {
                newDic = new Dictionary<uint, ItemDiscolor>();

                foreach (var item in dic)
                {
                    var tmp = Config_t_item.Singleton.GetConfig(item.Key);
                    if (!hideCloths.Contains((ItemCloth_3rdType)tmp.f_Type2))
                    newDic.Add(item.Key, item.Value);
                }
            }
            else
            {
                newDic = dic;
            }

            List<ClientItemData> equipCloths = new List<ClientItemData>();

            InitEquipData(newDic, ref equipCloths);

            ShowCharacter(modelID, equipCloths, spiritData, audioName, firstAnim, playerCameraFOV, isShowAction);
        }

        /// <summary>
        /// Applies recolours to the current avatar, skipping the same hidden types, so an avatar
        /// must already exist.
        /// </summary>
        public void RefreshClothAndEquip(Dictionary<uint, ItemDiscolor> equipDiscolors)
        {
            List<DiscolorCustomData> datas = new List<DiscolorCustomData>();

            foreach (var item in equipDiscolors.Keys)
            {
                if (hideCloths != null && hideCloths.Count > 0)
                {
                    var tmp = Config_t_item.Singleton.GetConfig(item);
                    if (hideCloths.Contains((ItemCloth_3rdType)tmp.f_Type2))
                        continue;
                }
                DiscolorCustomData discolorData = new DiscolorCustomData();
                discolorData.itemId = item;
                discolorData.discolor = equipDiscolors[item];

                datas.Add(discolorData);
            }

            m_CharacterPlayer.model.ChangeAllCostumeWithDiscolor(datas);
        }

        public void DestroyCharacter()
        {
            // The target is cleared before destruction so the texture controller never holds a
            // destroyed player.
            m_UICharacterTextureCtrl.TargetPlayer = null;
            if (m_CharacterPlayer != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_CharacterPlayer.number);
                m_CharacterPlayer = null;
            }
        }

        /// <summary>
        /// Removes only the couple's avatars and keeps the AnimationCouple component;
        /// DestroyCoupleAll also destroys the component and clears the reference.
        /// </summary>
        public void DestroyCoupleCharacter()
        {
            m_UICharacterTextureCtrl.TargetPlayer = null;
            if (m_AnimCouple != null)
                m_AnimCouple.DestroyUICharacter();
        }

        public void DestroyCoupleAll()
        {
            DestroyCoupleCharacter();
            if (m_AnimCouple != null)
            {
                m_AnimCouple.Destroy();
                m_AnimCouple = null;
            }
        }

        /// <summary>
        /// Refills the caller's list with one item per key, each carrying its discolor, in the
        /// dictionary's enumeration order. A null list is left untouched.
        /// </summary>
        void InitEquipData(Dictionary<uint, ItemDiscolor> dic, ref List<ClientItemData> list)
        {
            var keys = dic.Keys;
            if (list != null)
            {
                list.Clear();

                foreach (var key in keys)
                {
                    ClientItemData item = ClientItemData.CreateItem(key);
                    item.itemDiscolor = dic[key];
                    list.Add(item);
                }
            }
        }
    }
}
