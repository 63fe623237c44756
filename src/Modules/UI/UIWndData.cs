/*
 * Immutable record handed to a window when it is shown: the UI it came from, whether this show is
 * a return, and an untyped extra payload. All three values are set only by the constructor.
 */
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 界面数据
    /// </summary>
    public class UIWndData
    {
        private UIFlag m_PreUIID;
        private bool m_bReturn;
        private object m_ExData;

        public UIFlag PreUIID
        {
            get { return m_PreUIID; }
        }

        public object ExData
        {
            get { return m_ExData; }
        }

        public bool IsReturn
        {
            get { return m_bReturn; }
        }


        public UIWndData(UIFlag preID, bool bReturn, object exData)
        {
            m_PreUIID = preID;
            m_bReturn = bReturn;
            m_ExData = exData;
        }
    }
}
