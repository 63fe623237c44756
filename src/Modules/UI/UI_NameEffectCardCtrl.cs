/*
 * Fills the grid with one name effect card per personal name config entry, sorted by ascending
 * f_FirstOrder.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using System;
using System.Linq;

namespace Modules.UI
{
    /// <summary>
    /// 将所有名字特效的卡片索引加载进来
    /// </summary>
    public class UI_NameEffectCardCtrl : UI_BaseWidget
    {
        [SerializeField] private UIGrid m_grid;
        [SerializeField] private UI_NameEffectCard m_cardTemplate;
        private List<UI_NameEffectCard> nameEffectCardList = new List<UI_NameEffectCard>();
        private UI_NameEffectCard nameEffectcard;
        private List<Item_t_personal_name> item_NameEffectList = new List<Item_t_personal_name>();

        private void Awake()
        {
            // OrderBy is a stable sort, so entries with equal f_FirstOrder keep their config
            // order.
            var NameEffectList = Config_t_personal_name.Singleton.Array.OrderBy(s => s.f_FirstOrder);
            item_NameEffectList = NameEffectList.ToList();
            // Cards are created only while the grid has no children; a grid that already holds
            // objects is left as it is, and the card list stays empty.
            if(m_grid.transform.childCount == 0)
            {
                foreach (var person in item_NameEffectList)
                {
                    GameObject go = NGUITools.AddChild(m_grid.gameObject, m_cardTemplate.gameObject);
                    go.SetActive(true);
                    nameEffectcard = go.GetComponent<UI_NameEffectCard>();
                    nameEffectcard.Load(person.f_ItemID);
                    nameEffectCardList.Add(nameEffectcard);
                }
            }
        }
    }
}
