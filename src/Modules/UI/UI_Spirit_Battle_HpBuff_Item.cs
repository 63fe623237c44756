/*
 * Drives one HP bar and its row of buff icons. ShowHpAndBuff stores the max HP and fills the bar;
 * UpdateHp then changes only the current value and reuses the stored max. ShowBuff adds at most
 * one icon per skill ID and removes it again when asked, keeping itemList in step with the icons
 * it created.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using UInt32 = System.UInt32;

namespace Modules.UI
{
    public class UI_Spirit_Battle_HpBuff_Item : MonoBehaviour
    {
        #region Property
        [SerializeField]
        UILabel lbl_character_Hp;
        [SerializeField]
        UISlider m_BarCharacter_Hp;
        [SerializeField]
        GameObject cell_Buff;
        [SerializeField]
        UIGrid buff_Grid;
        private uint curHp;
        public uint Hp { get { return curHp; } }
        private uint MaxHp;
        List<UI_Cell_Character_Buff> itemList = new List<UI_Cell_Character_Buff>();
        GameObject m_Obj;
        /// <summary>
        /// Caches the GameObject on first access and returns the cached reference afterwards.
        /// </summary>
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

        #endregion
        #region Method
        public void ShowHpAndBuff(uint curHp,uint maxHp)
        {
            cachedGameObject.SetActive(true);
            MaxHp = maxHp;
            UpdateHp(curHp);
        }
        //显示血量百分比
        public void UpdateHp(uint curHp)
        {
            this.curHp = curHp;
            // The fill is the current share of max as a float, e.g. 30 of 120 gives 0.25. If MaxHp
            // is still 0, the float division gives infinity or NaN rather than throwing.
            m_BarCharacter_Hp.value = (float)curHp / MaxHp;
            lbl_character_Hp.text = curHp.ToString();
        }
        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }
        private void OnDestroy()
        {
            Destroy(this);
        }
        public void ShowBuff(uint skillId,bool isAdd)
        {
            int index = itemList.FindIndex(s => s.skillId == skillId);
            if (isAdd)
            {
                // A buff already shown for this skill ID is not added twice.
                if (index == -1)
                {
                    var buffObj = NGUITools.AddChild(buff_Grid.gameObject, cell_Buff.gameObject);
                    buffObj.name = skillId.ToString();
                    var buffCell = buffObj.GetComponent<UI_Cell_Character_Buff>();
                    Item_t_spirit_skill_effect spirit = Config_t_spirit_skill_effect.Singleton.GetConfig(skillId);
                    buffCell.ShowBuff(skillId, spirit.f_BuffIcon);
                    itemList.Add(buffCell);
                }
            }
            else
            {
                if (index >= 0 && itemList.Count > index)
                {
                    itemList[index].Hide();
                    // Destroyed immediately so that the grid's Reposition below no longer counts
                    // it.
                    DestroyImmediate(itemList[index].gameObject);
                    itemList.RemoveAt(index);
                }
            }
            // Runs on every call, even when nothing was added or removed.
            buff_Grid.Reposition();
        }
        #endregion
    }
}
