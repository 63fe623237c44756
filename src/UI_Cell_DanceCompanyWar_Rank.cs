/*
 * Fills one row of a dance-company-war leaderboard in one of three forms: a dance company with its
 * score and badge, a ranked player with a score, or a company member with a score and a
 * contribution share. Each InitItem overload switches between the company panel (DCInfo) and the
 * player panel (PlayerInfo), then calls ShowRank to pick either a medal sprite or a numeric label.
 * The player overloads also call SetVip, which creates the VIP icon once and reuses it afterwards,
 * and SetHeadFrame, which releases the previous frame asset before loading a new one. Badges,
 * avatars and frames load asynchronously, and their callbacks assign the textures later.
 */
using UnityEngine;
using Modules.UI;
using JallaRa;
using JallaRa.Network.Utility;
using Common;
using ClientData;

public class UI_Cell_DanceCompanyWar_Rank : UI_BaseWidget {

    [SerializeField]
    private UISprite SpriteRank;                                //排行榜上面三位显示的图片
    [SerializeField]
    private GameObject BgRank;                                  //排行榜上4开始用黑色背景
    [SerializeField]
    private UILabel LabelRank;                                  //排行榜上4开始显示的名次
    [SerializeField]
    private GameObject DCInfo;                                  //当显示舞团时所在的父窗口

    [SerializeField]
    private UILabel      labelName;                             // 舞团名字
    [SerializeField]
    private UILabel labelLevel;                                 // 舞团积分
    [SerializeField]
    private GameObject Content;                                 // 舞团简介背景，第一行独有，其余的为空

    [SerializeField]
    private UITexture badgeIcon; //舞团徽章

    [SerializeField]
    private GameObject PlayerInfo;                              // 显示玩家时候用的父窗口
    [SerializeField]
    private UITexture Icon;
    [SerializeField]
    private UITexture Frame;
    [SerializeField]
    private UILabel LabelPlayerName;
    [SerializeField]
    private UILabel LabelPlayerScore;
    [SerializeField]
    private UILabel LabelContribute;                             // 个人贡献值
    private UI_VIPIcon vipIcon;
    [SerializeField]
    private Transform vipIconParent;
    MainImageAssetItem m_HeadFrame;

    /// <summary>
    /// Company form. Only the row at index 0 shows the Content background.
    /// </summary>
    public void InitItem(int index, DCWRank_DanceGroupListInfo data) {
        this.DCInfo.SetActive(true);
        this.PlayerInfo.SetActive(false);
        this.ShowRank(index);
        this.labelName.text = data.m_strName;
        this.labelLevel.text = string.Format(Localization.Get("舞团积分：{0}"), data.Score);
        this.Content.SetActive(index == 0);

        // 显示徽章
        if (data.m_nIsCustomPhoto) {
            // A custom badge is fetched by the local player's server ID and the company ID. The
            // callback sets the texture whenever the download finishes.
            BadgeLoadHelp.Instance.LoadBadgeFromWeb(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, data.m_nDanceGroupID, (BadgeItem _data) => {
                this.badgeIcon.mainTexture = _data.texture;
            });
        } else {
            // Companies without a custom photo get the shared default badge.
            BadgeLoadHelp.Instance.GetDefaultBadge((Texture2D _data) => {
                this.badgeIcon.mainTexture = _data;
            });
        }
    }

