/*
 * Copies a reference UI widget's draw call render queue onto child renderers each frame.
 * Initialize moves each renderer's original sortingOrder into RendererData, sets the sortingOrder
 * to 0, and keeps the original as an extra offset added to the render queue.
 */
using UnityEngine;
using System.Collections.Generic;

public class RendererData
{
    public Renderer renderer;
    /// <summary>
    /// Holds the sortingOrder the renderer had before Initialize reset it to 0.
    /// </summary>
    public int orderIndex;
}

/// <summary>
/// 用于在代码中设置材质渲染队列，保证渲染层次正确
/// </summary>
public class UIRenderQueueSorterCheckOrder : MonoBehaviour
{
    [SerializeField]
    private UIWidget m_source;
    [SerializeField]
    private int m_offset;
    [SerializeField]
    private List<RendererData> m_renderers = new List<RendererData>(); /// 需要设置的UI部件

    /// <summary>
    /// 初始化，一般用于只需要一个参考UI层级的模型。接受多个参考的在后面加入，然后实现动态设置
    /// </summary>
    public void Initialize()
    {
        Renderer[] rs = transform.GetComponentsInChildren<Renderer>(true);
        if (rs != null)
        {
            for (int i = 0; i < rs.Length; i++)
            {
                RendererData rd = new RendererData();
                rd.renderer = rs[i];
                //获取原始的的排序索引
                rd.orderIndex = rs[i].sortingOrder;
                //置零
                rs[i].sortingOrder = 0;
                m_renderers.Add(rd);
            }
        }
    }

    void Update()
    {
        if (m_source && m_renderers.Count > 0)
        {
            Renderer r = null;
            int order = 0;
            for (int i = 0; i < m_renderers.Count; ++i)
            {
                r = m_renderers[i].renderer;
                order = m_renderers[i].orderIndex;
                if (r && r.sharedMaterial && m_source.drawCall != null)
                {
                    // With draw call queue 3000, m_offset 1 and orderIndex 4, the material queue
                    // becomes 3005; this is set on the shared material, so every renderer sharing
                    // it is affected.
                    r.sharedMaterial.renderQueue = m_source.drawCall.renderQueue + m_offset + order;
                }
            }
        }
    }

    public void ClearAllRenderers()
    {
        m_renderers.Clear();
    }

    public UIWidget Source
    {
        set { m_source = value; }
    }

    public int Offset
    {
        set { m_offset = value; }
    }
}
