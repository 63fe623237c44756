using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the particle effects under a UI object drawn above the UI panel they sit in: the
/// effect's materials are given render queues just above the panel's, in their own order,
/// whenever the panel's queue changes. Subclasses may collect mats themselves.
/// </summary>
public class UIParticlesEffectAutoSort : MonoBehaviour
{
    protected UIPanel panel;
    protected List<Material> mats = new List<Material>();

    private int lastPanelQueue = -1;

    private void Start()
    {
        panel = GetComponentInParent<UIPanel>();
        if (panel == null)
        {
            enabled = false;
            return;
        }
        Renderer[] renders = GetComponentsInChildren<Renderer>(true);
        for (int j = 0; j < renders.Length; j++)
        {
            Material[] materials = renders[j].materials;
            for (int i = 0; i < materials.Length; i++)
            {
                if (materials[i] != null)
                {
                    mats.Add(materials[i]);
                }
            }
        }
        mats.Sort((a, b) => a.renderQueue.CompareTo(b.renderQueue));
        panel.uiEffectList.Add(this);
    }

    private void LateUpdate()
    {
        if (panel == null || panel.startingRenderQueue == lastPanelQueue)
        {
            return;
        }
        lastPanelQueue = panel.startingRenderQueue;
        for (int i = 0; i < mats.Count; i++)
        {
            if (mats[i] != null)
            {
                mats[i].renderQueue = lastPanelQueue + 1 + i;
            }
        }
    }

    private void OnDestroy()
    {
        if (panel != null)
        {
            panel.uiEffectList.Remove(this);
        }
    }
}
