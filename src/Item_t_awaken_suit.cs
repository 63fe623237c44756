/*
 * Serializable awakened suit row with a name localized from f_SuitName_old, action and effect
 * paths, and six part flags. ClothTypes turns those flags into a cached list of cloth types. The
 * list is built on first read and kept on the instance, so later flag changes do not show up while
 * it is non-empty.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Item_t_awaken_suit {
        private List<ClientData.ItemCloth_3rdType> _clothTypes;
        public uint f_SuitID;

        public string f_SuitName_old;

        public string f_SuitName
        {
            get
            {
                return Localization.Get(f_SuitName_old);
            }
	    }
        public string f_ActionPath;
        public string f_EffectPath;
        public uint f_AnimationTime;
        public uint f_Hair;
        public uint f_Coat;
        public uint f_Pants;
        public uint f_Shoes;
        public uint f_Socks;
        public uint f_Gloves;
        public string f_Effect_1;
        public string f_Effect_2;
        public string f_ActionPath_1;
        /// <summary>
        /// 整套皮肤开启哪些部位的被动动作
        /// </summary>
        public List<ClientData.ItemCloth_3rdType> ClothTypes
        {
            get
            {
                // An empty cached list is rebuilt, so a suit with no flag equal to 1 re-evaluates
                // its flags on every read and returns a fresh empty list.
                if (_clothTypes == null || _clothTypes.Count == 0)
                {
                    _clothTypes = new List<ClientData.ItemCloth_3rdType>();
                    // Only exactly 1 enables a part, and parts are added in a fixed order: with
                    // f_Hair=1, f_Shoes=1 and f_Coat=2 the list is [Hair, Shoes].
                    if (f_Hair == 1)
                    {
                        _clothTypes.Add(ClientData.ItemCloth_3rdType.Hair);
                    }
                    if (f_Coat == 1)
                    {
                        _clothTypes.Add(ClientData.ItemCloth_3rdType.Coat);
                    }
                    if (f_Pants == 1)
                    {
                        _clothTypes.Add(ClientData.ItemCloth_3rdType.Pants);
                    }
                    if (f_Shoes == 1)
                    {
                        _clothTypes.Add(ClientData.ItemCloth_3rdType.Shoes);
                    }
                    if (f_Socks == 1)
                    {
                        _clothTypes.Add(ClientData.ItemCloth_3rdType.Socks);
                    }
                    if (f_Gloves == 1)
                    {
                        _clothTypes.Add(ClientData.ItemCloth_3rdType.Gloves);
                    }
                }
                return _clothTypes;
            }        
        }
}
