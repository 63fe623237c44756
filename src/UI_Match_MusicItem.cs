/*
 * List entry for one PVP match song. Init registers the click handler, looks up the music config
 * by ID and fills the name, BPM, star and difficulty labels. When the name is wider than the view,
 * it scrolls. A click reports the item to the choose-music window once, until
 * SetChooseState(false) clears the choice. The ban, choose and self-show states change the
 * background color, the disable overlay and the background sprite.
 */
using ClientData;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

public class UI_Match_MusicItem : MonoBehaviour
{
	[SerializeField]
	private UISprite m_Sprite_BG;

	[SerializeField]
	private BoxCollider m_BoxColl;

	[SerializeField]
	private GameObject m_Obj_Disable;

	[SerializeField]
	private UILabel m_Label_MusicName;

	[SerializeField]
	private UILabel m_Label_Diff;

	[SerializeField]
	private UILabel m_Label_BGM;

	[SerializeField]
	private TweenPosition m_LblTween;

	[SerializeField]
	private UIPanel m_ScrollView;

	[SerializeField]
	private UILabel m_LblStar;

	private Modules.UI.UI_CasualBattleChooseMusicWnd wnd;

	private Item_t_music config;

	private PVPMusic pvpMusic;

	/// <summary>
	/// Scroll speed of the name tween, in units per second.
	/// </summary>
	private float speed = 86.8f;

	public bool isBan;

	private bool isChoose;

	public uint musicID;

	public void Init(PVPMusic item, Modules.UI.UI_CasualBattleChooseMusicWnd _wnd)
	{
		UIEventListener.Get(m_Sprite_BG.gameObject).onClick = OnBGClick;
		pvpMusic = item;
		musicID = pvpMusic.musicId;
		config = Config_t_music.Singleton.GetConfigById(musicID);
		wnd = _wnd;
		ShowMusicInfo();
	}

	private void ShowMusicInfo()
	{
		PVPTeamInfo pvpTeamInfo = CSingleton<ClientCasualBattle>.Singleton.m_PvpTeamInfo;
		m_Obj_Disable.SetActive(false);
		m_Sprite_BG.spriteName = "bg_music";
		m_Label_MusicName.text = $"{config.f_Name}-{config.f_Singer}";
		m_Label_BGM.text = $"BPM{config.f_BPM.ToString()}";
		// The star count depends on the team's game mode, the song's difficulty and its config.
		uint musicStar = Config_t_music.Singleton.GetMusicStar((Dance.eDanceGameMode)pvpTeamInfo.mode, (ClientData.SongLevel)pvpMusic.diff, config);
		m_LblStar.text = $"X{musicStar}";
		m_Label_Diff.text = GetMusicDiff(pvpMusic.diff);
		float x = m_Label_MusicName.localSize.x;
		// For a name 300 wide, the label moves from 240 to -210, a distance of 450, so the tween
		// lasts 450 / 86.8 ≈ 5.18 seconds.
		if (x > m_ScrollView.GetViewSize().x)
		{
			m_LblTween.from = new Vector3(x * 0.8f, 0f, 0f);
			m_LblTween.to = new Vector3(x * -0.7f, 0f, 0f);
			m_LblTween.duration = Mathf.Abs(m_LblTween.from.x - m_LblTween.to.x) / speed;
			m_LblTween.ResetToBeginning();
			m_LblTween.PlayForward();
		}
	}

	/// <summary>
	/// Maps difficulty 1, 2 or 3 to a localized name; any other value yields an empty string.
	/// </summary>
	private string GetMusicDiff(byte t)
	{
		string result = string.Empty;
		if (t == 1)
		{
			result = Localization.Get("简单");
		}
		else if (t == 2)
		{
			result = Localization.Get("普通");
		}
		else if (t == 3)
		{
			result = Localization.Get("困难");
		}
		return result;
	}

	public void SetBanState(bool _isBan)
	{
		isBan = _isBan;
		if (_isBan)
		{
			m_Sprite_BG.color = Color.black;
			m_Obj_Disable.SetActive(true);
		}
		else
		{
			m_Sprite_BG.color = Color.white;
			m_Obj_Disable.SetActive(false);
		}
		// Banning or unbanning always resets the background to the normal sprite and leaves
		// isChoose unchanged.
		SetSpriteName("bg_music");
	}

	public void SetChooseState(bool _choose)
	{
		string spriteName = (_choose ? "btn_bg_music_selct" : "bg_music");
		SetSpriteName(spriteName);
		isChoose = _choose;
	}

	private void OnBGClick(GameObject go)
	{
		// isChoose blocks repeated clicks; only SetChooseState clears it.
		if (!isChoose)
		{
			isChoose = true;
			SetSpriteName("btn_bg_music_selct");
			wnd.ClickMusicItem(this);
		}
	}

	private void SetSpriteName(string spriteName)
	{
		m_Sprite_BG.spriteName = spriteName;
		// Resizing to pixel-perfect makes the widget follow the size of the newly assigned sprite.
		m_Sprite_BG.MakePixelPerfect();
	}

	public void SetSelfShow(bool show)
	{
		m_Sprite_BG.color = Color.white;
		SetSpriteName("btn_bg_music_selct");
		base.gameObject.SetActive(show);
	}

	public void HideBoxColl()
	{
		m_BoxColl.enabled = false;
	}
}
