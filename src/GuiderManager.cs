/*
 * Lazily builds one offscreen camera that renders two guide models, dabai and xiaohuli, into a
 * 512x512 RenderTexture exposed as Texture. Each model is loaded through ModelAssetItem, parented
 * to the camera and given a Guider, then placed by SetStyle, which shows one model, the other,
 * both or neither. Dispose destroys the assets, camera and texture and clears the singleton, so
 * the next Instance call builds everything again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuiderManager : IDisposable
{
	public static GuiderManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new GuiderManager();
			}
			return s_instance;
		}
	}

	public RenderTexture Texture
	{
		get
		{
			return m_renderTexture;
		}
	}

	public bool IsValid
	{
		get
		{
			// Unity's bool conversion is false for destroyed objects, so this turns false once the
			// camera or texture is destroyed. One loaded model is enough.
			return (bool)m_camera && (bool)m_renderTexture && ((bool)m_dabai || (bool)m_xiaohuli);
		}
	}

	private GuiderManager()
	{
		m_renderTexture = new RenderTexture(512, 512, 1);
		GameObject cameraObj = new GameObject("Guider_Camera");
		// With near 0.3 and far 3, the camera sees only objects within 3 units in front of it,
		// such as its children at local z 1.6.
		cameraObj.transform.position = new Vector3(300f, 300f, 300f);
		m_camera = cameraObj.AddComponent<Camera>();
		m_camera.nearClipPlane = 0.3f;
		m_camera.farClipPlane = 3f;
		m_camera.useOcclusionCulling = false;
		m_camera.allowHDR = false;
		m_camera.allowMSAA = false;
		// 1024 is 1 << 10, so only objects on layer 10 are drawn; the model prefabs must be on
		// that layer to appear in the texture.
		m_camera.cullingMask = 1024;
		m_camera.clearFlags = CameraClearFlags.Color;
		// Clearing to black with alpha 0 leaves every pixel except the models transparent in the
		// texture.
		m_camera.backgroundColor = new Color(0f, 0f, 0f, 0f);
		m_camera.fieldOfView = 60f;
		m_camera.targetTexture = m_renderTexture;
		Common.ModelAssetItem asset_dabai = new Common.ModelAssetItem(Common.ModelAssetHelp.SubFolder_ModelOther, "dabai");
		Common.ModelAssetItem asset_xiaohuli = new Common.ModelAssetItem(Common.ModelAssetHelp.SubFolder_ModelOther, "xiaohuli");
		m_assets.Add(asset_dabai);
		m_assets.Add(asset_xiaohuli);
		// Each load callback instantiates its prefab under the camera and reapplies m_style, so
		// the current style holds whichever model arrives last. Until SetStyle is called, m_style
		// is OnlyDabai, the enum's zero value.
		asset_dabai.Load(delegate
		{
			GameObject dabaiObj = (GameObject)UnityEngine.Object.Instantiate(asset_dabai.Prefab);
			dabaiObj.transform.parent = m_camera.transform;
			dabaiObj.transform.localPosition = DabaiRightPos;
			dabaiObj.transform.rotation = Quaternion.Euler(DabaiRightRotation);
			m_dabai = dabaiObj.AddComponent<Guider>();
			SetStyle(m_style);
		});
		asset_xiaohuli.Load(delegate
		{
			GameObject xiaohuliObj = (GameObject)UnityEngine.Object.Instantiate(asset_xiaohuli.Prefab);
			xiaohuliObj.transform.parent = m_camera.transform;
			xiaohuliObj.transform.localPosition = XiaohuliLeftPos;
			xiaohuliObj.transform.rotation = Quaternion.Euler(XiaohuliLeftRotation);
			m_xiaohuli = xiaohuliObj.AddComponent<Guider>();
			SetStyle(m_style);
		});
	}

	public void TryOpenLight()
	{
		Common.AppInterface.GUIModule.GetUIModelLight(0.75f);
	}

	/// <summary>
	/// Destroying the camera's GameObject also destroys the model objects parented to it.
	/// </summary>
	public void Dispose()
	{
		for (int i = 0; i < m_assets.Count; i++)
		{
			m_assets[i].Destroy();
		}
		m_assets.Clear();
		if ((bool)m_camera)
		{
			UnityEngine.Object.Destroy(m_camera.gameObject);
		}
		if ((bool)m_renderTexture)
		{
			UnityEngine.Object.Destroy(m_renderTexture);
		}
		// Clearing the static field makes the next Instance access construct a fresh manager.
		s_instance = null;
	}

	public void PlayDabaiAction(GuiderData.ActionType type)
	{
		// The activeSelf check means a model hidden by SetStyle ignores action requests.
		if ((bool)m_dabai && m_dabai.gameObject.activeSelf)
		{
			m_dabai.PlayAction(type);
		}
	}

	public void PlayXiaohuliAction(GuiderData.ActionType type)
	{
		if ((bool)m_xiaohuli && m_xiaohuli.gameObject.activeSelf)
		{
			m_xiaohuli.PlayAction(type);
		}
	}

	public void SetStyle(Style style)
	{
		// The style is stored even when no model has loaded yet, and the load callbacks apply it
		// later.
		m_style = style;
		switch (style)
		{
		case Style.None:
			if (m_dabai != null)
			{
				m_dabai.gameObject.SetActive(false);
			}
			if (m_xiaohuli != null)
			{
				m_xiaohuli.gameObject.SetActive(false);
			}
			break;
		case Style.OnlyDabai:
			if ((bool)m_dabai)
			{
				m_dabai.gameObject.SetActive(true);
				// A model shown alone moves to a centered position; with Both, dabai goes right
				// and xiaohuli goes left.
				m_dabai.transform.localPosition = DabaiCenterPos;
				m_dabai.transform.rotation = Quaternion.Euler(DabaiCenterRotation);
			}
			if ((bool)m_xiaohuli)
			{
				m_xiaohuli.gameObject.SetActive(false);
			}
			break;
		case Style.OnlyXiaohuli:
			if ((bool)m_dabai)
			{
				m_dabai.gameObject.SetActive(false);
			}
			if ((bool)m_xiaohuli)
			{
				m_xiaohuli.gameObject.SetActive(true);
				m_xiaohuli.transform.localPosition = XiaohuliCenterPos;
				m_xiaohuli.transform.rotation = Quaternion.Euler(XiaohuliCenterRotation);
			}
			break;
		case Style.Both:
			if ((bool)m_dabai)
			{
				m_dabai.gameObject.SetActive(true);
				m_dabai.transform.localPosition = DabaiRightPos;
				m_dabai.transform.rotation = Quaternion.Euler(DabaiRightRotation);
			}
			if ((bool)m_xiaohuli)
			{
				m_xiaohuli.gameObject.SetActive(true);
				m_xiaohuli.transform.localPosition = XiaohuliLeftPos;
				m_xiaohuli.transform.rotation = Quaternion.Euler(XiaohuliLeftRotation);
			}
			break;
		default:
			// This is reached only for a value cast outside the four enum members.
			throw new InvalidOperationException("Unknown style: " + style);
		}
	}

	private const string Name_DaBai = "dabai";

	private const string Name_XiaoHuLi = "xiaohuli";

	private Guider m_dabai;

	private Guider m_xiaohuli;

	private Camera m_camera;

	private RenderTexture m_renderTexture;

	private GameObject m_lightObj;

	private Style m_style;

	/// <summary>
	/// Local positions and Euler rotations under the camera; z 1.6 lies inside the camera's 0.3 to
	/// 3 clip range.
	/// </summary>
	private static Vector3 XiaohuliLeftPos = new Vector3(-0.36f, -0.5f, 1.6f);

	private static Vector3 XiaohuliLeftRotation = new Vector3(1.597f, 168.1167f, -0.3362f);

	private static Vector3 DabaiRightPos = new Vector3(0.25f, -0.5f, 1.6f);

	private static Vector3 DabaiRightRotation = new Vector3(6.775f, -174.6617f, 1.65f);

	private static Vector3 DabaiCenterPos = new Vector3(-0.117f, -0.5f, 1.6f);

	private static Vector3 DabaiCenterRotation = new Vector3(6.775f, 174.5f, 1.65f);

	private static Vector3 XiaohuliCenterPos = new Vector3(-0.093f, -0.389f, 1.6f);

	private static Vector3 XiaohuliCenterRotation = new Vector3(1.597f, 174.4975f, -0.336f);

	private static GuiderManager s_instance;

	private List<Common.ModelAssetItem> m_assets = new List<Common.ModelAssetItem>();

	public enum Style
	{
		OnlyDabai,
		OnlyXiaohuli,
		Both,
		None
	}
}
