/*
 * Shows a player's or a bot's avatar and name. A real player gets a head photo loaded
 * asynchronously for the local player's server. A bot gets a head image named by the bot config or
 * by the caller, loaded through an image asset item that OnDestroy releases.
 */
using UnityEngine;
using Common;
using JallaRa;

public class PlayerHeadItem : MonoBehaviour
{
    [SerializeField] private UITexture icon;
    [SerializeField] private UILabel lb_name;

    uint roleID;
    public uint RoleID { get { return roleID; } }

    MainImageAssetItem m_IconElem = null;

    public string m_robName;
    public string m_headName;


   /// <summary>
   /// roleID and the name label are set immediately. The texture arrives later through the
   /// callback, which may run after this object has been destroyed; that is why the callback checks
   /// this before writing the icon.
   /// </summary>
   public void InitPlayerInfo(uint roleID,ClientData.Sex_Type sex,string name)
    {
        PhotoLoadHelp.instance.LoadPhotoHeadItem(
            JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.SereverID,
            roleID,
            sex,
            (PhotoItem _data) =>
            {
                if (this != null)
                {
                    this.icon.mainTexture = _data.texture;
                }
            }
        );
        this.roleID = roleID;
        gameObject.SetActive(true);
        lb_name.text = name;
    }

    /// <summary>
    /// Picks a head name from the bot config for index and a random name. It stores both in the
    /// public fields so callers can read them, then starts loading the head image.
    /// </summary>
    public void InitRobotInfo(int index)
    {
        string[] headNames = Config_t_partyisland_bet_bot.Singleton.GetBetBotInfo(index);
        m_headName = headNames[Random.Range(0, 1)];
        m_robName = Config_t_name.Singleton.GetRandomNameNew();
        m_IconElem = new MainImageAssetItem("RoleIcon/", m_headName, false, false);
        m_IconElem.Load(() =>
        {
            this.icon.mainTexture = this.m_IconElem.TexObject;
        });
        lb_name.text = m_robName;
    }
    /// <summary>
    /// Loads the head the same way as InitRobotInfo, but with a head and name chosen by the caller
    /// instead of the configs.
    /// </summary>
    public void SetRobotInfo(string headName, string roleName)
    {
        m_IconElem = new MainImageAssetItem("RoleIcon/", headName, false, false);
        m_IconElem.Load(() =>
        {
            this.icon.mainTexture = this.m_IconElem.TexObject;
        });
        lb_name.text = roleName;
    }

    /// <summary>
    /// Releases the image asset and clears the texture only when a bot head was loaded through
    /// m_IconElem. Player photos are not touched here.
    /// </summary>
    private void OnDestroy()
    {
        if (m_IconElem != null)
        {
            m_IconElem.Destroy();
            m_IconElem = null;
            icon.mainTexture = null;
        }
    }

}
