/*
 * Lists the player trainer's upcoming break stages in a grid, one pooled item per stage, and hides
 * itself when the mask is clicked.
 */
using ClientData;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Spirit_Tranier_PreviewBreak : MonoBehaviour
    {
        [SerializeField]
        GameObject m_Btn_Mask;
        [SerializeField]
        UI_Spirit_Tranier_PreviewBreak_Item m_Obj_BreakItemPre;
        [SerializeField]
        UIGrid m_Grid;
        void Start()
        {
            UIEventListener.Get(m_Btn_Mask).onClick = Close;
        }

        private List<UI_Spirit_Tranier_PreviewBreak_Item> previewObjs = new List<UI_Spirit_Tranier_PreviewBreak_Item>();
        public void InitData()
        {
            var info = CSingleton<ClientSpirit>.Singleton.SpiritTrainerInfo;

            // Keeps the player-role break configs at or above the trainer's current level, in
            // config array order.
            List<Item_t_spirit_break> configs = Config_t_spirit_break.Singleton.Array.Where(x => x.f_Level >= info.m_nLevel && x.f_RoleType == (int)ESpriteType.ST_PLAYER).ToList();
            for( int i = 0; i< previewObjs.Count; i++)
            {
                previewObjs[i].gameObject.SetActive(false);
            }

            // Drops the first stage if it sits at the current level and the trainer has already
            // broken through there. For example, at level 30 with stages 30, 40 and 50 and the
            // break done, stages 40 and 50 remain.
            if (configs.Count > 0 && configs[0].f_Level == info.m_nLevel && CSingleton<ClientSpirit>.Singleton.CheckCurTrainerHaveBreak())
            {
                configs.RemoveAt(0);
            }

            if(configs.Count == 0)
            {
                return;
            }

            // Builds items for all but the last remaining config, so stages 40 and 50 yield one
            // item, for 40. Existing items are reused, and new ones are instantiated only while
            // the pool is short.
            for (int i = 0; i < configs.Count - 1; i++)
            {
                if (previewObjs.Count < configs.Count - 1)
                {
                    var item = Instantiate(m_Obj_BreakItemPre.gameObject, m_Grid.transform).GetComponent<UI_Spirit_Tranier_PreviewBreak_Item>();
                    previewObjs.Add(item);
                }
                previewObjs[i].gameObject.SetActive(true);
                previewObjs[i].Init(configs[i]);
            }
            m_Grid.Reposition();
        }

        void Close(GameObject go)
        {
            gameObject.SetActive(false);
        }
    }
}
