/*
 * Stretches the widget on this object over its left anchor's target once at start. It keeps the
 * aspect ratio from height when the root fits width, and from width otherwise, with 2-pixel
 * outward offsets on the other axis.
 */
using UnityEngine;

public class UITextureFullScreenCtrl : MonoBehaviour {
	private UIWidget m_Widget;

	// Use this for initialization
	void Start () {
		if (m_Widget == null)
			m_Widget = GetComponent<UIWidget>();
		if(m_Widget == null)
		{
			this.enabled = false;
			return;
		}
		m_Widget.updateAnchors = UIRect.AnchorUpdate.OnStart;
		UIRoot root = m_Widget.root;
		if (root != null)
		{
			if (root.fitWidth)
			{
				m_Widget.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
				// This needs leftAnchor.target to be set on the widget already; the offsets are
				// given as left, bottom, right, top.
				m_Widget.SetAnchor(m_Widget.leftAnchor.target.gameObject, 0, -2, 0, 2);
			}
			else
			{
				m_Widget.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
				m_Widget.SetAnchor(m_Widget.leftAnchor.target.gameObject, -2, 0, 2, 0);
			}
			m_Widget.UpdateAnchors();
		}
	}
}
