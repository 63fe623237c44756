/*
 * A reward cell view whose icon switches between a lit and an unlit sprite through SetState;
 * cachedTransform reads the transform once and keeps it.
 */
using UnityEngine;
using Common;
using Modules.UI;
using JallaRa;
using JallaRa.Network;

/// <summary>
/// 泡泡界面奖励组件
/// </summary>
public class UI_Cell_SoulReward : MonoBehaviour
{
    [SerializeField]
    private UISprite spReward;        //奖励图标
    [SerializeField]
    public UILabel lblRewardCount;      //奖励数值

    private Transform mTrans;
    public int SoulValue { get; set; }

    public Transform cachedTransform
    {
        get
        {
            // The transform is fetched on first access and reused after that.
            if (mTrans == null)
            {
                mTrans = transform;
            }

            return mTrans;
        }
    }

    /// <summary>
    /// 设置状态，是否被踩亮
    /// </summary>
    /// <param name="isLight"></param>
    public void SetState(bool isLight)
    {
        if (isLight)
        {
            spReward.spriteName = "sp_reward_light";
        }
        else
        {
            spReward.spriteName = "sp_reward_unlight";
        }
    }
}
