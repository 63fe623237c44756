/*
 * Tweens a UISprite's fill amount from its value when the action is prepared to a serialized
 * target. Awake caches the sprite and its starting fill so ResetStatus can restore it. Prepare
 * records the start value, Lerp sets the interpolated fill on each step, and OnActionIsDone snaps
 * to the exact target.
 */
using UnityEngine;

namespace UIAnimation.Actions
{
	public class TweenUISpriteFillAmount : TweenActionBase
	{
		[SerializeField]
		private float m_toFillAmount = 1.0f;

		private UISprite m_uiSprite;
		private float    m_fromFillAmount;
		private float    m_originalFillAmount;

		//------------------------------------------------------------------------------
		protected override void Awake()
		{
			base.Awake();
			m_uiSprite           = GetComponent<UISprite>();
			// Read once in Awake, so ResetStatus always returns to the fill the sprite had when
			// the component woke, not the one from the last run.
			m_originalFillAmount = m_uiSprite.fillAmount;
		}

		//------------------------------------------------------------------------------
		public override void ResetStatus()
		{
			base.ResetStatus();
			m_uiSprite.fillAmount = m_originalFillAmount;
		}

		//------------------------------------------------------------------------------
		public override void Prepare()
		{
			base.Prepare();
			// Taken in Prepare rather than Awake, so a repeated run continues from the current
			// fill.
			m_fromFillAmount = m_uiSprite.fillAmount;
		}

		//------------------------------------------------------------------------------
		protected override void Lerp(float normalizedTime)
		{
			m_uiSprite.fillAmount = Mathematics.LerpFloat(m_fromFillAmount, m_toFillAmount, normalizedTime);
		}

		//------------------------------------------------------------------------------
		protected override void OnActionIsDone()
		{
			base.OnActionIsDone();
			// Sets the fill exactly to the target, whatever normalized time the last Lerp step
			// received.
			m_uiSprite.fillAmount = m_toFillAmount;
		}
	}
}
