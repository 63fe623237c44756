/*
 * A settings panel with one checkbox for the clap choice. Show reads the saved value from
 * PlayerPrefs under ClapKey plus the current role ID. Each click flips the value, saves it under
 * the same key and sends it through ClientDreamIsLand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_Society_Setting : MonoBehaviour
{
	//============================================
	// 序列化Fields
	//============================================
	[SerializeField] private GameObject m_Root;
	[SerializeField] private UISprite m_toogle;
	//-------------------------------------------
	// Value
	const string ClapKey = "SocityClapChoice_";

	bool isSelect = false;
	//============================================
	// 生命周期
	//============================================

	// Use this for initialization
	void Start () 
    {
		UIEventListener.Get(m_toogle.gameObject).onClick = OnClickToogle;
	}
    //============================================
    // 接口
    //============================================
    public IEnumerator Show()
    {
		m_Root.SetActive(true);
	
		// The default of 1 means a role with no saved value starts checked.
		isSelect = PlayerPrefs.GetInt(ClapKey + JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID.ToString(), 1) == 1 ? true : false;
		m_toogle.spriteName = isSelect ? "new/btn_check_2" : "new/btn_uncheck1";

		yield return null;
	}

    //============================================
    // 私有函数
    //============================================
    void OnClickToogle(GameObject btn)
	{
		isSelect = !isSelect;
		m_toogle.spriteName = isSelect ? "new/btn_check_2" : "new/btn_uncheck1";
		PlayerPrefs.SetInt(ClapKey + JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID.ToString(), isSelect ? 1 : 0);
		JallaRa.Network.Utility.CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendChangeClapChoice(isSelect);
	}

	public void Hide()
    {
		if(m_Root.activeSelf)
        {
			m_Root.SetActive(false);
		}
	}
}
