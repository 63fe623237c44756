/*
 * Tracks the babies that players carry in a room. RoomBabyControl holds each baby twice, in a list
 * for per-frame loops and in a dictionary keyed by owner role ID for lookups, and both must be
 * changed together. Loading is asynchronous. InitOneBaby registers a baby and starts loading it.
 * OnLoadComplete then either places the baby beside its owner and applies any state that arrived
 * meanwhile, or discards it when the owner has no player object. Animation cards requested before
 * loading finishes wait in needUseCard.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using Baby;
using ClientData;
using Dance;
using JallaRa.Network.Utility;
using UnityEngine.TextCore;

namespace Room
{
    public class RoomBabyInfo
    {
        public RoomPlayer owner;

        public Baby.Baby baby;

        /// <summary>
        /// Whether the baby view is on. It is stored so that OnLoadComplete can apply it to a
        /// billboard created later.
        /// </summary>
        public bool IsUsingBabyView { get; set; }

        public Modules.UI.UI_Billboard_Baby babyTopUI;

        /// <summary>
        /// Copied from the owner at construction, so it stays set after Destroy clears owner.
        /// </summary>
        public uint ownerID;

        public RoomBabyInfo(Baby.Baby _baby, RoomPlayer _owner)
        {
			IsUsingBabyView = false;
            ownerID = _owner.roleId;
            baby = _baby;
            // Cloth optimisation follows the client setting at creation time, and SwitchOptimize
            // changes it later.
            baby.IsOpenOptimize = JallaRa.Network.Utility.CSingleton<ClientSetting>.Singleton.IsOpenClothOptimize;
            baby.isNeedWord = true;
            owner = _owner;
        }

        /// <summary>
        /// Destroys the baby and returns the billboard for recycling. Afterwards owner and baby are
        /// both null.
        /// </summary>
        public void Destroy()
        {
            if (owner != null)
            {
                owner = null;
            }

            if (baby != null)
            {
                baby.Destroy();
            }
            baby = null;

            if (babyTopUI != null)
            {
                Common.AppInterface.GUIModule.BillboardUI.RecycleBabyUI(babyTopUI);
                babyTopUI = null;
            }
        }

        public void ResetParent(Camera ca)
        {
            if (this.baby.gameObject != null && this.owner.player.gameObject != null)
            {
                this.baby.transform.parent = owner.player.transform.parent;
                // Places the baby half a unit from the owner, along its forward direction turned
                // -90 degrees about the vertical axis. Example: an owner at the origin facing +Z
                // puts the baby at (-0.5, 0, 0).
                baby.transform.position = owner.player.transform.position + Quaternion.Euler(0, -90, 0) * owner.player.transform.forward * 0.5f;
                baby.transform.localScale = Vector3.one;

                // Gets a billboard attached to the baby's head-top bone and shows the baby's name
                // and sex on it.
                babyTopUI = Common.AppInterface.GUIModule.BillboardUI.GetBabyTopUI(baby.GetHeadTopBone(), ca);
                babyTopUI.Show(this.owner.roomPlayer.roomBaby.m_strName, this.baby.BabySex);
            }
        }

        /// <summary>
        /// Same placement as ResetParent, but scale and billboard are left alone. UseBabyView calls
        /// it when the view is turned off.
        /// </summary>
        public void ResetPos()
        {
            if (this.baby.gameObject != null && this.owner.player.gameObject != null)
            {
                this.baby.transform.parent = owner.player.transform.parent;
                baby.transform.position = owner.player.transform.position + Quaternion.Euler(0, -90, 0) * owner.player.transform.forward * 0.5f;
            }
        }

        public void ResetBabyNameUI(string name)
        {
            if (babyTopUI != null)
            {
                // The owner's role name is passed along with the new baby name.
                babyTopUI.ResetName(name, owner.roomPlayer.roleName);
            }
        }

        public void ResetOwnerNameUI(string name)
        {
            if(babyTopUI != null)
            {
                babyTopUI.ResetOwnerName(name);
            }
        }
    }

    //------------------------------------------------------------

    public class RoomBabyControl
    {
        private Camera roomCamera;

        /// <summary>
        /// Holds the same entries as dicBaby, for index-based iteration in the per-frame loops.
        /// </summary>
        private List<RoomBabyInfo> listBaby = new List<RoomBabyInfo>();
        /// <summary>
        /// Keyed by owner role ID, so each player has at most one baby here.
        /// </summary>
        private Dictionary<uint, RoomBabyInfo> dicBaby = new Dictionary<uint, RoomBabyInfo>();

        /// <summary>
        /// Cards requested for a baby that is still loading, keyed by owner. A later request
        /// overwrites an earlier one, and OnLoadComplete plays the card and removes it.
        /// </summary>
        private Dictionary<uint, BabyAnimationCard> needUseCard = new Dictionary<uint, BabyAnimationCard>();

        public RoomBabyControl(Camera ca)
        {
            roomCamera = ca;
        }

        /// <summary>
        /// True while any baby has not finished loading. An empty room gives false.
        /// </summary>
        public bool isLoading
        {
            get
            {
                for (int i = 0; i < listBaby.Count; i++)
                {
                    if(!listBaby[i].baby.IsLoadComplete)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public void SwitchOptimize(bool isOpen)
        {
            for (int i = 0; i < listBaby.Count; i++)
            {
                listBaby[i].baby.SwitchOptimize(isOpen);
            }
        }

        public void InitOneBaby(RoomPlayer roomPlayer)
        {
            // Nothing happens for a player who is not carrying a baby. An existing baby for the
            // same role is removed first, so the dictionary Add never meets a duplicate key.
            if (roomPlayer.roomPlayer.IsCarryBaby)
            {
                if (dicBaby.ContainsKey(roomPlayer.roleId))
                {
                    RemoveOneBaby(roomPlayer.roleId);
                }

                Baby.Baby onebaby = new Baby.Baby(roomPlayer.roomPlayer.roomBaby.m_nModelID, roomPlayer.roleId);

                RoomBabyInfo roombaby = new RoomBabyInfo(onebaby, roomPlayer);

                // Registered before loading starts, so OnLoadComplete can find the baby by owner
                // ID.
                dicBaby.Add(roomPlayer.roleId, roombaby);
                listBaby.Add(roombaby);

                roombaby.baby.BeginLoad(roomPlayer.roomPlayer.roomBaby.m_listCothType, OnLoadComplete);
            }
        }

        private void OnLoadComplete(uint ownerID)
        {
            // A baby removed while it was loading is no longer in the dictionary, and its
            // completion is ignored.
            if (dicBaby.ContainsKey(ownerID))
            {
                // When the owner has no player object, the loaded baby is discarded in the else
                // branch.
                if (dicBaby[ownerID].owner.player != null)
                {
                    dicBaby[ownerID].baby.LoadShadow();
                    // Placement and billboard creation come first, because the view-state and
                    // layer steps below need babyTopUI and the placed object.
                    dicBaby[ownerID].ResetParent(roomCamera);
                    if (dicBaby[ownerID].IsUsingBabyView && dicBaby[ownerID].babyTopUI != null)
                    {
                        dicBaby[ownerID].babyTopUI.UsingBabyView(true, dicBaby[ownerID].owner.roomPlayer.roleName);
                    }
                    dicBaby[ownerID].baby.BabyFollow(dicBaby[ownerID].owner.player);

                    // Puts the baby on the owner's layer.
                    CommonFunc.SetLayer(dicBaby[ownerID].baby.gameObject, dicBaby[ownerID].owner.player.gameObject.layer);
                    // Only the local player's baby gets a collider.
                    if (ownerID == JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                    {
                        dicBaby[ownerID].baby.AddSelfCollider();
                    }
                    if (needUseCard.ContainsKey(ownerID))
                    {
                        // The queued card is replayed through UseBabyAnimCard and then removed
                        // from the queue.
                        UseBabyAnimCard(ownerID, needUseCard[ownerID]);
                        needUseCard.Remove(ownerID);
                    }
                    if (dicBaby[ownerID].owner.roomPlayer.moveType == RoomRoleMoveType.Fly)
                    {
                        dicBaby[ownerID].baby.Fly();
                    }
                    // When the owner's player has isShowPlayerOthers off, the owner is hidden
                    // again after the baby is attached.
                    if (!dicBaby[ownerID].owner.player.isShowPlayerOthers)
                    {
                        dicBaby[ownerID].owner.SetPlayerShow(false);
                    }
                }
                else
                {
                    if (needUseCard.ContainsKey(ownerID))
                    {
                        needUseCard.Remove(ownerID);
                    }

                    // Removal follows the same order as RemoveOneBaby: pending card, baby, list
                    // entry, then dictionary entry.
                    dicBaby[ownerID].Destroy();

                    listBaby.Remove(dicBaby[ownerID]);
                    dicBaby.Remove(ownerID);
                }
            }
        }

        /// <summary>
        /// For an owner without a baby, only a queued card is cleared.
        /// </summary>
        public void RemoveOneBaby(uint ownerID)
        {
            if (needUseCard.ContainsKey(ownerID))
            {
                needUseCard.Remove(ownerID);
            }
            if (dicBaby.ContainsKey(ownerID))
            {
                // The list removal looks the entry up in the dictionary, so the dictionary entry
                // is removed last.
                dicBaby[ownerID].Destroy();

                listBaby.Remove(dicBaby[ownerID]);
                dicBaby.Remove(ownerID);
            }
        }

        public bool HasBabyCarried(uint ownerID)
        {
            return dicBaby.ContainsKey(ownerID);
        }

        public RoomBabyInfo GetRoomBabyInfo(uint ownerID)
        {
            if (dicBaby.ContainsKey(ownerID))
            {
                return dicBaby[ownerID];
            }
            return null;
        }

        public void ChangeBabyMoveType(uint ownerID, RoomRoleMoveType moveType)
        {
            if (dicBaby.ContainsKey(ownerID))
            {
                if (moveType == RoomRoleMoveType.Fly)
                {
                    dicBaby[ownerID].baby.Fly();
                }
                else
                {
                    dicBaby[ownerID].baby.Land();
                }
            }
        }

        /// <summary>
        /// Plays the card now if the baby is loaded, and otherwise stores it for OnLoadComplete. An
        /// owner without a baby is ignored.
        /// </summary>
        public void UseBabyAnimCard(uint ownerID, BabyAnimationCard card)
        {
            if (dicBaby.ContainsKey(ownerID))
            {
                if (dicBaby[ownerID].baby.IsLoadComplete)
                {
                    dicBaby[ownerID].baby.PlayCardAnimation(card, dicBaby[ownerID].owner);
                }
                else
                {
                    needUseCard[ownerID] = card;
                }
            }
        }

        /// <summary>
        /// Dropping a queued card first means that stopping before loading finishes cancels the
        /// card. A loaded baby stops the animation, while a baby still loading only logs an error.
        /// </summary>
        public void StopBabyAnimCard(uint ownerID, AnimationCard card)
        {
            if (needUseCard.ContainsKey(ownerID))
            {
                needUseCard.Remove(ownerID);
            }
            if (dicBaby.ContainsKey(ownerID))
            {
                if (dicBaby[ownerID].baby.IsLoadComplete)
                {
                    dicBaby[ownerID].baby.StopCardAnimation(card, dicBaby[ownerID].owner.player);
                }
                else
                {
                    UnityEngine.Debug.LogError("StopBabyCardAnim RoleID: " + ownerID + "  Baby Not LoadComplete!");
                }
            }
        }

        /// <summary>
        /// Removes all costumes and dresses the baby again from the owner's current cloth list,
        /// then sets its movement. A room dancer using baby view leaves ride state; otherwise the
        /// baby flies only when it can fly and the owner is flying.
        /// </summary>
        public void BabyChangeCloths(uint ownerID, bool isRoomDancer)
        {
            if (dicBaby.ContainsKey(ownerID))
            {
                dicBaby[ownerID].baby.PutOffAllCostumes();
                dicBaby[ownerID].baby.LoadAndPutOnCostume(dicBaby[ownerID].owner.roomPlayer.roomBaby.m_listCothType);

                if (isRoomDancer && dicBaby[ownerID].IsUsingBabyView == true)
                {
                    dicBaby[ownerID].baby.ChangeRideState(false);
                }
                else
                {
                    if (dicBaby[ownerID].baby.IsCanFly && dicBaby[ownerID].owner.roomPlayer.moveType == RoomRoleMoveType.Fly)
                    {
                        dicBaby[ownerID].baby.Fly();
                    }
                    else
                    {
                        dicBaby[ownerID].baby.Land();
                    }
                }
            }
        }

        public void BabyPlayAnim(uint ownerID, string animName)
        {
            if (dicBaby.ContainsKey(ownerID))
            {
                dicBaby[ownerID].baby.PlayOnceAnim(animName);
            }
        }

        public void ChangeBabyTopUI(uint ownerID)
        {
            if (dicBaby.ContainsKey(ownerID))
            {
                dicBaby[ownerID].ResetBabyNameUI(dicBaby[ownerID].owner.roomPlayer.roomBaby.m_strName);
            }
        }

        public bool BabyIsPlayingCardAnim(uint ownerID)
        {
            if (dicBaby.ContainsKey(ownerID) == false)
                return false;

            if (dicBaby[ownerID].baby.IsPlayCardAnim)
                return true;

            return false;
        }

		public void UseBabyView(uint ownerID, bool isUsed)
        {
            RoomBabyInfo roomBabyInfo = GetRoomBabyInfo(ownerID);

            if (roomBabyInfo != null)
            {
                roomBabyInfo.IsUsingBabyView = isUsed;
                roomBabyInfo.baby.UsingBabyView(roomBabyInfo.owner.player, isUsed);
                // babyTopUI is only set after loading; a baby still loading gets the view state
                // applied to its billboard in OnLoadComplete.
                if (roomBabyInfo.babyTopUI != null)
                {
                    roomBabyInfo.babyTopUI.UsingBabyView(isUsed, roomBabyInfo.owner.roomPlayer.roleName);
                }
                // Turning the view off puts the baby back beside its owner.
                if (!isUsed)
                {
                    roomBabyInfo.ResetPos();
                }
            }
        }

        public void Update()
        {
            for (int i = 0; i < listBaby.Count; i++)
            {
                listBaby[i].baby.Update();
            }
        }

        public void LateUpdate()
        {
            for (int i = 0; i < listBaby.Count; i++)
            {
                listBaby[i].baby.LateUpdate();
            }
        }

        /// <summary>
        /// Destroys every baby and clears all three collections, after which InitOneBaby can fill
        /// the control again.
        /// </summary>
        public void Destory()
        {
            for (int i = 0; i < listBaby.Count; i++)
            {
                listBaby[i].Destroy();
            }
            listBaby.Clear();
            dicBaby.Clear();

            needUseCard.Clear();
        }
    }
}
