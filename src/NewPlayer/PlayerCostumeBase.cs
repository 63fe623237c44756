/*
 * Common state and lifecycle for a costume piece. The constructors look up the equip, item and
 * discolor configs by item id and derive ItemType and CanDiscolor. BeginLoad is the loading entry
 * point that calls the overridable Load, and put-on state is simply whether an owner is set.
 * Subclasses supply the real Load, PutOn, PutOff, Destroy and SwitchOptimize behaviour.
 */
using System;
using UnityEngine;
using Common;
using ClientData;

namespace NewPlayer
{
    public class PlayerCostumeBase
    {
        protected Item_t_equip equipConfig;
        protected Item_t_item itemConfig;
        protected Dance.ICharacterCostumeFun m_ower;
        protected System.Action loadCallback;

        protected Dance.ICharacterCostumeFun owner
        {
            get { return m_ower; }
            set
            {
                m_ower = value;
            }
        }

        public uint ItemID { get; private set; }
        public Int64 SingleID { get; private set; }
        public ItemCloth_3rdType ItemType { get; private set; }
        public eCostumeType CostumeType { get; protected set; }
        public bool IsLoadComplete { get; protected set; }
        /// <summary>
        /// Put-on state is derived, so assigning or clearing owner is what puts a costume on or
        /// takes it off.
        /// </summary>
        public bool IsPutOn { get { return owner != null; } }

        public Dance.ICharacterCostumeFun OwnerPlayer { get { return owner; } }
        public GameObject CostumeObj { get; protected set; }
        public Sex_Type PlayerSexType { get; protected set; }
        public Item_t_equip EquipConfig { get { return equipConfig; } }
        public bool CanDiscolor { get; protected set; }

        #region 构造和析构
        public PlayerCostumeBase(DiscolorCustomData data)
        {
            // Only this constructor sets SingleID; the item-id constructor leaves it at 0.
            ItemID = data.itemId;
            SingleID = data.itemSingleId;
            equipConfig = Config_t_equip.Singleton.GetConfig(ItemID);
            if (equipConfig == null)
            {
                Debug.LogWarning("获取服饰配置失败. Item_t_equip id:" + ItemID);
            }

            itemConfig = Config_t_item.Singleton.GetConfig(ItemID);
            if (itemConfig == null)
            {
                Debug.LogWarning("获取服饰配置失败. Item_t_item id:" + ItemID);
            }

            // ItemType comes from f_Type2 cast through byte, so only its low 8 bits are used.
            ItemType = (ItemCloth_3rdType)((byte)itemConfig.f_Type2);
            PlayerSexType = data.sexType;

            IsLoadComplete = false;
            // CanDiscolor is true exactly when a discolor config exists for the item.
            CanDiscolor = Config_t_discolor.Singleton.GetConfig(ItemID) != null;
        }

        public PlayerCostumeBase(uint _itemID, Sex_Type _sexType)
        {
            ItemID = _itemID;
            equipConfig = Config_t_equip.Singleton.GetConfig(ItemID);
            if (equipConfig == null)
            {
                Debug.LogWarning("获取服饰配置失败. Item_t_equip id:" + ItemID);
            }

            itemConfig = Config_t_item.Singleton.GetConfig(ItemID);
            if (itemConfig == null)
            {
                Debug.LogWarning("获取服饰配置失败. Item_t_item id:" + ItemID);
            }

            ItemType = (ItemCloth_3rdType)((byte)itemConfig.f_Type2);
            PlayerSexType = _sexType;

            IsLoadComplete = false;
            CanDiscolor = Config_t_discolor.Singleton.GetConfig(ItemID) != null;
        }
        #endregion//构造和析构

        public virtual void BeginLoad(System.Action callback)
        {
            // If the costume is already loaded, the callback runs immediately and Load is skipped.
            // Otherwise the new callback replaces any stored one before Load runs.
            if (!IsLoadComplete)
            {
                loadCallback = callback;
                Load();
            }
            else
            {
                if (callback != null) { callback(); }
            }
        }

        protected virtual void Load()
        { }

        public virtual void SwitchOptimize()
        { }

        public virtual void PutOn(Dance.ICharacterCostumeFun player)
        {
        }

        public virtual void PutOff()
        {
        }

        public virtual void Destroy()
        {
        }

        // 横扫动画，隐藏了主角的物体，这里检查服饰的显示状态，如果主角隐藏，服饰也隐藏
        public virtual void CheckObjActiveState()
        {
            // This only hides the costume: it is deactivated when the owner's FootTrans is
            // inactive and is never reactivated here.
            if (IsPutOn && owner.gameObject != null && CostumeObj != null)
            {
                if (!owner.FootTrans.gameObject.activeSelf)
                {
                    CostumeObj.SetActive(false);
                }
            }
        }
    }
}
