/*
 * One item cell in an item preview window. InitUI either shows a placeholder or loads the item's
 * icon, sets the try-on check sprite and builds the attribute popup text from the equip config.
 * Clicking the item toggles the try-on state and broadcasts "ItemPreviewOnClickItem" with the
 * item, the new state and true. The tip button opens a spirit preview or the item info window. The
 * attribute button shows the popup for three seconds. The cell owns its icon asset and destroys it
 * on re-init and on destroy.
 */
using ClientData;
using Common;
using Modules.UI;
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

public class UI_ItemPreviewCell : UI_BaseWidget
{
    [SerializeField]
    GameObject m_BtnItem;
    [SerializeField]
    BoxCollider m_ItemCollider;
    [SerializeField]
    UILabel m_ItemName;
    [SerializeField]
    UITexture m_ItemIcon;
    [SerializeField]
    UISprite m_ItemIsEquip;
    [SerializeField]
    GameObject m_BtnTip;
    [SerializeField]
    GameObject m_ItemRoot;
    [SerializeField]
    GameObject m_ObjDefault;
    [SerializeField]
    GameObject m_btnAttribute;
    [SerializeField]
    GameObject m_attribute;
    [SerializeField]
    UILabel m_lblAttribute;
    public UISprite ItemIsEquip { get { return m_ItemIsEquip; } }
    ClientItemData m_ItemData;
    MainImageAssetItem m_IconElem;
    public ClientItemData ItemData
    {
        get
        {
            return m_ItemData;
        }
    }
    // 衣服是否预览 -> 穿上去
    bool m_IsClothPreview = true;
    public bool IsClothPreview
    {
        set
        {
            m_IsClothPreview = value;
        }
    }

    void Awake()
    {
        UIEventListener.Get(m_BtnTip).onClick = OnClickBtnTip;
        UIEventListener.Get(m_BtnItem).onClick = OnClickItem;
        UIEventListener.Get(m_btnAttribute).onClick = OnClickBtnAttr;
    }

    public void InitUI(ClientItemData item, UI_ItemInfoPreviewWnd ItemPreviewWnd, bool isCanPutOn = true, bool isDefault = false, bool isRight = false)
    {
        // The placeholder path ignores item entirely and disables m_ItemCollider.
        if (isDefault)
        {
            m_ObjDefault.SetActive(true);
            m_ItemRoot.SetActive(false);
            m_ItemCollider.enabled = false;
        }
        else
        {
            m_ItemData = item.SetIsShowCount(false);
            m_ItemName.text = item.ConfigData.f_Name;

            // The previous icon is destroyed before a new one is created. The Load callback
            // assigns the texture once the asset is ready.
            ClearTxIcon();
            m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(item.ConfigData));
            m_IconElem.Load(() =>
            {
                m_ItemIcon.mainTexture = m_IconElem.TexObject;
            });
            if (isCanPutOn)
            {
                m_IsClothPreview = true;
                m_ItemIsEquip.spriteName = "clothInfo_check";
            }
            else
            {
                m_IsClothPreview = false;
                m_ItemIsEquip.spriteName = "clothInfo_Unchecked";
            }
            // The button shows only when equip config exists, and hides again if any attribute id
            // has no config, while the other names are still listed. For example, ids {3, 7} with
            // 7 missing give the name of 3 followed by a newline, and the button is hidden.
            m_btnAttribute.SetActive(false);
            Item_t_equip tmpcfg = Config_t_equip.Singleton.GetConfig(item.ItemID);
            if (tmpcfg != null)
            {
                m_btnAttribute.SetActive(true);
                StringBuilder attrText = new StringBuilder();
                for (int i = 0; i < tmpcfg.Attribute.Count; ++i)
                {
                    int attrid = System.Linq.Enumerable.ElementAt(tmpcfg.Attribute, i);
                    if (attrText.Length > 0)
                    {
                        attrText.Append("\n");
                    }
                    if (Config_t_equip_attribute.Singleton.GetConfig((uint)attrid) != null)
                    {
                        attrText.Append(Config_t_equip_attribute.Singleton.GetConfig((uint)attrid).f_AttributeName);
                    }
                    else
                    {
                        m_btnAttribute.SetActive(false);
                    }
                }
                m_lblAttribute.text = attrText.ToString();
                // Left placement puts the popup at x -260 with the arrow child unrotated. Right
                // placement puts it at x 140 with the arrow turned 180 degrees.
                if (!isRight)
                {
                    m_attribute.transform.GetChild(0).rotation = Quaternion.identity;
                    m_attribute.transform.localPosition = new Vector3(-260, 150, 0);
                }
                else
                {
                    m_attribute.transform.GetChild(0).rotation = Quaternion.Euler(0, 0, 180);
                    m_attribute.transform.localPosition = new Vector3(140, 150, 0);
                }
            }
            // The popup always starts hidden, and only ShowAttr reveals it.
            m_attribute.SetActive(false);
        }
        
        
    }

    void OnClickItem(GameObject go)
    {
        // Both branches broadcast the same message with the new state; only the check sprite
        // differs.
        m_IsClothPreview = !m_IsClothPreview;
        if (m_IsClothPreview)
        {
            m_ItemIsEquip.spriteName = "clothInfo_check";
            // 发送消息                        
            Common.Messenger.Messenger<ClientData.ClientItemData, bool, bool>.Broadcast("ItemPreviewOnClickItem", m_ItemData, m_IsClothPreview, true);

        }
        else
        {
            m_ItemIsEquip.spriteName = "clothInfo_Unchecked";
            // 发送消息                        
            Common.Messenger.Messenger<ClientItemData, bool, bool>.Broadcast("ItemPreviewOnClickItem", m_ItemData, m_IsClothPreview, true);
        }

    }

    void OnClickBtnTip(GameObject go)
    {
        if (m_ItemData == null)
        {
            return;
        }
        ClientData.GeneData gene = m_ItemData.GetGeneData();
        if (gene != null)
        {
            // Spirit genes open the spirit preview with the gene's second type and per-add exp.
            // All other items go to the item info window.
            if (gene.geneId == EGeneID.SpiritId)
            {
                UI_SpiritPreviewWnd.CreateSpiritPreviewWnd((uint)gene.gene2rdType, (uint)gene.perAddExp);
            }
            else
            {
                UI_ItemInfoWnd.Create(m_ItemData);
            }
        }
        else
        {
            UI_ItemInfoWnd.Create(m_ItemData);
        }
    }

    void OnClickBtnAttr(GameObject go)
    {
        // Stopping by name before starting makes repeated clicks restart the three-second timer
        // instead of running overlapping hides. The string form is needed so that
        // StopCoroutine(string) matches the coroutine.
        StopCoroutine("ShowAttr");
        StartCoroutine("ShowAttr");
    }

    public IEnumerator ShowAttr()
    {
        m_attribute.SetActive(true);
        yield return new WaitForSeconds(3);
        m_attribute.SetActive(false);
    }

    void ClearTxIcon()
    {
        // The texture is cleared only when an icon had been created.
        if (m_IconElem != null)
        {
            m_IconElem.Destroy();
            m_IconElem = null;

            m_ItemIcon.mainTexture = null;
        }
    }

    void OnDestroy()
    {
        ClearTxIcon();
    }

    public UI_ItemPreviewCell Instantiate(Transform parent)
    {
        return this.Instantiate<UI_ItemPreviewCell>(parent);
    }
}
