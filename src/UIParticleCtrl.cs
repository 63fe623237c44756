/*
 * Shows an effect object for a set time and then hides it. Play restarts the object by switching
 * it off and on and stores an end time on the scaled game clock. Update hides the object once that
 * time has passed and then reports to finishCallback, while HideImmediate stops it without any
 * callback.
 */
using UnityEngine;
using System;

public class UIParticleCtrl : MonoBehaviour {

	#region public properties
	/// <summary>
	/// 特效结束回调
	/// </summary>
    public Action<UIParticleCtrl> finishCallback;
	#endregion //public properties

	#region private fields
	private GameObject mObj;
	private bool isPlay;
	private float endTime;
    #endregion //private fields

    #region public methods
	public GameObject cachedGameObject
	{
		get {
			if(mObj == null)
			{
				mObj = gameObject;
			}
			return mObj;
		}
	}

	/// <summary>
	/// 播放特效;当等于0，代表一直播放
	/// </summary>
	/// <param name="duration">特效播放持续时间</param>
	public void Play(float duration)
	{
		isPlay = true;
		// Deactivating first means the activation that follows restarts the object even when it is
		// already showing.
		if (cachedGameObject.activeSelf)
			cachedGameObject.SetActive (false);
		cachedGameObject.SetActive (true);
        endTime = Time.time + duration;
	}

	/// <summary>
	/// 立刻隐藏特效;
	/// </summary>
	public void HideImmediate()
	{
		isPlay = false;
		cachedGameObject.SetActive (false);
	}
    #endregion //public methods

	#region private methods
	private void Update()
	{
		if (!isPlay)
			return;
		if(Time.time >= endTime)
		{
			isPlay = false;
			cachedGameObject.SetActive(false);
			if(finishCallback != null)
				finishCallback(this);
		}
	}
	#endregion
}
