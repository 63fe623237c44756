/*
 * A head-top panel for a player, showing a name and a score, or a target marker in place of the
 * score. A changed score replays a scale tween on the score label. The first call to SetAimShow
 * loads a particle effect and parents it under the marker, and OnDestroy destroys that instance
 * and releases the asset.
 */
using Common;
using UnityEngine;

public class UI_YachtPlayerHeadInfo : MonoBehaviour
{
	//============================================
	// Serialize Fields
	//============================================
	[SerializeField] private GameObject scoreRoot;
	[SerializeField] private UILabel m_Score;
	[SerializeField] private UILabel m_PlayerName;
	[SerializeField] private GameObject Aim;
	//============================================
	// Private Fields
	//============================================
	private uint currentScore;
	private TweenScale tsScore;

	// 目标特效对象
	private EffectAssetItem targetEffectAsset = null;
	private GameObject targetEffectObj = null;

	public void SetName(string str)
	{
		m_PlayerName.text = str;
	}

	public void SetScore(uint score)
	{
		m_Score.text = score.ToString();
		// Setting the same score still updates the text but skips the tween; the TweenScale is
		// fetched once and then cached.
		if (currentScore != score)
		{
			currentScore = score;
			if (tsScore == null)
			{
				tsScore = m_Score.GetComponent<TweenScale>();
			}
			tsScore.ResetToBeginning();
			tsScore.PlayForward();
		}
	}

	public void SetAimShow(bool isShow)
	{
		Aim.SetActive(isShow);
		scoreRoot.SetActive(!isShow);
		// 加入特效
		if (targetEffectObj == null && targetEffectAsset == null)
		{
			// This also runs when isShow is false, so the first call loads the effect even when
			// hiding the marker.
			targetEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "FX_zhufuguangbo_003");
			targetEffectAsset.Load(() =>
			{
				targetEffectObj = Instantiate(targetEffectAsset.Prefab) as GameObject;
				targetEffectObj.transform.parent = Aim.transform;
				targetEffectObj.transform.localPosition = new Vector3(0, 18, 0);
				targetEffectObj.transform.localRotation = Quaternion.identity;
				NGUITools.SetLayer(targetEffectObj, gameObject.layer);
				targetEffectObj.SetActive(true);
				targetEffectObj.AddComponent<UIParticlesEffectAutoSort>();
			});
		}
		else
		{
			// Later calls only reactivate the effect; while the load is still pending,
			// targetEffectObj is null and nothing happens.
			if (targetEffectObj != null && !targetEffectObj.activeSelf) targetEffectObj.SetActive(true);
		}
	}

	private void DestroyEffectAsset()
	{
		if (targetEffectAsset != null)
		{
			Destroy(targetEffectObj);
			targetEffectObj = null;
			targetEffectAsset.Destroy();
			targetEffectAsset = null;
		}
	}

	private void OnDestroy()
	{
		DestroyEffectAsset();
	}
}
