/*
 * Stretches a line effect along its local x axis and scales every child particle system's start
 * lifetime by the same rate, from lifetimes recorded on the first call. Init must run first,
 * because it creates and fills preTimes.
 */
using System.Collections.Generic;
using UnityEngine;

public class GALSAVAN_DoubleLineEffect : MonoBehaviour
{
    public bool isRootScale = true;
    //修改缩放时,设置粒子发射的生命周期,使速度和类型保持一致
    List<float> preTimes;
    public void Init()
    {
        preTimes = new List<float>();
        ChangeScale(1, true);
    }
    public void ChangeScale(float rate, bool isFirst = false)
    {
        if (isRootScale)
        {
            //根节点缩放,特效长度变化
            transform.localScale = new Vector3(rate, 1, 1);
        }
        //特效发射生命周期缩放
        ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < systems.Length; i++)
        {
            if (isFirst)
            {
                preTimes.Add(systems[i].startLifetime);
            }
            // Lifetimes scale from the recorded base, not the current value, so calls do not
            // compound: base 0.5 at rate 2 gives 1.0; the same child order is assumed on every
            // call.
            systems[i].startLifetime = rate * preTimes[i];
        }
    }
}
