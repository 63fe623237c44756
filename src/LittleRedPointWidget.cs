/*
 * Red-dot badge widget cloned from a hidden template prefab. LoadPrefab must finish loading before
 * any Create overload runs, because every overload instantiates s_template under the given parent.
 * Overloads that take a UIWidget set the icon depth one above that widget. The Location overload
 * keeps the parent and recomputes the icon position every frame, so the dot stays at the chosen
 * corner when the parent resizes. A ActionRunner on the parent, if present, is started and stopped
 * with Show.
 */
using System;
using Common;
using UnityEngine;
using Object = UnityEngine.Object;

public class LittleRedPointWidget : UI_BaseWidget
{
	public enum Location
	{
		LeftTop = 0,
		RightTop,
		LeftBottom,
		RightBottom,
		Center,
	}

	static LittleRedPointWidget s_template = null;

	[SerializeField] private UISprite m_icon = null;

	UIWidget m_parent = null;
	UIAnimation.Actions.ActionRunner m_anim = null;

	Location m_location;

	Vector3 m_offset;

	public static void LoadPrefab()
	{
		NGUIAssetItem uiAsset = new NGUIAssetItem("common", "little_red_point");
		uiAsset.Load(
			() =>
			{
				// The loaded template is moved under GameDefine.Mono's transform and hidden; only
				// its clones are meant to be visible.
				s_template = uiAsset.AddToUIRoot().GetComponent<LittleRedPointWidget>();
				s_template.transform.parent = GameDefine.Mono.transform;
				s_template.name = "[LittleRedPoint]_Template";
				s_template.Show = false;
			});
	}

	#region Create

	public static LittleRedPointWidget Create(UIWidget parent, Vector3 pos)
	{
		// Drawn one depth above the parent so the dot renders over it.
		return LittleRedPointWidget.Create(parent.transform, parent.depth + 1, pos);
	}

	public static LittleRedPointWidget Create(UIWidget parent, Location location, Vector3 offset)
	{
		var rp = Create(parent.transform);
		rp.SetDepth(parent.depth + 1);
		// Only stores the anchor; the position is applied by Update on the following frames.
		rp.SetAnchor(parent, location, offset);
		return rp;
	}

	public static LittleRedPointWidget Create(UIWidget parent, Vector3 pos, string spriteName)
	{
		var rp = Create(parent.transform);
		rp.SetDepth(parent.depth+1);
		rp.SetSprite(spriteName);
		rp.SetPos(pos);
		return rp;
	}

	public static LittleRedPointWidget Create(Transform parent, int depth, Vector3 pos)
	{
		var point = Create(parent);
		point.SetDepth(depth);
		point.SetPos(pos);
		return point;
	}

	private static LittleRedPointWidget Create(Transform parent)
	{
		return s_template.Instantiate<LittleRedPointWidget>(parent);
	}

	#endregion
	static Vector3 GetPos(UIWidget parent, Location pos)
	{
		// Corners are half the parent's size away from its local origin. Example: a 100×40 parent
		// with RightTop gives (50, 20), and an offset of (-5, -5) then puts the dot at (45, 15).
		float halfWidth = parent.width / 2f;
		float halfHeight = parent.height / 2f;
		Vector3 localPos;
		switch (pos)
		{
			case Location.LeftTop:
				localPos = new Vector3(-halfWidth, halfHeight);
				break;
			case Location.RightTop:
				localPos = new Vector3(halfWidth, halfHeight);
				break;
			case Location.LeftBottom:
				localPos = new Vector3(-halfWidth, -halfHeight);
				break;
			case Location.RightBottom:
				localPos = new Vector3(halfWidth, -halfHeight);
				break;
			case Location.Center:
				localPos = Vector3.zero;
				break;
			default:
				throw new InvalidOperationException("Unknown pos: " + pos);
		}

		return localPos;
	}

	void Start()
	{
		name = "[LittleRedPoint]";
		if (transform.parent != null)
		{
			// The animation runner is looked up on the parent object, not on this widget.
			m_anim = transform.parent.GetComponent<UIAnimation.Actions.ActionRunner>();
		}
	}

	void OnEnable()
	{
		// Re-enabling a visible dot restarts its animation from the beginning.
		if (m_anim && Show)
		{
			m_anim.Stop();
			m_anim.Run();
		}
	}

	public override bool Show
	{
		get
		{
			return base.Show;
		}
		set
		{
			// The parent's animation follows visibility: run when shown, stopped when hidden.
			base.Show = value;
			if (m_anim)
			{
				if (value)
				{
					m_anim.Run();
				}
				else
				{
					m_anim.Stop();
				}
			}
		}
	}
	#region api

	void SetDepth(int depth)
	{
		m_icon.depth = depth;
	}

	void SetPos(Vector3 pos)
	{
		// Moves the icon's transform rather than the widget's own transform.
		m_icon.transform.localPosition = pos;
	}

	void SetSprite(string spriteName)
	{
		m_icon.spriteName = spriteName;
	}

	void SetAnchor(UIWidget parent, Location pos, Vector3 offset)
	{
		m_parent = parent;
		m_location = pos;
		m_offset = offset;
	}

	#endregion

	#region implementation

	void Update()
	{
		// Without an anchored parent the position set at creation is left as it is.
		if (m_parent)
		{
			var pos = GetPos(m_parent, m_location);
			pos += m_offset;
			SetPos(pos);
		}
	}

	#endregion
}
