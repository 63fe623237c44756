/*
 * Confines particle and mesh effects under an NGUI hierarchy to the visible area of their
 * soft-clipped parent panels. On first use, each child renderer whose shader has a counterpart
 * named with a " 1" suffix is switched to that shader and kept. Every Update then intersects the
 * world-space clip rectangles of all soft-clip ancestor panels and writes the result to each kept
 * material's _Area vector. Both lists are built once and cached, so renderers or panels added
 * later are not picked up. Nothing happens without a UIRoot ancestor.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Modules.UI
{
public class EffectClipFix : MonoBehaviour
{
    private List<Material>      m_materials;

    private List<UIPanel>       m_uiPanels;

    private UIRoot              m_uiRoot;

    /// <summary>
    /// Looked up lazily and fetched again while null, since the conversion to world units needs its
    /// activeHeight.
    /// </summary>
    private UIRoot              ObjUIRoot
    {
        get
        {
            if (!m_uiRoot)
            {
                m_uiRoot            = GetComponentInParent<UIRoot>();
            }

            return m_uiRoot;
        }
    }

    private List<Material>      Materials
    {
        get
        {
            if (null == m_materials)
            {
                m_materials         = new List<Material>();

                ParticleSystem[] prarticles     = GetComponentsInChildren<ParticleSystem>();
                for (int i = 0, iMax = prarticles.Length; i < iMax; ++i)
                {
                    // Renderer.material gives this renderer its own material instance, so swapping
                    // the shader leaves other users of the shared material unchanged.
                    Material mat        = prarticles[i].GetComponent<Renderer>().material;

                    Shader   shd        = Shader.Find(mat.shader.name + " 1");
                    if (shd)
                    {
                        m_materials.Add(mat);

                        mat.shader      = shd;
                    }
                }

                MeshRenderer[] meshes           = GetComponentsInChildren<MeshRenderer>();
                for (int i = 0, iMax = meshes.Length; i < iMax; ++i)
                {
                    Material mat        = meshes[i].material;

                    Shader   shd        = Shader.Find(mat.shader.name + " 1");
                    if (shd)
                    {
                        m_materials.Add(mat);

                        mat.shader      = shd;
                    }
                }
            }

            return m_materials;
        }
    }

    private List<UIPanel>       Panels
    {
        get
        {
            if (null == m_uiPanels)
            {
                m_uiPanels          = new List<UIPanel>();

                UIPanel[] panels        = GetComponentsInParent<UIPanel>();
                foreach (UIPanel p in panels)
                {
                    if (p && UIDrawCall.Clipping.SoftClip == p.clipping)
                    {
                        m_uiPanels.Add(p);
                    }
                }
            }

            return m_uiPanels;
        }
    }

    /// <summary>
    /// Runs the first update at once, so the clip area is set before the first frame's Update.
    /// </summary>
    void Awake()
    {
        Update();
    }

    void Update()
    {
        if (!ObjUIRoot)
        {
            return;
        }

        List<Material>  list        = Materials;
        if (null == list || 0 == list.Count)
        {
            return;
        }

        for (int i = 0; i < m_materials.Count; ++i)
        {
            Vector4     area        = CalcClipArea();

            m_materials[i].SetVector("_Area", area);
        }
    }

    /// <summary>
    /// Returns the intersection of all panel rectangles as (left, bottom, right, top): the largest
    /// left and bottom edges and the smallest right and top edges, whatever the variable names say.
    /// With no soft-clip panels it returns (MinValue, MinValue, MaxValue, MaxValue), an unbounded
    /// rectangle.
    /// </summary>
    private Vector4 CalcClipArea()
    {
        List<UIPanel>   panels      = Panels;

        float           xMax        = float.MinValue;
        float           yMax        = float.MinValue;
        float           xMin        = float.MaxValue;
        float           yMin        = float.MaxValue;

        for (int i = 0; i < panels.Count; ++i)
        {
            UIPanel     p           = panels[i];

            Vector4     area        = CalcClipArea(p);

            if (area.x > xMax)
            {
                xMax                = area.x;
            }

            if (area.y > yMax)
            {
                yMax = area.y;
            }

            if (area.z < xMin)
            {
                xMin                = area.z;
            }

            if (area.w < yMin)
            {
                yMin = area.w;
            }
        }

        return new Vector4(xMax, yMax, xMin, yMin);
    }

    private Vector4 CalcClipArea(UIPanel p)
    {
        // Converts NGUI pixels to world units with the scale 2/activeHeight. For activeHeight 720,
        // a clip region 360 pixels wide gives a half-width of 180 × 2/720 = 0.5.
        float           hh          = 2f / ObjUIRoot.activeHeight;

        Vector3         offset      = new Vector3()
        {
            x = p.clipOffset.x * hh,
            y = p.clipOffset.y * hh,
        };

        Vector3         center      = p.transform.position + offset;

        Vector4         region      = p.finalClipRegion;

        Vector4         diff        = new Vector4()
        {
            x = -region.z / 2f,
            y = -region.w / 2f,
            z = region.z / 2f,
            w = region.w / 2f,
        };

        return new Vector4()
        {
            x = center.x + diff.x * hh,
            y = center.y + diff.y * hh,
            z = center.x + diff.z * hh,
            w = center.y + diff.w * hh,
        };
    }
}
}
