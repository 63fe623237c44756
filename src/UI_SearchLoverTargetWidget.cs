/*
 * Shows one single player as a row. The row has the name coloured by sex, the constellation sprite
 * and name, the localized city, the level, a VIP icon, the sex sprite, the background, the head
 * photo and the head frame. Instantiate clones the row under a parent, and the search panel calls
 * it from its template. Reset fills the row and keeps the info for SayLove, which opens the
 * express-love window with the target's role id. Asset fields are released in ClearRoleIcon before
 * a new head frame is loaded, so a row can be refilled many times.
 */
using Common;
using ClientData;
using UnityEngine;
using Modules.UI;
using JallaRa;
using JallaRa.Network.Utility;

public class UI_SearchLoverTargetWidget : MonoBehaviour
{
    [SerializeField] UITexture m_PlayerHeadFrame;//头像框
    [SerializeField] UITexture m_texPlayerHead;
    [SerializeField] UILabel m_labelName;

    [SerializeField] UISprite m_spriteStar;
    [SerializeField] UILabel m_labelStar;

    [SerializeField] UILabel m_labelPos;

    [SerializeField] GameObject m_btnSayLove;

    [SerializeField] UISprite m_spriteSex;

    [SerializeField] UISprite m_spriteBackground;

    [SerializeField] UILabel m_labelLevel;

    private UI_VIPIcon m_vipIcon;

    CSinglesInfo m_targetInfo;

    MainImageAssetItem m_iconAsset;
    MainImageAssetItem m_HeadFrameAsset;

    public UI_SearchLoverTargetWidget Instantiate(Transform parent)
    {
        GameObject go = Instantiate(this.gameObject);
        Transform tran = go.transform;
        // Reparenting through the transform keeps world values, so local scale and position are
        // reset to fit the grid.
        tran.parent = parent;
        tran.localScale = Vector3.one;
        tran.localPosition = Vector3.zero;
        return go.GetComponent<UI_SearchLoverTargetWidget>();
    }

    void Start()
    {
        UIEventListener.Get(m_btnSayLove).onClick = SayLove;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Reset(CSinglesInfo info)
    {
        m_targetInfo = info;

        // m_targetInfo is assigned before this check, so a null info makes SayLove show the
        // no-target tip while the row keeps its old display.
        if (info == null)
        {
            Debug.LogError("info == null");
            return;
        }

        // The sprite name is built from the raw number, for example constellation 3 gives
        // "constellation_3".
        GameHelper.Constellation constell = (GameHelper.Constellation)info.m_nConstellation;

        bool bIsMan = info.m_nSex == (int)Sex_Type.Boy;
        m_spriteBackground.spriteName = bIsMan ? "s_headicon_back" : "s_confession_pink";

        m_labelName.text = info.m_strName;
        m_labelName.color = info.m_nSex == (int)Sex_Type.Boy ?
            ChatCommonDef.NameColor_Boy : ChatCommonDef.NameColor_Girl;

        m_spriteStar.spriteName = "constellation_" + info.m_nConstellation;
        m_labelStar.text = GameHelper.GetConstellationName(constell);

        m_labelPos.text = Localization.Get(info.m_strCity);

        m_labelLevel.text = "Lv." + info.m_nLev;

        if(null == m_vipIcon)
        {
            // The VIP icon is created once under the level label and updated on later calls; a
            // hidden VIP passes level 0.
            m_vipIcon = UI_VIPIcon.AddNewVipIcon(info.m_bHideVIP ? 0 : info.m_nVipLev, m_labelLevel.cachedTransform,
                new Vector3(24, -30, 0), 0.8f, false);
        }
        else
        {
            m_vipIcon.SetVipLevel(info.m_bHideVIP ? 0 : info.m_nVipLev);
        }

        m_spriteSex.spriteName = bIsMan ? "Sex_0" : "Sex_1";

        // Destroys the head frame asset from an earlier Reset before SetHeadFrame creates a new
        // one.
        ClearRoleIcon();
        Sex_Type sexType = (Sex_Type)info.m_nSex;

        // The photo is looked up by the player's own server id and the target's role id. Its
        // texture is assigned in the callback and is not held in either asset field.
        Common.PhotoLoadHelp.instance.LoadPhotoHeadItem(
            CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.SereverID,
            info.m_nRoleID,
            sexType, _data =>
            {
                m_texPlayerHead.mainTexture = _data.texture;
            });

        string strHeadFrame = ItemCommonDef.GetPlayerFrameName(info.m_nHeadFrame);
        SetHeadFrame(strHeadFrame);
    }

    void ClearRoleIcon()
    {
        if (m_iconAsset != null)
        {
            m_iconAsset.Destroy();
            m_iconAsset = null;
            m_texPlayerHead.mainTexture = null;
        }

        if(null != m_HeadFrameAsset)
        {
            m_HeadFrameAsset.Destroy();
            m_HeadFrameAsset = null;
            m_PlayerHeadFrame.mainTexture = null;
        }
    }

    private void SayLove(GameObject go)
    {
        if (m_targetInfo == null)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("未选择目标"));
            return;
        }

        // Passes only the role id; the window needs nothing else from m_targetInfo.
        UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_express_love,
            UIFlag.ui_personal_info_new, false, m_targetInfo.m_nRoleID);
    }

    private void SetHeadFrame(string name)
    {
        // Assigned without freeing an older asset, so it relies on ClearRoleIcon having run just
        // before in Reset.
        m_HeadFrameAsset = new MainImageAssetItem("ItemIcon/", name, true);
        m_HeadFrameAsset.Load(() =>
        {
            m_PlayerHeadFrame.mainTexture = m_HeadFrameAsset.TexObject;
        });
    }
}
