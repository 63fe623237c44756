/*
 * Plays a timed colour change on a character's clothing by driving the "_Linesr" float on every
 * material of the skinned meshes under a given transform. ShowClothEffect records the requesting
 * player and the suit config, then restarts the PlayColorEffect coroutine. That coroutine loads a
 * particle effect and animation, shows a UI blocking mask, and moves progress toward 0 on a
 * forward run or toward 1 on a backward run. When progress passes its end, the mask is removed and
 * "OnClothAwakenEnd" is broadcast with the requester's id. OnDestroy does the same cleanup if the
 * object goes away first, and SetClothColor applies a state without animating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Common.Messenger;

public class ClothColor : MonoBehaviour
{
    //打包生衣通过AwakenColor的setter转换成ChangeColor，目前请谨慎使用Set~~
    private ClothColorState awakenColor = ClothColorState.Init;
    /// <summary>
    /// Any value other than Init is stored as ChangeColor, so None is never read back. Init is
    /// stored as given.
    /// </summary>
    public ClothColorState AwakenColor
    {
        get { return awakenColor; }         
        set
        {
            if (value != ClothColorState.Init)
            {
                awakenColor = ClothColorState.ChangeColor;
            }
            else
            {
                awakenColor = value;
            }
        }
    }


    /// <summary>
    /// This value is shared by the coroutine, SetClothColor and isPlaying. Forward runs count it
    /// down to 0, which is also what SetClothColor writes for any non-Init state, and backward runs
    /// count it up to 1.
    /// </summary>
    private float progress = 1;//sharedmaterial用了protected 所以不能直接设置materials[0].setfloat();
    private Transform trans;
    private bool forward = false;
    /// <summary>
    /// Length of a run in seconds, set again from the suit config on every ShowClothEffect.
    /// </summary>
    private float changingDuration = 0f;
    private UInt32 askerID;
    private NewPlayer.Player asker;
    private Item_t_awaken_suit awakeSuit;
    private Transform effectRoot;
    private Common.EffectAssetItem m_effect_1 = null;
    private Common.EffectAssetItem m_effect_2 = null;
    private GameObject effect_1 = null;
    private GameObject effect_2 = null;

    private float time;
    /// <summary>
    /// Records whether this component currently holds the UI mask, so OnDestroy removes it only
    /// when it was shown.
    /// </summary>
    private bool maskShown = false;

    public enum ClothColorState
    {
        None,
        Init,
        ChangeColor
    }

    /// <summary>
    /// Toggles the state: returns ChangeColor unless the state already is ChangeColor, in which
    /// case it returns Init.
    /// </summary>
    public ClothColorState GetNextColorSate()
    {
        if (AwakenColor != ClothColorState.ChangeColor)
        {
            return ClothColorState.ChangeColor;
        }
        else
            return ClothColorState.Init;
    }

    /// <summary>
    /// Always returns true. The suit config is looked up by clothID, and its f_AnimationTime
    /// divided by 10 gives the duration, so 25 becomes 2.5 seconds. A run still in progress is
    /// stopped first, and the new run continues from whatever progress the old one left.
    /// </summary>
    public bool ShowClothEffect(Transform trans, ClothColorState state,UInt32 clothID, NewPlayer.Player asker)
    {
        this.asker = asker;
        this.AwakenColor = state;
        this.forward = (state == ClothColorState.ChangeColor);
        effectRoot = asker.transform;
        askerID = asker.RoleId;
        awakeSuit = Config_t_awaken_suit.Singleton.GetConfig(clothID);
        changingDuration = awakeSuit.f_AnimationTime /10f;
        // Stopping by name matches the string-based StartCoroutine below. A coroutine started from
        // an IEnumerator value would not be stopped by this call.
        StopCoroutine("PlayColorEffect");
        this.trans = trans;
        StartCoroutine("PlayColorEffect");    
        return true;
    }

    /// <summary>
    /// Each frame writes the current progress to every material, then recomputes it from total
    /// elapsed time. With a 2-second duration on a forward run, progress is 1 - 0.5/2 = 0.75 at
    /// time 0.5, and the loop ends once it reaches 0 or below. On a backward run it would be 0.25
    /// and end at 1 or above. The skinned meshes are collected once, so renderers added during the
    /// run are not changed.
    /// </summary>
    IEnumerator PlayColorEffect()
    {
        time = 0;
        SkinnedMeshRenderer[] skins = trans.GetComponentsInChildren<SkinnedMeshRenderer>();

        if (forward)//加载一次特效
        {
            LoadParticalEffect(1);
        }
        else
        {
            LoadParticalEffect(2);
        }

        UIMessageMgr.ShowMsgEmptyMask(true, null);    //添加屏蔽罩
        maskShown = true;
        // If progress already sits at this direction's end, such as 0 for a forward run, the body
        // never runs and the mask is shown and removed at once.
        while (isFinish(forward))
        {
            time += Time.deltaTime;
            foreach (var s in skins)
            {
                foreach (var m in s.materials)
                {
                    // Renderer.materials yields this renderer's own material instances, so only
                    // this character's clothes change.
                    m.SetFloat("_Linesr", progress);
                }
            }
            if (forward)
            {
                // Progress is derived from elapsed time rather than stepped per frame. It is not
                // clamped, so the last value can land past 0 or 1.
                progress = 1 - time / changingDuration;
            }
            else
            {
                progress = time / changingDuration;
            }
            yield return null;
        }
        UIMessageMgr.ShowMsgEmptyMask(false, null);   //移除屏蔽罩
        maskShown = false;
        // This broadcast is reached only when a run finishes. A run stopped by a new
        // ShowClothEffect never reaches this line.
        Messenger<uint>.Broadcast("OnClothAwakenEnd", askerID);//通知play端，结束打包生衣动作
    }

    /// <summary>
    /// Returns true while the run must continue. It returns false once a forward run has reached 0
    /// or a backward run has reached 1.
    /// </summary>
    bool isFinish(bool forward)
    {
        if (forward && progress <= 0)
        {
            return false;
        }  
        else if (!forward && progress >= 1)
            return false;
        return true;
    }

    /// <summary>
    /// True only strictly between 0 and 1, so it reads false both at rest and after a run has
    /// overshot its end.
    /// </summary>
    public bool isPlaying
    {
        get { return progress > 0 && progress < 1; }
    }

    /// <summary>
    /// Number 1 plays f_ActionPath with f_Effect_1, and any other number plays f_ActionPath_1 with
    /// f_Effect_2. The effect asset loads asynchronously. Once loaded, it is added under the
    /// requester's transform and scheduled for destruction 1.8 seconds after the run's duration.
    /// </summary>
    private void LoadParticalEffect(int number)
    {
        if (number == 1)
        {
            asker.PlayCommonAnim(awakeSuit.f_ActionPath);
            m_effect_1 = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_Cloth, awakeSuit.f_Effect_1);
            m_effect_1.Load(delegate()
            {
                effect_1 = NGUITools.AddChild(effectRoot.gameObject, m_effect_1.Prefab as GameObject);
                effect_1.AddComponent<UIParticlesEffectAutoSort>();//加载自定义排序方式
                Destroy(effect_1, changingDuration + 1.8f);
            });
        }
        else
        {
            asker.PlayCommonAnim(awakeSuit.f_ActionPath_1);
            m_effect_2 = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_Cloth, awakeSuit.f_Effect_2);
            m_effect_2.Load(delegate()
            {
                effect_2 = NGUITools.AddChild(effectRoot.gameObject, m_effect_2.Prefab as GameObject);
                effect_2.AddComponent<UIParticlesEffectAutoSort>();//加载自定义排序方式
                Destroy(effect_2, changingDuration + 1.8f);
            });
        }

    }

    /// <summary>
    /// Sets the state without animation. Any non-Init state forces progress to 0 before writing.
    /// Init writes the current progress unchanged, so the look matches Init only if progress is
    /// already 1.
    /// </summary>
    public void SetClothColor(Transform tran,ClothColorState color)
    {
        AwakenColor = color;
        if(color != ClothColorState.Init)//end color state
        {        
            progress = 0;
        }
        SkinnedMeshRenderer[] skins = tran.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (var s in skins)
        {
            foreach (var m in s.materials)
            {
                m.SetFloat("_Linesr", progress);
            }
        }
    }


    /// <summary>
    /// Releases the loaded asset items and destroys the spawned effect objects. Each field is
    /// checked first, so this also runs when nothing was ever loaded.
    /// </summary>
    private void DestoryParticalEffect()
    {
        if (m_effect_1 != null)
        {
            m_effect_1.Destroy();
            m_effect_1 = null;
        }
        if(effect_1 != null)
        {
            Destroy(effect_1);
        }
        if (m_effect_2 != null)
        {
            m_effect_2.Destroy();
            m_effect_2 = null;
            Destroy(effect_2);
        }
        if(effect_2 != null)
        {
            Destroy(effect_2);
        }
    }
    //表演者下线时 ，染色者需要通过OnDestroy通知stopCoroutine
    private void OnDestroy()
    {
        // Removes the mask only if this component still holds it. The end event is broadcast even
        // if no run ever happened, in which case askerID is still 0, and then the effects are
        // released.
        if (maskShown)
        {
            UIMessageMgr.ShowMsgEmptyMask(false, null);
            maskShown = false;
        }
        Messenger<uint>.Broadcast("OnClothAwakenEnd", askerID);
        DestoryParticalEffect();
    }
}
