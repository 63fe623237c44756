/*
 * Applies a skin-colour costume: instead of loading a model, it sets the owner's SkinColor from
 * the item config's RGB with full opacity, and PutOff restores the player default colour.
 */
using UnityEngine;

namespace Baby
{
    public sealed class BabySkin : BabyCostumeBase
    {
        private Color32 skinColor;

        public BabySkin(uint _itemID, ClientData.Sex_Type _sexType) : base(_itemID, _sexType)
        {
            CostumeType = NewPlayer.eCostumeType.Cloth;

            skinColor = new Color32(equipConfig.SkinColor_R, equipConfig.SkinColor_G, equipConfig.SkinColor_B, 255);
        }

        protected override void Load()
        {
            // Nothing is loaded, so completion is reported at once, inside the call.
            IsLoadComplete = true;
            if(loadCallback != null)
                loadCallback();
        }

        public override void PutOn(IBabyCostumeFun baby)
        {
            if(!IsPutOn)
            {
                owner = baby;
                owner.SkinColor = skinColor;
            }
        }

        public override void PutOff()
        {
            if(IsPutOn)
            {
                owner.SkinColor = NewPlayer.Player.DefaultSkinColor;
                owner.SetSkinColor(owner.SkinColor);    //此时要更新玩家皮肤颜色

                owner = null;
            }
        }
    }
}
