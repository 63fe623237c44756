/*
 * Ties child renderers to a reference UI widget's draw call: the material render queue becomes the
 * draw call queue plus m_offset plus each renderer's original sortingOrder, and every sortingOrder
 * is then overwritten with m_Sort. Update does this work only until it first succeeds and again
 * whenever the draw call queue changes, so clearing IsSeted forces it to apply again.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 用于在代码中设置材质渲染队列，和Particle Sort 保证渲染层次正确
/// </summary>
public class UIRenderQueueSorterAndSortSet : MonoBehaviour
{
    [SerializeField]
    private UIWidget m_source;
    [SerializeField]
    private int m_offset = 5;
    [SerializeField]
    private int m_Sort;
    [SerializeField]
    public bool IsSeted = false;

    /// <summary>
    /// The last draw call queue that was applied, compared with the current one each frame to
    /// detect a change.
    /// </summary>
    private int sourceRenderQueue = 0;

    /// <summary>
    /// 需要设置的UI部件
    /// </summary>
    private List<Renderer> m_renderers = new List<Renderer>();


    void Update()
    {
        if (!IsSeted || (m_source.drawCall != null && sourceRenderQueue != m_source.drawCall.renderQueue))
        {
            if (m_source.drawCall != null)
            {
                // The update is marked done only once a draw call exists; until then each frame
                // returns early and tries again.
                IsSeted = true;
                sourceRenderQueue = m_source.drawCall.renderQueue;
            }
            else
            {
                return;
            }

            //一个UI部件，只需设置一次
            if (m_renderers.Count == 0)
            {
                Renderer[] renderers = transform.GetComponentsInChildren<Renderer>(true);
                m_renderers.AddRange(renderers);
            }

            //保存初始状态的sortingOrder.防止设置之后不一样，为0的sortingOrder会抹去粒子系统设置的sortingOrder
            if (sortingOrders == null)//防止反复设置，sortingOrders会变化不准备，只需要进行一次初始值设置
            {
                // Holds one entry per renderer present at capture; a renderer that is missing or
                // has no material records 0.
                sortingOrders = new List<int>();
                for (int i = 0; i < m_renderers.Count; ++i)
                {
                    Renderer r = m_renderers[i];
                    if (r && r.sharedMaterial && m_source.drawCall != null)
                    {
                        sortingOrders.Add(r.sortingOrder);
                    }
                    else
                    {
                        sortingOrders.Add(0);
                    }
                }
            }
            

            if (m_source && m_renderers.Count > 0)
            {
                for (int i = 0; i < m_renderers.Count; ++i)
                {
                    Renderer r = m_renderers[i];
                    // With draw call queue 3000, offset 5 and original sortingOrder 2, the render
                    // queue becomes 3007.
                    if (r && r.sharedMaterial && m_source.drawCall != null)
                    {
                    //背景面板
                    r.sharedMaterial.renderQueue = m_source.drawCall.renderQueue + m_offset + sortingOrders[i];
                        r.sortingOrder = m_Sort;
                    }
                }
            }
        }
    }

    public void AddRenderer(Renderer r)
    {
        if (!m_renderers.Contains(r))
        {
            m_renderers.Add(r);
        }
    }

    public void ClearAllRenderers()
    {
        m_renderers.Clear();
    }

    public int Offset
    {
        set { m_offset = value; }
    }

    //原始的sortingOrder
    private List<int> sortingOrders;

    public UIWidget Source
    {
        set { m_source = value; }
    }

    public int Sort
    {
        set {  m_Sort = value; }
    }
}
