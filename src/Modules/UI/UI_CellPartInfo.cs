/*
 * Shows one equipment icon as a selectable cell. UpdatePartInfo stores the ID and handler, reloads
 * the icon from the item config, and turns on the selection visuals when the ID equals the
 * selected ID. Clicking the icon calls the handler's OnClickCell and plays a click sound; clicking
 * the selection object calls OnSureSelect.
 */
using UnityEngine;
using JallaRa;
using ClientData;
using Common;
using JallaRa.Network.Utility;

namespace Modules.UI
{
public class UI_CellPartInfo : MonoBehaviour
{
    public interface IHandler
    {
        void OnClickCell(UI_CellPartInfo w);

        void OnSureSelect(UI_CellPartInfo w);

        
    }

    [SerializeField]
    private GameObject m_selectBgImag;

    [SerializeField]
    private GameObject m_selectObj;

    [SerializeField]
    private UITexture m_equipTexture;

    private IHandler m_handler;
    private MainImageAssetItem m_imageAsset;
    /// <summary>
    /// Public so the handler can read which equipment a reported cell stands for.
    /// </summary>
    public uint equipId;

    

    private void Awake()
    {
        UIEventListener.Get(this.m_equipTexture.gameObject).onClick = OnSelfClick;
        UIEventListener.Get(m_selectObj.gameObject).onClick = OnSureSelect;


    }

    public void UpdatePartInfo(uint id, uint selectId, IHandler handler)
    {
        this.equipId = id;
        this.m_handler = handler;

        Item_t_equip cillEquipCfg = Config_t_equip.Singleton.GetConfig(equipId);
        Item_t_item cillIemCfg = Config_t_item.Singleton.GetConfig(equipId);

        // ClearTexture runs first and nulls m_imageAsset, so the check below always passes and the
        // icon is reloaded for the new ID.
        ClearTexture();

        if (m_imageAsset == null)
        {
            m_imageAsset = new MainImageAssetItem("ItemIcon/", cillIemCfg.f_IconName, true, false);
            m_imageAsset.Load(() =>
			{
                    m_equipTexture.mainTexture = m_imageAsset.TexObject;
			});
        }

        // The select object and its background toggle together, and only for the cell whose ID
        // matches selectId.
        if(this.equipId == selectId)
        {
            SetSelectObjectShow(true);
        }
        else
        {
            SetSelectObjectShow(false);
        }

    }



    public void SetSelectObjectShow(bool show)
    {
        this.m_selectObj.SetActive(show);
        this.m_selectBgImag.SetActive(show);
    }

    private void OnSelfClick(GameObject go)
    {
        if (m_handler != null)
        {
            m_handler.OnClickCell(this);
        }
        Common.AudioManager.PlayAudio("catwalk_click",Common.eAudioChannel.Sound_UI);
    }

    private void OnSureSelect(GameObject go)
    {
        if (m_handler != null)
        {
            m_handler.OnSureSelect(this);
        }
    }


    /// <summary>
    /// The texture is emptied only when an asset existed; a second call does nothing.
    /// </summary>
    public void ClearTexture()
    {
        if (m_imageAsset != null)
        {
            m_imageAsset.Destroy();
            m_imageAsset = null;
            m_equipTexture.mainTexture = null;
        }
    }
}
}
