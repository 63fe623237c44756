/*
 * Shows one spirit in a courtyard spirit list: its name, an icon loaded asynchronously from the
 * ItemIcon folder, and one action button whose look and click handler depend on whether the spirit
 * is already on display. A click broadcasts a ChangeHomeSpriteShow message carrying a position
 * byte and a spirit ID. InitUI can be called again on the same item, and each call rebinds the
 * handler and replaces the icon asset.
 */
using System.Linq;
using Common;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    public class SpiritItemCtrl : MonoBehaviour
    {
        [SerializeField] UITextureEx ItemBg;
        [SerializeField] UILabel NameLbl;
        [SerializeField] UITexture IconTex;
        [SerializeField] public GameObject Cur;
        [SerializeField] UILabel CurLabel;

        Common.MainImageAssetItem _assetItem = null;

        /// <summary>
        /// The button is configured before the name and icon, and the object is activated last, so
        /// a hidden item is shown only after its data is set.
        /// </summary>
        public void InitUI(ClientData.ClientSpiritData currActCardCfg, UI_Courtyard_Spirit uiCourtyardSpirit, bool isItShowing)
        {
            SetIsItShowing(currActCardCfg, uiCourtyardSpirit, isItShowing);
            NameLbl.text = currActCardCfg.SpiritName;
            // A new asset item is created on every InitUI call; the previous one is destroyed
            // first, and the last one is released in OnDestroy.
            if (_assetItem != null)
                _assetItem.Destroy();
            _assetItem = new Common.MainImageAssetItem("ItemIcon/", currActCardCfg.Config.f_SpiritResources);
            if (null != _assetItem && null != IconTex)
            {
                _assetItem.Load(() =>
                {
                    IconTex.mainTexture = _assetItem.TexObject;
                });
            }

            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
        }

        /// <summary>
        /// For a shown spirit, the handler finds the map entry whose value is this spirit's ID and
        /// broadcasts that entry's key with 0 as the spirit ID. Otherwise it broadcasts the panel's
        /// SpritePos with this spirit's ID. If no entry matches, FirstOrDefault returns a default
        /// pair, so the default key is sent.
        /// </summary>
        void SetIsItShowing(ClientData.ClientSpiritData currActCardCfg, UI_Courtyard_Spirit uiCourtyardSpirit, bool isItShowing)
        {
            if (isItShowing)
            {
                UIEventListener.Get(Cur).onClick = (o) =>
                {
                    var temp = uiCourtyardSpirit.PlayerInfo.m_mapShowSpriteType.FirstOrDefault(x => x.Value == currActCardCfg.Config.f_SpiritID);
                    Messenger<byte, uint>.Broadcast("ChangeHomeSpriteShow", temp.Key, 0);
                };
                ItemBg.SetMainTexture("CommonTex", "bg_item_blue");
                Cur.GetComponent<UISprite>().spriteName = "new/btn_jump";
                CurLabel.text = Localization.Get("取 消");
                CurLabel.effectColor = new Color(68f / 255f, 168f / 255f, 225f / 255f);
            }
            else
            {
                UIEventListener.Get(Cur).onClick = (o) =>
                {
                    Messenger<byte, uint>.Broadcast("ChangeHomeSpriteShow", uiCourtyardSpirit.SpritePos, currActCardCfg.Config.f_SpiritID);
                };
                ItemBg.SetMainTexture("CommonTex", "bg_item");
                Cur.GetComponent<UISprite>().spriteName = "new/btn_orange";
                CurLabel.text = Localization.Get("放 置");
                CurLabel.effectColor = new Color(226f / 255f, 156f / 255f, 68f / 255f);
            }
        }

        void OnDestroy()
        {
            if (_assetItem != null)
                _assetItem.Destroy();
        }
    }
}
