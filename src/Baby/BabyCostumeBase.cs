/*
 * Holds the state shared by baby costumes: the item id, the equip and item configs read at
 * construction, the owner that wears the costume, and the load state. BeginLoad stores the
 * callback and calls the overridable Load, or calls the callback at once if IsLoadComplete is
 * already set. PutOn, PutOff, Destroy and SwitchOptimize do nothing here; subclasses supply the
 * real work.
 */
using System;
using UnityEngine;
using Common;

namespace Baby
{
    public class BabyCostumeBase
    {
        public UInt32 ItemID
        {
            get; private set;
        }
        public ClientData.ItemCloth_3rdType ItemType
        {
            get; private set;
        }
        protected Item_t_equip equipConfig;
        protected Item_t_item itemConfig;
        public NewPlayer.eCostumeType CostumeType
        {
            get;
            protected set;
        }
        protected IBabyCostumeFun owner;
        public bool IsLoadComplete
        {
            get; protected set;
        }
        /// <summary>
        /// Being worn is tracked only through owner: a non-null owner means the costume is on.
        /// </summary>
        public bool IsPutOn
        {
            get
            {
                return owner != null;
            }
        }
        public IBabyCostumeFun OwnerPlayer
        {
            get
            {
                return owner;
            }
        }
        public GameObject CostumeObj
        {
            get; protected set;
        }
        public ClientData.Sex_Type PlayerSexType
        {
            get; protected set;
        }
        public Item_t_equip EquipConfig
        {
            get
            {
                return equipConfig;
            }
        }
        /// <summary>
        /// Kept until loading finishes; BabyCloth invokes it at the moment it sets IsLoadComplete.
        /// </summary>
        protected System.Action loadCallback;


        public BabyCostumeBase(UInt32 _itemID, ClientData.Sex_Type _sexType)
        {
            ItemID = _itemID;
            // Missing configs are only logged, while ItemType below is cast from
            // itemConfig.f_Type2.
            equipConfig = Config_t_equip.Singleton.GetConfig(ItemID);
            if (equipConfig == null)
            {
                Debug.LogWarning("获取服饰配置失败. Item_t_equip id:" + ItemID.ToString());
            }
            itemConfig = Config_t_item.Singleton.GetConfig(ItemID);
            if (itemConfig == null)
            {
                Debug.LogWarning("获取服饰配置失败. Item_t_item id:" + ItemID.ToString());
            }
            ItemType = (ClientData.ItemCloth_3rdType)itemConfig.f_Type2;
            PlayerSexType = _sexType;
            IsLoadComplete = false;
        }

        /// <summary>
        /// Once loading is complete, the callback runs at once and Load is not called again.
        /// </summary>
        public virtual void BeginLoad(System.Action callback)
        {
            if (IsLoadComplete == false)
            {
                loadCallback = callback;
                Load();
            }
            else
            {
                if (callback != null)
                {
                    callback();
                }
            }
        }

        protected virtual void Load()
        {

        }

        public virtual void PutOn(IBabyCostumeFun baby)
        {

        }

        public virtual void PutOff()
        {

        }

        public virtual void Destroy()
        {
        }

        public virtual void SwitchOptimize()
        {

        }

    }
}
