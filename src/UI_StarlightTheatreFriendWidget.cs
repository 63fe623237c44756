/*
 * Renders one friend entry for picking an assist player: Reset stores the role id, fills the name,
 * level and score-bonus labels, and starts two asynchronous loads, one for the frame icon asset
 * and one for the head photo. Clicking the button reports the stored role id through
 * OnClickFriend. ClearRoleIcon releases the previous frame asset and textures before each Reset
 * and on destroy.
 */
using System;
using ClientData;
using Common;
using UnityEngine;
using JallaRa.Network;

public class UI_StarlightTheatreFriendWidget : UI_BaseWidget
{
    /// <summary>
    /// Receives the role id passed to the last Reset; the click does nothing when no handler is
    /// attached.
    /// </summary>
    public Action<uint> OnClickFriend;

    [SerializeField] private GameObject m_button;
    [SerializeField] private UITexture m_texPlayerHead;
    [SerializeField] private UITexture m_texPlayerHeadFrame;
    [SerializeField] private UILabel m_labelName;
    [SerializeField] private UILabel m_labelLevel;
    [SerializeField] private UILabel m_labelType;
    [SerializeField] private UILabel m_labelScroe;

    private MainImageAssetItem m_iconAsset;
    private uint m_roleId;
    private Texture2D m_textureIcon;

    void Start()
    {
        UIEventListener.Get(m_button).onClick = OnClickObj;
    }
    
    private void OnClickObj(GameObject obj)
    {
        if (OnClickFriend!=null)
        {
            OnClickFriend(m_roleId);
        }
        
    }

    public void Reset(uint roleId, string roleName, int roleLevel, Sex_Type sex, uint frameID)
    {
        m_roleId = roleId;
        m_labelName.text = string.Format("{0}  Lv.{1}", roleName, roleLevel);
        m_labelType.text = Localization.Get("好友");

        float percent = Config_t_perform_assist.Singleton.GetByRoleType((int)Modules.UI.UI_StarlightTheatreSongInfoWidget.AssistType.Friend).f_ScoreAddition / 100f;

        m_labelScroe.text = string.Format(Localization.Get("分数+{0}%"), percent);
        
        // Releases the frame asset from an earlier Reset before a new one replaces the field.
        ClearRoleIcon();

        string iconName = ItemCommonDef.GetPlayerFrameName(frameID);
        m_iconAsset = new MainImageAssetItem("ItemIcon/", iconName, true, false);
        m_iconAsset.Load(() =>
        {
            // ClearRoleIcon has just emptied the frame texture, so the loaded frame is applied
            // only while nothing else has filled it in the meantime.
            if (m_texPlayerHeadFrame.mainTexture == null)
            {
                m_texPlayerHeadFrame.mainTexture = m_iconAsset.TexObject;
            }
        });

        PhotoLoadHelp.instance.LoadPhotoHeadItem(
            JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,
            roleId,
            sex, delegate(PhotoItem data)
            {
                  m_texPlayerHead.mainTexture = data.texture;
                  m_textureIcon = data.texture; 
            });
    }

    private void OnDestroy()
    {
        ClearRoleIcon();
    }

    private void ClearRoleIcon()
    {
        m_texPlayerHead.mainTexture = null;
        m_texPlayerHeadFrame.mainTexture = null;

        if (m_iconAsset != null)
        {
            m_iconAsset.Destroy();
            m_iconAsset = null;
        }
    }
}
