/*
 * Collects the materials of all renderers under this object, sorts them by render queue, and
 * registers this component in the parent panel's effect list. OnDestroy unregisters it and
 * destroys the collected materials.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 自带粒子特效自动排序;
/// </summary>
public class UISelfParticalEffectAutoSort : UIParticlesEffectAutoSort {
	
	void Start () {
		panel = gameObject.GetComponentInParent<UIPanel>();
        // Without a parent UIPanel the component disables itself, and nothing is collected or
        // registered.
        if(panel == null)
		{
			this.enabled = false;
			return;
		}
        Renderer[] renders = gameObject.GetComponentsInChildren<Renderer>(true);
		for(int j = 0; j < renders.Length; j++)
		{
			// Renderer.materials returns per-renderer material instances, which is why OnDestroy
			// destroys the ones collected here.
			for (int i = 0, imax = renders[j].materials.Length; i < imax; ++i)
			{
				if (renders[j].materials[i] != null)
					mats.Add(renders[j].materials[i]);
			}
		}
		mats.Sort(delegate(Material a, Material b) { return a.renderQueue.CompareTo(b.renderQueue); });
		panel.uiEffectList.Add(this);
	}

	void OnDestroy()
	{
		if (panel != null)
			panel.uiEffectList.Remove(this);
		for(int i = mats.Count - 1; i >= 0; i--)
		{
			Destroy(mats[i]);
		}
		mats.Clear();
	}
}
