/*
 * Shows one exchange entry in a list: a grid of the material cards it needs, each with name, owned
 * mark and icon, plus the merged card's name and icon. Init first calls ClearData to release the
 * previous icons. It then reuses material cells by index, clones the m_CellMaterial template only
 * for entries beyond the existing cells, and hides any cells left over. Icons load asynchronously,
 * and their assets and textures are kept in parallel lists so ClearData can release them on the
 * next Init or on destroy. The exchange button hands this cell to the IHandler given to Init.
 */
using UnityEngine;
using System.Collections.Generic;
using ClientData;
using Common;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_CellExchangeItem : UI_BaseWidget
    {
        [SerializeField]
        UIGrid m_MaterialGrid;

        //复制材料格子的设置
        [SerializeField]
        GameObject m_CellMaterial;

        [SerializeField]
        UIScrollView m_materialScrollView;

        //最底部背景
        [SerializeField]
        UITextureEx m_bg;
        //兑换二级特效装扮的图标
        [SerializeField]
        UITexture m_TxIcon;
        //兑换的二级装扮名字
        [SerializeField]
        UILabel m_labelName;
        //兑换按钮
        [SerializeField]
        UISprite m_BtnExchange;

        /// <summary>
        /// Material cells live across Init calls. The list only grows, and surplus cells are hidden
        /// rather than destroyed.
        /// </summary>
        List<GameObject> m_CellMaterialList = new List<GameObject>();
        /// <summary>
        /// Filled in step on each Init: index i of m_TxList and m_AssetList belongs to material i,
        /// and either may hold null.
        /// </summary>
        List<UITexture> m_TxList = new List<UITexture>();

        List<MainImageAssetItem> m_AssetList = new List<MainImageAssetItem>();

        /// <summary>
        /// Merged card icon. It is null after ClearData, so each Init with a valid merge config
        /// loads it again.
        /// </summary>
        MainImageAssetItem m_ExchangeImgAsset;
        ExchangeData m_data;

        public ExchangeData Data
        {
            get { return m_data; }
        }

        /// <summary>
        /// Receiver of exchange clicks, replaced on each Init.
        /// </summary>
        IHandler m_handler;

        public void Awake()
        {
            m_bg.SetMainTexture("CommonTex/", "ItemBG_8");

            UIEventListener.Get(m_BtnExchange.gameObject).onClick = OnExchangeClick;
        }
        public UI_CellExchangeItem Instantiate(Transform parent)
        {
            return Instantiate<UI_CellExchangeItem>(parent);
        }

        public void Init(ExchangeData data, IHandler handler)
        {
            m_handler = handler;
            m_data = data;

            // ClearData resets textures and releases material icons; material cells from an earlier Init
            // are reused by index, and new ones are only added when this list is longer.
            ClearData();

            //得所需要的材料
            //通过三级装扮得二级装扮
            //然后通过二级装扮得材料
            for (int i = 0; i < data.m_ExchangeConfig.Count; i++)
            {
                UITexture m_Tx = null;
                // Existing cell: reactivate it and refill it.
                if (i < m_CellMaterialList.Count)
                {
                    //然材料存在，把纹理和数量赋值进去
                    m_CellMaterialList[i].SetActive(true);
                    m_Tx = m_CellMaterialList[i].transform.Find("Tex_Icon").GetComponent<UITexture>();
                    UILabel name = m_CellMaterialList[i].transform.Find("_@LabelName").GetComponent<UILabel>();
                    UILabel count = m_CellMaterialList[i].transform.Find("_@LabelCount").GetComponent<UILabel>();
                    if (name != null)
                    {
                        name.text = data.m_ExchangeConfig[i].f_Name;
                    }
                    if (count != null)
                    {
                        // The count is only "1" or "0", showing whether the material's f_Index is
                        // in the player's unlocked list, not a quantity.
                        count.text = CSingleton<ClientPlayer>.Singleton.unlockedList.Exists(e => e == data.m_ExchangeConfig[i].f_Index) ? "1" : "0";
                    }
                }
                else
                {
                    //然材料不足，就创建格子
                    GameObject temp = NGUITools.AddChild(m_MaterialGrid.gameObject, m_CellMaterial);
                    temp.SetActive(true);
                    m_CellMaterialList.Add(temp);
                    m_Tx = temp.transform.Find("Tex_Icon").GetComponent<UITexture>();
                    UILabel name = temp.transform.Find("_@LabelName").GetComponent<UILabel>();
                    UILabel count = temp.transform.Find("_@LabelCount").GetComponent<UILabel>();
                    if (name != null)
                    {
                        name.text = data.m_ExchangeConfig[i].f_Name;
                    }
                    if (count != null)
                    {
                        count.text = CSingleton<ClientPlayer>.Singleton.unlockedList.Exists(e => e == data.m_ExchangeConfig[i].f_Index) ? "1" : "0";
                    }
                }
                MainImageAssetItem imgAsset = null;
                // imgAsset is always null here, so the icon loads whenever the Tex_Icon texture
                // was found.
                if (m_Tx != null && imgAsset == null)
                {
                    imgAsset = new MainImageAssetItem("Beautify/Icon", data.m_ExchangeConfig[i].f_Icon);
                    // The callback captures this iteration's m_Tx and imgAsset, since both are
                    // declared inside the loop.
                    imgAsset.Load(() =>
                    {
                        m_Tx.mainTexture = imgAsset.TexObject;
                    });
                }

                // Assets and textures are appended on every Init; ClearData releases and empties
                // these lists.
                m_AssetList.Add(imgAsset);
                m_TxList.Add(m_Tx);

            }

            // Hide cells past the current count. For example, four cells from an earlier Init and
            // two materials now leave cells 2 and 3 hidden.
            for (int i = data.m_ExchangeConfig.Count; i < m_CellMaterialList.Count; i++)
            {
                m_CellMaterialList[i].SetActive(false);
            }

            //然是装扮
            m_MaterialGrid.Reposition();

            //然三级装扮合成后的装扮
            Item_t_beautify_card config = Config_t_beautify_card.Singleton.GetConfig(data.m_MergeId);
            if (config != null)
            {
                m_labelName.text = config.f_Name;
                if (m_ExchangeImgAsset == null)
                {
                    m_ExchangeImgAsset = new MainImageAssetItem("Beautify/Icon", config.f_Icon);
                    m_ExchangeImgAsset.Load(() =>
                    {
                        m_TxIcon.mainTexture = m_ExchangeImgAsset.TexObject;
                    });
                }
            }
        }

        public void OnExchangeClick(GameObject go)
        {
            if (m_handler != null)
                m_handler.OnClickExchange(this);
        }

        /// <summary>
        /// Clears the icon textures, releases every material icon asset and releases the merged
        /// icon; the cells themselves stay.
        /// </summary>
        public void ClearData()
        {
            //资源数量很多，可以考虑后如果revert之前缓存了资源路径
            //else 就不用在切回来时加载了
            for (int i = 0; i < m_TxList.Count; i++)
            {
                if (m_TxList[i] != null)
                {
                    m_TxList[i].mainTexture = null;
                    m_TxList[i] = null;
                }
            }
            m_TxList.Clear();

            for (int i = 0; i < m_AssetList.Count; i++)
            {
                if (m_AssetList[i] != null)
                {
                    m_AssetList[i].Destroy();
                }
            }
            m_AssetList.Clear();

            if (m_ExchangeImgAsset != null)
            {
                m_ExchangeImgAsset.Destroy();
                m_ExchangeImgAsset = null;
                // The merged icon texture is cleared only when an asset had been created.
                m_TxIcon.mainTexture = null;
            }
        }

        public void RefreshUI()
        {
            //互换界面切换后，会遗留上一个装扮所消耗的材料显示
            //所以这里需要刷
            m_MaterialGrid.Reposition();
            // The grid is switched off after one reposition, and the scroll view returns to its
            // start position.
            m_MaterialGrid.enabled = false;
            m_materialScrollView.ResetPosition();
        }

        /// <summary>
        /// 销毁时清除所有资源引用
        /// </summary>
        void OnDestroy()
        {
            ClearData();
        }

        /// <summary>
        /// Implemented by the owner of the list to handle exchange clicks for a given cell.
        /// </summary>
        public interface IHandler
        {
            void OnClickExchange(UI_CellExchangeItem w);
        }
    }
}
