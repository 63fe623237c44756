/*
 * Fills one row of the dance group event log with a formatted time and the parsed message text,
 * then makes the row visible.
 */
using System;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_EventItemCtrl : MonoBehaviour
    {
        [SerializeField]private UILabel timeLbl;

        [SerializeField] private UILabel     eventContentLbl;

        
        private  GameObject mObj;

        /// <summary>
        /// Looks up gameObject on first access and reuses the stored reference after that.
        /// </summary>
        public GameObject CachedGameObject
        {
            get
            {
                if (null == mObj)
                {
                    mObj = gameObject;
                }

                return mObj;
            }
        }
        
        /// <summary>
        /// When data is null nothing changes, including whether the row is active. The time is
        /// formatted with DateTime.ToString, so its layout follows the current culture.
        /// </summary>
        public void InitInfo(DanceGroupRecord data)
        {
            //为了动态 显示条数
            if (data !=null)
            {
                //时间戳转换时间
                DateTime time = Common.CommonFunc.ConvertIntDateTime(data.m_nTime);
                timeLbl.text = time.ToString();
                eventContentLbl.text = Common.CommonFunc.ParsingMsgCode(data.m_strContent);
                CachedGameObject.SetActive(true);
            } 
        }
    }
}
