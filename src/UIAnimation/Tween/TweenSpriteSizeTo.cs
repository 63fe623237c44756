/*
 * Animates a sprite's size as a TweenActionBase. ResetStatus applies time 0, so a reset shows the
 * from size, and a missing sprite turns every step into a no-op.
 */
using UIAnimation.Actions;
using UnityEngine;

namespace UIAnimation.Tween
{
	/// <summary>
	/// Resizes the UISprite on its object from fromWidthAndHeight to toWidthAndHeight.
	/// </summary>
	public class TweenSpriteSizeTo : TweenActionBase
	{
		public Vector2 fromWidthAndHeight;
		public Vector2 toWidthAndHeight;

		private UISprite m_uiSprite;

		protected override void Awake()
		{
			base.Awake();
			m_uiSprite = GetComponent<UISprite>();
		}

		public override void ResetStatus()
		{
			base.ResetStatus();
			Lerp(0.0f);
		}

		protected override void Lerp(float normalizedTime)
		{
			if (m_uiSprite == null)
			{
				return;
			}
			// Unclamped, so an easing above 1 overshoots. Example: from (100, 50) to (200, 50) at
			// 1.2 gives width 220. Results round to whole pixels.
			Vector2 size = Vector2.LerpUnclamped(fromWidthAndHeight, toWidthAndHeight, normalizedTime);
			m_uiSprite.width = Mathf.RoundToInt(size.x);
			m_uiSprite.height = Mathf.RoundToInt(size.y);
		}
	}
}
