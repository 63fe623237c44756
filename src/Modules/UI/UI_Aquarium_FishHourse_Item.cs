/*
 * One fish card: Init shows the name, owned count and icon for a fish item ID, and its three
 * buttons pass recycle, enter-water and send requests to the owning window through IFishHourse.
 * The icon asset is kept across Init calls with the same ID and released when the card is
 * destroyed.
 */
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Aquarium_FishHourse_Item : MonoBehaviour
    {
        [SerializeField]
        private UILabel m_Label_FishName;
        [SerializeField]
        private GameObject m_Btn_ReUse;
        [SerializeField]
        private UISprite m_Texture_BG;
        [SerializeField]
        private UITexture m_Texture_Fish;
        [SerializeField]
        private UILabel m_Label_Count;
        [SerializeField]
        private GameObject m_Obj_EnWater;
        [SerializeField]
        private GameObject m_Obj_Send;

        /// <summary>
        /// Set on every Init; the button handlers call through it.
        /// </summary>
        public IFishHourse m_FishHourse;

        private Common.MainImageAssetItem fishAsset;

        private uint curID = 0;
        private uint count = 0;
        private string name = "";
        // Use this for initialization
        void Start()
        {
            UIEventListener.Get(m_Btn_ReUse).onClick = OnReUseClick;
            UIEventListener.Get(m_Obj_EnWater).onClick = OnEnWaterClick;
            UIEventListener.Get(m_Obj_Send).onClick = OnSendClick;
        }

        /// <summary>
        /// When the ID changes, the old icon is destroyed and a new one loaded; with the same ID
        /// the asset is kept and only the name and count refresh. The count is read from the item
        /// client at call time.
        /// </summary>
        public void Init(uint _id, IFishHourse inter)
        {
            m_FishHourse = inter;
            if (curID != _id && fishAsset != null)
            {
                fishAsset.Destroy();
                fishAsset = null;
            }
            curID = _id;
            count = CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(curID);
            name = Config_t_item.Singleton.GetConfig(curID).f_Name;
            if (fishAsset == null)
            {
                fishAsset = new Common.MainImageAssetItem("ItemIcon/", Config_t_item.Singleton.GetConfig(curID).f_IconName, true);
                fishAsset.Load(delegate()
                {
                    m_Texture_Fish.mainTexture = fishAsset.TexObject;
                });
            }
            m_Label_FishName.text = name;
            m_Label_Count.text = string.Format("X{0}", count);
        }

        private void OnReUseClick(GameObject go)
        {
            JallaRa.RewardItemElem itemElem = new JallaRa.RewardItemElem();
            itemElem.m_nItemID = curID;
            // The owned count is read again at click time rather than taken from the cached count
            // field.
            itemElem.m_nCount = CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(curID);
            itemElem.m_nMatune = -1;
            m_FishHourse.FishReUse(itemElem);
        }

        private void OnEnWaterClick(GameObject go)
        {
            JallaRa.RewardItemElem itemElem = new JallaRa.RewardItemElem();
            itemElem.m_nItemID = curID;
            itemElem.m_nCount = CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(curID);
            itemElem.m_nMatune = -1;
            m_FishHourse.FishEnwater(itemElem);
        }

        private void OnSendClick(GameObject go)
        {
            m_FishHourse.FishSend(curID);
        }

        /// <summary>
        /// Runs when the window destroys this card's group, so the icon texture is released along
        /// with it.
        /// </summary>
        void OnDestroy()
        {
            if (fishAsset != null)
            {
                fishAsset.Destroy();
                fishAsset = null;
                m_Texture_Fish.mainTexture = null;
            }
        }
    }
}
