/*
 * Fills a player head widget from the values passed to Reset: an asynchronously loaded photo, a
 * VIP badge that appears only for a nonzero level, name, level, sex sprite, and a head frame
 * texture with a dynamic frame effect. Reset first releases the previous frame asset through
 * ClearRoleIcon, so every call rebuilds the frame. The effect loaded under key 547 is unloaded
 * with the same key when the widget is destroyed.
 */
using Common; using GameHelper = JallaRa.GameHelper;
using global::Common;
using ClientData;
using UnityEngine;

public class UI_PlayerHead : UI_BaseWidget
{
    [SerializeField]
    UITexture m_texIcon;
    [SerializeField]
    UILabel m_labelName;
    [SerializeField]
    UILabel m_labelLevel;

    [SerializeField]
    UISprite m_spriteVip;
    [SerializeField]
    UITexture m_txHeadFrame;
    [SerializeField]
    UISprite m_Sex;
    [SerializeField]
    string m_AtlasSexMaleName;
    [SerializeField]
    string m_AtlasSexFemaleName;

    private MainImageAssetItem m_iconAsset;
    private MainImageAssetItem m_headFrameAsset;
    Modules.UI.UI_VIPIcon m_vipIcon;


    public UI_PlayerHead Instantiate(Transform parent)
    {
        // Clones this widget under parent through the base widget's generic Instantiate.
        return Instantiate<UI_PlayerHead>(parent);
    }

    public void Reset(uint roleId, uint serverId, int vipLevel, ClientData.Sex_Type sex, string name, int level, uint headFrameID)
    {
        ClearRoleIcon();
        PhotoLoadHelp.instance.LoadPhotoHeadItem(serverId, roleId, sex, (_data) =>
        {
            // The photo is assigned whenever its load callback fires.
            m_texIcon.mainTexture = _data.texture;
        });
        if (vipLevel == 0)
        {
            // 根据传入的VIP等级，设置中间标识显示与否
            if (m_spriteVip != null)
            {
                m_spriteVip.cachedGameObject.SetActive(false);
            }
        }
        else
        {
            // 根据传入的VIP等级，设置中间标识显示与否
            if (m_spriteVip != null)
            {
                m_spriteVip.cachedGameObject.SetActive(true);
                // The badge is created on the first nonzero level and reused afterwards, with only
                // its level changed.
                if (m_vipIcon == null)
                {
                    m_vipIcon = Modules.UI.UI_VIPIcon.AddNewVipIcon(vipLevel, m_spriteVip.cachedTransform, new Vector3(2f, -2f, 0), 0.7f, false);
                }
                else
                {
                    m_vipIcon.SetVipLevel(vipLevel);
                }
            }
        }
        if (m_labelName != null)
        {
            m_labelName.text = name;
        }
        if (m_labelLevel != null)
        {
            m_labelLevel.text = level.ToString();
        }
        string iconName = ItemCommonDef.GetPlayerFrameName(headFrameID);

        // ClearRoleIcon has just set m_headFrameAsset to null, so this branch runs on every Reset.
        // The frame stays hidden until the new texture is loaded, so no old or empty frame is
        // shown.
        if (m_headFrameAsset == null)
        {
            m_txHeadFrame.gameObject.SetActive(false);
            m_headFrameAsset = new MainImageAssetItem("ItemIcon/", iconName, true, false);
            m_headFrameAsset.Load(() =>
            {
                m_txHeadFrame.mainTexture = m_headFrameAsset.TexObject;
                m_txHeadFrame.gameObject.SetActive(true);
            });

            // The same 547 is passed to the unload in OnDestroy, so the two values must stay
            // equal.
            GameHelper.LoadEffect_DynamicFrame(headFrameID,m_txHeadFrame, m_texIcon, Vector3.zero,547);
        }
        if (m_Sex != null)
        {
            // Any sex other than ST_MALE gets the female sprite name.
            m_Sex.spriteName = sex == Sex_Type.ST_MALE ? m_AtlasSexMaleName : m_AtlasSexFemaleName;
        }
    }

    void ClearRoleIcon()
    {
       
        // Releases the asset and blanks the texture so no stale image remains while the new one
        // loads.
        if (m_iconAsset != null)
        {
            m_iconAsset.Destroy();
            m_iconAsset = null;
            m_texIcon.mainTexture = null;
        }

        if (m_headFrameAsset != null)
        {
            m_headFrameAsset.Destroy();
            m_headFrameAsset = null;
            m_txHeadFrame.mainTexture = null;
        }
    }

    void OnDestroy()
    {
        // Uses the same key 547 that Reset used to load the frame effect.
        GameHelper.UnLoadEffect_DynamicFrame(547);
    }
}
