/*
 * Shows and hides a bubble on the world map at random intervals, driven by a caller passing the
 * current time to Init repeatedly. InitData must run first; it picks a show-delay range from the
 * level-lock config by the player's level, and without a match Init does nothing. Init then
 * alternates between an idle wait of a random delay and a visible period of random length. The
 * scale tween plays forward to show the bubble and in reverse to hide it.
 */
using System;
using ClientData;
using Common;
using JallaRa.Network.Utility;
using UnityEngine;

public class WorldMapPaoPao : MonoBehaviour
{
    /// <summary>
    /// Seconds the bubble stays visible. The starting 3 is replaced by a random 4 to 7 each time it
    /// is shown.
    /// </summary>
    private float KeepTime = 3;
    /// <summary>
    /// 闲置时间CD随机范围
    /// </summary>
    private int[] RandomShowTimeCdRange = new int[2];

    private bool isShowing;
    /// <summary>
    /// 0 doubles as "not started", so the first Init call only records the time and draws a delay.
    /// </summary>
    private float LastShowTime;
    private float RandomShowTimeCd;
    private TweenScale tweenScale;
    private bool isInitDataComplete;

    private void Awake()
    {
        tweenScale = GetComponent<TweenScale>();
    }

    public void InitData(Item_t_levellock config)
    {
        // f_level holds '|'-separated level caps. The first cap at or above the player's level
        // picks the matching f_time entry; for example, caps "10|20" with level 15 give index 1.
        string[] level = config.f_level.Split(new Char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        int index = -1;
        for (int i = 0; i < level.Length; i++)
        {
            uint _curLevel = uint.Parse(level[i]);
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.Level <= _curLevel)
            {
                index = i;
                break;
            }
        }

        string[] time = config.f_time.Split(new Char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

        if (index > -1)
        {
            // Each f_time entry is "min,max". The int Random.Range used later returns min up to
            // max minus 1.
            string[] value = time[index].Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            RandomShowTimeCdRange[0] = int.Parse(value[0]);
            RandomShowTimeCdRange[1] = int.Parse(value[1]);
            isInitDataComplete = true;
        }
    }

    public void Init(float curTime)
    {
        if (!isInitDataComplete)
            return;
        if (LastShowTime == 0)
        {
            LastShowTime = curTime;
            RandomShowTimeCd = UnityEngine.Random.Range(RandomShowTimeCdRange[0], RandomShowTimeCdRange[1]);
        }
        else
        {
            if (isShowing)
            {
                // Once the bubble has been visible longer than KeepTime, it starts hiding and the
                // idle timer restarts.
                if (curTime - LastShowTime > KeepTime)
                {
                    LastShowTime = curTime;
                    HidePaoPao();
                }
            }
            else
            {
                if (curTime - LastShowTime > RandomShowTimeCd)
                {
                    isShowing = true;
                    LastShowTime = curTime;
                    // The int overload is used, so the bubble stays 4, 5, 6 or 7 seconds.
                    KeepTime = UnityEngine.Random.Range(4, 8);
                    gameObject.SetActive(true);
                    ShowPaoPaoAction();
                }
            }
        }

    }

    /// <summary>
    /// 泡泡弹动画
    /// </summary>
    private void ShowPaoPaoAction()
    {
        if (tweenScale)
        {
            tweenScale.PlayForward();
        }
    }

    private void HidePaoPao()
    {
        if (!gameObject)
            return;
        RandomShowTimeCd = UnityEngine.Random.Range(RandomShowTimeCdRange[0], RandomShowTimeCdRange[1]);
        isShowing = false;
        // Only reverses the tween; the object is left active.
        tweenScale.PlayReverse();
    }
}
