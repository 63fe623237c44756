/*
 * Displays one record entry in a list of rebate records and reports clicks to an owning handler.
 * The owner calls Show with a value in hundredths and an index. Show fills either the empty-record
 * view or the multiplier and diamond labels, and the first entry selects itself by calling the
 * handler at once. Reset only swaps the highlight sprite, so the owner decides which entry counts
 * as selected.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_SongZITreaSure_Item : MonoBehaviour
    {
        public interface IHandler
        {
            void OnClickSelf(UI_Cell_SongZITreaSure_Item w);
        }

        [SerializeField]
        private GameObject m_ChooseObj;
        [SerializeField]
        private GameObject m_Obj_Record;
        [SerializeField]
        private UILabel m_Obj_NoRecord;
        [SerializeField]
        private UILabel m_LabelOrder;
        [SerializeField]
        private UILabel m_LabelDouble;
        [SerializeField]
        private UILabel m_LabelGemCount;

        /// <summary>
        /// Set by Show; clicks before the first Show are ignored.
        /// </summary>
        private IHandler m_handler;
        private GameObject m_Obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }

        public uint CurTimes;

        private void Awake()
        {
            UIEventListener.Get(gameObject).onClick = OnClickSelf;
        }

        void OnClickSelf(GameObject go)
        {
            if (m_handler != null)
                m_handler.OnClickSelf(this);
        }

        public void Reset(bool isSelect)
        {
            if (isSelect)
                m_ChooseObj.GetComponent<UISprite>().spriteName = "btn2";
            else
                m_ChooseObj.GetComponent<UISprite>().spriteName = "btn1";
        }

        private void OnDestroy()
        {
        }

        public void Show(IHandler handler, uint times, int index)
        {
            m_handler = handler;
            CurTimes = times;
            // The diamond amount comes from the recharge entry referenced by the first rebate
            // config row.
            uint chargeId = Config_t_rebate_config.Singleton.Array[0].f_RechargeID;
            var charge = Config_t_Recharge.Singleton.Array.FirstOrDefault(c => c.f_ID == chargeId);
            //顺序      
            var strOrder = Localization.Get("记录{0}");
            m_LabelOrder.text = string.Format(strOrder, index + 1);
            // A value of exactly 100 is shown as no record.
            if (times == 100)
            {
                m_Obj_NoRecord.cachedGameObject.SetActive(true);
                m_Obj_Record.SetActive(false);
            }
            else
            {
                m_Obj_NoRecord.cachedGameObject.SetActive(false);
                m_Obj_Record.SetActive(true);
                // Converts hundredths to a multiplier rounded to two places. For example, 150
                // gives 1.5, and with 60 recharge diamonds the label shows Ceiling(1.5 * 60) = 90.
                var d = Math.Round(times / 100.0, 2);
                m_LabelDouble.text = d.ToString();
                var strGot = Localization.Get("获得钻石数：{0}");
                m_LabelGemCount.text = string.Format(strGot, Math.Ceiling(d * charge.f_RechargeDiamonds));
            }
            // Index 0 passes itself to the handler, so the list starts with its first entry
            // chosen.
            if (index == 0)
            {
                OnClickSelf(cachedGameObject);
            }
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }
    }
}
