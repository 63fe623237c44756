/*
 * Fills a grid with one UI_RechargeItemWidget per recharge config whose ID falls in the 1000–1999
 * range, in config order. Cells already created are reused, new ones are cloned from the template,
 * and leftover cells are hidden. Each call to Reset redraws every shown cell from its config.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_RechargeWidget : UI_BaseWidget
{
    [SerializeField]
    UI_RechargeItemWidget m_template;

    [SerializeField]
    UIGrid m_grid;

    /// <summary>
    /// Holds every cell ever created in config order; cells are hidden when unused rather than
    /// removed.
    /// </summary>
    List<UI_RechargeItemWidget> m_widgets = new List<UI_RechargeItemWidget>();

    public void Reset()
    {
        int shown = 0;
        for (int i = 0; i < Config_t_Recharge.Singleton.Array.Length; ++i)
        {
            var config = Config_t_Recharge.Singleton.Array[i];
            // The range includes 1000 and excludes 2000, so 1999 is listed and 2000 is skipped.
            if (config.f_ID >= 1000 && config.f_ID < 2000)
            {
                UI_RechargeItemWidget widget;
                // Cells are reused by the count shown so far, and extra old cells are hidden
                // after the loop.
                if (shown < m_widgets.Count)
                {
                    widget = m_widgets[shown];
                }
                else
                {
                    widget = m_template.Instantiate(m_grid.transform);
                    m_widgets.Add(widget);
                }

                // The cell is made visible again before it is redrawn, in case an earlier call hid
                // it.
                widget.Show = true;
                widget.Reset(config);
                ++shown;
            }
        }

        for (int j = shown; j < m_widgets.Count; ++j)
        {
            m_widgets[j].Show = false;
        }

        // Runs after the show and hide passes so the grid lays out the final set of visible cells.
        m_grid.Reposition();
    }
}