    /// <summary>
    /// Ranked-player form. It reads only the first entry of m_listPlayersInfo, so that list must
    /// hold at least one player.
    /// </summary>
    public void InitItem(int index, CRankRowInfo data) {
        this.DCInfo.SetActive(false);
        this.PlayerInfo.SetActive(true);
        this.ShowRank(index);
        this.LabelPlayerName.text = data.m_listPlayersInfo[0].m_Info.m_strName;
        this.LabelPlayerScore.text = string.Format(Localization.Get("积分：{0}"), data.m_nValue);
        // Y is 0 here because the contribution label is hidden. The contribution overload uses
        // 17.4 to make room for that second line.
        this.LabelPlayerScore.transform.localPosition = new Vector3(293.5f, 0, 0);
        this.LabelContribute.gameObject.SetActive(false);
        this.SetVip(data.m_listPlayersInfo[0].m_Info.m_nVipLev, data.m_listPlayersInfo[0].m_Info.m_bHideVIP, ref vipIcon);

        PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,
            data.m_listPlayersInfo[0].m_Info.m_nRoleID,
            (Sex_Type)data.m_listPlayersInfo[0].m_Info.m_nSex, (PhotoItem _data) => {
                // Unity's overloaded null check skips the assignment when this cell has been
                // destroyed before the photo arrives.
                if (this != null) {
                    this.Icon.mainTexture = _data.texture;
                }
            });
        SetHeadFrame(data.m_listPlayersInfo[0].m_Info.m_nHeadFrame);
        GameHelper.LoadEffect_DynamicFrame(data.m_listPlayersInfo[0].m_Info.m_nHeadFrame, this.Frame, this.Icon, new Vector3(0, 3, 0), 557);
    }

    public void InitItem(int index, PlayerContributeInfo data) {
        this.DCInfo.SetActive(false);
        this.PlayerInfo.SetActive(true);
        this.ShowRank(index);
        this.LabelPlayerName.text = data.DanceGroupMemberInfo.m_strName;
        this.LabelPlayerScore.text = string.Format(Localization.Get("积分：{0}"), data.PlayerScore);
        // The score is raised to 17.4 so the contribution label can sit below it.
        this.LabelPlayerScore.transform.localPosition = new Vector3(293.5f, 17.4f, 0);
        this.LabelContribute.gameObject.SetActive(true);
        // Contribute is inserted as-is before the percent sign, so 25 displays as a 25% share.
        this.LabelContribute.text = string.Format(Localization.Get("贡献占比{0}%"), data.Contribute);
        this.SetVip(data.DanceGroupMemberInfo.m_nVipLev, data.DanceGroupMemberInfo.m_bHideVIP, ref vipIcon);

        PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,
            data.DanceGroupMemberInfo.m_nRoleID,
            (Sex_Type)data.DanceGroupMemberInfo.m_nSex, (PhotoItem _data) => {
                if (this != null) {
                    this.Icon.mainTexture = _data.texture;
                }
            });
        SetHeadFrame(data.DanceGroupMemberInfo.m_nHeadFrame);
        GameHelper.LoadEffect_DynamicFrame(data.DanceGroupMemberInfo.m_nHeadFrame, this.Frame, this.Icon, new Vector3(0, 3, 0), 557);
    }

    /// <summary>
    /// The index is zero-based. Indexes 0 to 2 show sprites "rank_1" to "rank_3". Any other value
    /// shows index + 1 as text, so index 5 shows "6" and index -1 shows "0".
    /// </summary>
    private void ShowRank(int index) {
        if (0 <= index && index <= 2) {
            this.SpriteRank.gameObject.SetActive(true);
            this.BgRank.SetActive(false);
            this.SpriteRank.spriteName = "rank_" + (index + 1).ToString();
        } else {
            this.SpriteRank.gameObject.SetActive(false);
            this.BgRank.SetActive(true);
            this.LabelRank.text = (index + 1).ToString();
        }
    }

    /// <summary>
    /// The ref parameter aliases the vipIcon field. When the level is positive and not hidden, the
    /// icon's parent is moved to x = the name label's width so the icon follows the name. The icon
    /// is created on the first call (offset 30, scale 0.8) and only has its level updated
    /// afterwards. Otherwise an existing icon is set to level 0 rather than destroyed, so it can be
    /// reused.
    /// </summary>
    private void SetVip(int level, bool isHideVIP, ref UI_VIPIcon vipIcon) {
        if (level > 0 && isHideVIP == false) {
            int width = LabelPlayerName.width;
            vipIconParent.localPosition = new Vector3(width, 0, 0);
            if (vipIcon == null) {
                vipIcon = UI_VIPIcon.AddNewVipIcon(level, vipIconParent, new Vector3(30, 0, 0), 0.8f);
            } else {
                vipIcon.SetVipLevel(level);
            }
        } else {
            if (vipIcon != null) {
                vipIcon.SetVipLevel(0);
            }
        }
    }

    /// <summary>
    /// 根据头像框ID设置头像框
    /// </summary>
    private void SetHeadFrame(uint HeadFrame) {
        string FrameName = ItemCommonDef.GetPlayerFrameName(HeadFrame);
        // ClearHeadFrame always leaves m_HeadFrame null, so the check below always passes and each
        // call loads a fresh frame asset.
        ClearHeadFrame();
        if (m_HeadFrame == null) {
            m_HeadFrame = new MainImageAssetItem("ItemIcon/", FrameName);
            m_HeadFrame.Load(() => {
                Frame.mainTexture = m_HeadFrame.TexObject;
            });
        }
    }

    /// <summary>
    /// Destroys the loaded frame asset and blanks the frame texture. Does nothing when no frame is
    /// loaded.
    /// </summary>
    public void ClearHeadFrame() {
        if (m_HeadFrame != null) {
            m_HeadFrame.Destroy();
            m_HeadFrame = null;
            Frame.mainTexture = null;
        }
    }
}
