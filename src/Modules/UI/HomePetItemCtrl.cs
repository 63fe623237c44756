/*
 * Drives one pet entry in the courtyard pet list. InitUI fills in the name and an icon that loads
 * asynchronously from the pet's config resource, then sets up a toggle button whose look and click
 * action depend on whether the pet is currently shown. Each click flips the button between its two
 * looks and broadcasts "ChangeHomePetShow" with a position and a type ID; a type ID of 0 clears
 * that position. OnDestroy releases the loaded icon asset.
 */
using UnityEngine;
using System.Linq;

namespace Modules.UI
{
    /// <summary>
    /// 宠物家园的宠物生成图标的ui控制器
    /// </summary>
    public class HomePetItemCtrl : MonoBehaviour
    {
        [SerializeField]
        private UITextureEx ItemBg;

        [SerializeField]
        private UILabel NameLbl;

        [SerializeField]
        private UITexture IconTex;

        [SerializeField]
        public GameObject Cur;
        [SerializeField]
        private UILabel CurLabel;

        /// <summary>
        /// Holds the icon asset loaded in InitUI so that OnDestroy can release it.
        /// </summary>
        private Common.MainImageAssetItem _assetItem = null;

        public void InitUI(JallaRa.HomePetInfo currCfg, UI_Courtyard_Pet uiCourtyardPet, bool isItShowing)
        {
            // Sets the button look and click handler first, before the name and icon.
            SetIsItShowing(currCfg, uiCourtyardPet, isItShowing);
            NameLbl.text = currCfg.m_strName;

            // The icon file name comes from the home pet config row for this pet's type ID, not
            // from the pet info itself.
            string strBigImg = Config_t_home_pet.Singleton.GetConfig(currCfg.m_nTypeID).f_PetResources;
            _assetItem = new Common.MainImageAssetItem("ItemIcon/", strBigImg);

            if (_assetItem != null && null != IconTex)
            {
                // The texture is assigned only inside the callback, once loading finishes; until
                // then IconTex keeps the texture it already had.
                _assetItem.Load(() =>
                {
                    IconTex.mainTexture = _assetItem.TexObject;
                });
            }
            
            // The entry is activated last, after its state, name and icon load have been set up.
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }
        private void SetIsItShowing(JallaRa.HomePetInfo currCfg, UI_Courtyard_Pet uiCourtyardPet, bool isItShowing)
        {
            if (isItShowing)
            {
                ItemBg.SetMainTexture("CommonTex", "bg_item_blue");
                Cur.GetComponent<UISprite>().spriteName = "new/btn_jump";
                CurLabel.text = Localization.Get("取 消");
                CurLabel.effectColor = new Color(68.0f / 255f, 168.0f / 255f, 225.0f / 255f);
                
            }
            else
            {
                ItemBg.SetMainTexture("CommonTex", "bg_item");
                Cur.GetComponent<UISprite>().spriteName = "new/btn_orange";
                CurLabel.text = Localization.Get("放 置");
                CurLabel.effectColor = new Color(226/255f, 156/255f, 68/255f);
            }
            // The lambda captures the isItShowing parameter and writes to it, so that captured
            // copy holds the toggle's state across clicks. Each branch repeats one of the two
            // looks set above, so a change to either look must be made in both places.
            UIEventListener.Get(Cur).onClick = o =>
            {
                if (isItShowing)
                {
                    isItShowing = false;

                    ItemBg.SetMainTexture("CommonTex", "bg_item");
                    Cur.GetComponent<UISprite>().spriteName = "new/btn_orange";
                    CurLabel.text = Localization.Get("放 置");
                    CurLabel.effectColor = new Color(226 / 255f, 156 / 255f, 68 / 255f);

                    // Finds the first slot whose shown type equals this pet's type. If none
                    // matches, FirstOrDefault yields a default pair, and its default key is what
                    // gets broadcast.
                    var hideItem = uiCourtyardPet.PlayerInfo.m_mapShowPetType.FirstOrDefault(x => x.Value == currCfg.m_nTypeID);
                    //获取位置给取消
                    Common.Messenger.Messenger<byte, uint>.Broadcast("ChangeHomePetShow", hideItem.Key, 0);
                }
                else
                {
                    isItShowing = true;
                    ItemBg.SetMainTexture("CommonTex", "bg_item_blue");
                    Cur.GetComponent<UISprite>().spriteName = "new/btn_jump";
                    CurLabel.text = Localization.Get("取 消");
                    CurLabel.effectColor = new Color(68 / 255f, 168 / 255f, 225 / 255f);
                    // Places the pet at whatever position the courtyard pet window currently holds
                    // in PetPos.
                    Common.Messenger.Messenger<byte, uint>.Broadcast("ChangeHomePetShow", uiCourtyardPet.PetPos, currCfg.m_nTypeID);
                }
            };
        }

        private void OnDestroy()
        {
            if (_assetItem != null)
            {
                _assetItem.Destroy();
            }
        }
    }
}
