/*
 * Skin costume with no model: it loads instantly and, when worn, sets the owner's skin color from
 * the item's configured RGB; taking it off restores Player.DefaultSkinColor and pushes it through
 * SetSkinColor.
 */
using UnityEngine;
using ClientData;
using Dance;

namespace NewPlayer
{
    public sealed class PlayerSkin : PlayerCostumeBase
    {
        private Color32 skinColor;

        public PlayerSkin(uint _itemID, Sex_Type _sexType)
            : base(_itemID,_sexType)
        {
            CostumeType = eCostumeType.Cloth;
            // Alpha is fixed at 255, so configured skin colors are always opaque.
            skinColor = new Color32(equipConfig.SkinColor_R, equipConfig.SkinColor_G, equipConfig.SkinColor_B, 255);
        }

        //加载
        protected override void Load()
        {
            // Nothing needs fetching, so completion is reported synchronously inside Load.
            IsLoadComplete = true;
            if (loadCallback != null)
            {
                loadCallback();
            }
        }
        //穿上
        public override void PutOn(ICharacterCostumeFun player)
        {
            if (!IsPutOn)
            {
                owner = player;
                owner.SkinColor = skinColor;
            }
        }
        //脱下
        public override void PutOff()
        {
            if (IsPutOn)
            {
                owner.SkinColor = Player.DefaultSkinColor;
                owner.SetSkinColor(owner.SkinColor);
                owner = null;
            }
        }
    }
}
