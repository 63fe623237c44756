using UnityEngine;
using System.Collections.Generic;

public class UI_RechargeWidget : UI_BaseWidget
{
    [SerializeField]
    UI_RechargeItemWidget m_template;

    [SerializeField]
    UIGrid m_grid;

    List<UI_RechargeItemWidget> m_widgets = new List<UI_RechargeItemWidget>();

    public void Reset()
    {
        for (int i = 0; i < Config_t_Recharge.Singleton.Array.Length; ++i)
        {
            var config = Config_t_Recharge.Singleton.Array[i];
            // Only IDs from 1000 to 1999 are shown as top-up tiers.
            if (config.f_ID >= 1000 && config.f_ID < 2000)
            {
                UI_RechargeItemWidget widget;
                // Cells are reused by their index in the whole config array rather than by count
                // shown, so skipped entries shift which pooled cell is used, and extra old cells
                // are never hidden.
                if (i < m_widgets.Count)
                {
                    widget = m_widgets[i];
                }
                else
                {
                    widget = m_template.Instantiate(m_grid.transform);
                    m_widgets.Add(widget);
                }

                widget.Show = true;
                widget.Reset(config);
            }
        }

        m_grid.Reposition();
    }
}
