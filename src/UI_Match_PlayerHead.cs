/*
 * Shows a player's head photo, name and sex icon, taken either from another player's info in Init
 * or from the local role in InitSelf. The photo is assigned in a PhotoLoadHelp callback, and
 * OnDestroy clears the texture reference.
 */
using ClientData;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;

public class UI_Match_PlayerHead : MonoBehaviour
{
	[SerializeField]
	private UITexture m_Tex_Head;

	[SerializeField]
	private UILabel m_Label_Name;

	[SerializeField]
	private UISprite m_Sp_Vip;

	[SerializeField]
	private UISprite m_Sp_Sex;

	public void Init(ClientData.OtherPlayerInfo info)
	{
		// A RoleID of zero leaves the widget untouched.
		if (info.RoleID != 0)
		{
			m_Label_Name.text = info.Name;
			// Any sex other than Boy uses sex_1.
			m_Sp_Sex.spriteName = (info.RoleSex != Sex_Type.Boy) ? "sex_1" : "sex_0";
			PhotoLoadHelp.instance.LoadPhotoHeadItem(info.SereverID, info.RoleID, info.RoleSex, delegate(PhotoItem _data)
			{
				m_Tex_Head.mainTexture = _data.texture;
			});
		}
	}

	public void InitSelf()
	{
		ClientData.RoleInfoData roleInfo = CSingleton<ClientPlayer>.Singleton.RoleInfo;
		m_Label_Name.text = roleInfo.RoleName;
		m_Sp_Sex.spriteName = ((roleInfo.RoleSex != Sex_Type.Boy) ? "sex_1" : "sex_0");
		PhotoLoadHelp.instance.LoadPhotoHeadItem(roleInfo.SereverID, roleInfo.RoleID, roleInfo.RoleSex, delegate(PhotoItem _data)
		{
			m_Tex_Head.mainTexture = _data.texture;
		});
	}

	private void OnDestroy()
	{
		m_Tex_Head.mainTexture = null;
	}
}
