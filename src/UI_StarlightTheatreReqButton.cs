/*
 * Acts as one request slot in the song window: clicking forwards the slot index to the song info
 * widget, Reset loads a player's frame and head photo into it, and Clear switches back to the
 * empty look.
 */
using ClientData;
using Common;
using Modules.UI;
using UnityEngine;
using JallaRa.Network;

public class UI_StarlightTheatreReqButton : UI_BaseWidget
{
    [SerializeField] private GameObject m_button;
    [SerializeField] private GameObject m_objNone;
    [SerializeField] private GameObject m_objExit;
    [SerializeField] private UITexture m_textureIcon;
    [SerializeField] private UITexture m_textureFrame;
    /// <summary>
    /// Serialized so each slot can carry its index from the scene; Initialize overwrites it at
    /// runtime.
    /// </summary>
    [SerializeField] private int m_index;

    private MainImageAssetItem m_iconAsset;

	void Awake ()
	{
	    UIEventListener.Get(m_button).onClick = OnClickObj;
	}

    void OnClickObj(GameObject go)
    {
        // Nothing happens when the song window is not open or is not of the expected type.
        var wnd
            = UIManager.GetUIWnd(UIFlag.ui_starlight_theatre_song) as UI_StarlightTheatreSongWnd;
        if (wnd != null)
        {
            wnd.SongInfoWidget.ClickReqButton(m_index);
        }
    }

    public void Initialize(int index)
    {
        m_index = index;
    }

    public void Reset(uint roleId, Sex_Type sex, uint frameID)
    {
        
        ClearRoleIcon();

        string iconName = ItemCommonDef.GetPlayerFrameName(frameID);
        m_iconAsset = new MainImageAssetItem("ItemIcon/", iconName, true, false);
        m_iconAsset.Load(() =>
        {
            if (m_textureFrame.mainTexture == null)
            {
                m_textureFrame.mainTexture = m_iconAsset.TexObject;
            }
        });

        PhotoLoadHelp.instance.LoadPhotoHeadItem(
           JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,
           roleId,
           sex, delegate(PhotoItem data)
           {
               // The filled state is shown only once the head photo has loaded, so a slot keeps
               // its empty look until then.
               m_objNone.SetActive(false);
               m_objExit.SetActive(true);

               m_textureIcon.mainTexture = data.texture;
           });
    }

    public void Clear()
    {
        // Only toggles the placeholders; the textures and frame asset stay until the next Reset or
        // destruction.
        m_objNone.SetActive(true);
        m_objExit.SetActive(false);
    }

    void OnDestroy()
    {
        ClearRoleIcon();
    }

    void ClearRoleIcon()
    {
        m_textureIcon.mainTexture = null;

        m_textureFrame.mainTexture = null;

        if (m_iconAsset != null)
        {
            m_iconAsset.Destroy();
            m_iconAsset = null;
        }
    }
}
