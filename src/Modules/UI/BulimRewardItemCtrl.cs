/*
 * Shows one reward entry. Init turns the reward id into client item data, loads that item's icon
 * from the ItemIcon folder into the texture, writes the count and shows the object, and ClearTex
 * releases the icon again.
 */
using UnityEngine;
using ClientData;
using Common;
using JallaRa.Network.Utility;


namespace Modules.UI
{

    public class BulimRewardItemCtrl : MonoBehaviour
    {
        [SerializeField]
        UITexture iconTex;
        [SerializeField]
        UILabel countLbl;

        MainImageAssetItem m_IconElem = null;
        ClientData.ClientItemData m_Item;

        public void Init(ClientData.BulimGatherRewardItem data)
        {
            m_Item = ClientData.ClientItemData.CreateItem(data.id);
            // Any previously loaded icon is released so each Init builds the asset for its own item.
            ClearTex();
            if (m_IconElem == null)
            {
                m_IconElem = new MainImageAssetItem(
                    "ItemIcon/",
                    CSingleton<ClientItem>.Singleton.GetItemIconName(m_Item.ConfigData),
                    true,false);
            }
            // The texture is assigned only in the load callback, so iconTex stays empty until the
            // asset has finished loading.
            m_IconElem.Load(() => { iconTex.mainTexture = m_IconElem.TexObject; });

            countLbl.text = data.count.ToString();
            gameObject.SetActive(true);
        }

        public void ClearTex()
        {
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                iconTex.mainTexture = null;
            }
        }
    }
}
