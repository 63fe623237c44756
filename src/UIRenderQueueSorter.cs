/*
 * Each frame copies the render queue of a reference UI widget's draw call, plus a fixed offset,
 * onto the shared materials of a list of renderers, so 3D content sorts with the UI. The renderer
 * list can be serialized, gathered from children by Initialize, or built with AddRenderer.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 用于在代码中设置材质渲染队列，保证渲染层次正确
/// </summary>
public class UIRenderQueueSorter : MonoBehaviour
{
    [SerializeField]
    private UIWidget m_source;
    [SerializeField]
    private int m_offset;
    [SerializeField]
    private List<Renderer> m_renderers = new List<Renderer>(); /// 需要设置的UI部件
    
    /// <summary>
    /// 初始化，一般用于只需要一个参考UI层级的模型。接受多个参考的在后面加入，然后实现动态设置
    /// </summary>
    public void Initialize()
    {
        Renderer[] renderers = transform.GetComponentsInChildren<Renderer>(true);
        // Includes inactive children; it is appended without a duplicate check, so calling it
        // twice lists renderers twice.
        m_renderers.AddRange(renderers);
    }

    void Update()
    {
        if (m_source && m_renderers.Count > 0)
        {
            for (int i = 0; i < m_renderers.Count; ++i)
            {
                Renderer r = m_renderers[i];
                if (r && r.sharedMaterial && m_source.drawCall != null)
                {
                    //背景面板
                    r.sharedMaterial.renderQueue = m_source.drawCall.renderQueue + m_offset;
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

    public UIWidget Source
    {
        set { m_source = value; }
    }

    public int Offset
    {
        set { m_offset = value; }
    }
}
