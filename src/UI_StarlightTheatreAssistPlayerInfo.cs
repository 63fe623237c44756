/*
 * Fills the assist player slot: with a player it loads their head photo asynchronously and shows
 * their name and the friend-assist score bonus; with null it shows a placeholder icon and a
 * no-assist label and hides the bonus.
 */
using ClientData;
using Common;
using Modules.UI;
using UnityEngine;

public class UI_StarlightTheatreAssistPlayerInfo : UI_BaseWidget
{
    [SerializeField] private UITexture m_textureIcon;
    [SerializeField] private GameObject m_objTempIcon;

    [SerializeField] private UILabel m_labelName;

    [SerializeField] private UILabel m_labelScoreTip;

    private MainImageAssetItem m_imageAsset;

    public void Reset(RoomPlayerData info)
    {
        if (info != null)
        {
            PhotoLoadHelp.instance.LoadPhotoHeadItem(JallaRa.Network.Utility.CSingleton<ClientPlayer>
                .Singleton.RoleInfo.SereverID, info.roleId, info.sextype, delegate(PhotoItem data)
            {
                // Runs when the photo arrives, so the placeholder stays visible until then.
                m_objTempIcon.SetActive(false);
                m_textureIcon.gameObject.SetActive(true);
                m_textureIcon.mainTexture = data.texture;
            });

            // The configured addition is divided by 100 before formatting, so a value of 1500
            // would display as 15.
            float percent = Config_t_perform_assist.Singleton.GetByRoleType((int)UI_StarlightTheatreSongInfoWidget.AssistType.Friend).f_ScoreAddition/100f;

            m_labelName.text = info.roleName;
            m_labelScoreTip.text
                = string.Format(Localization.Get("分数+{0}%"), percent);
        }
        else
        {
            m_textureIcon.gameObject.SetActive(false);
            m_objTempIcon.SetActive(true);

            m_labelName.text = Localization.Get("无助战玩家");
            m_labelScoreTip.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if (m_imageAsset != null)
        {
            m_imageAsset.Destroy();
            m_imageAsset = null;
        }
    }
}
