/*
 * Keeps one floating HP bar per role ID above battle models, stored in listModelTopHp. CreateTopHp
 * instantiates an item from the item_Hp template once per ID. The other methods look the item up
 * and forward HP and buff changes to it; they do nothing for an unknown ID. Destroy removes both
 * the object and its entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Spirit_Battle_HpBuff : MonoBehaviour
    {
        #region Property
        [SerializeField]
        GameObject item_Hp;
        [SerializeField]
        GameObject m_Root_Hp;
        [SerializeField]
        Vector3 Offset;
        //存在的精灵血量
        public Dictionary<uint, UI_Spirit_Battle_HpBuff_Item> listModelTopHp = new Dictionary<uint, UI_Spirit_Battle_HpBuff_Item>();
        #endregion
        #region Method
        //新增头上血量
        public void CreateTopHp(uint roleId, Vector3 playerPos)
        {
            // A second call for an existing ID neither moves nor replaces the bar.
            if (!listModelTopHp.ContainsKey(roleId))
            {
                UI_Spirit_Battle_HpBuff_Item item = Instantiate(item_Hp, m_Root_Hp.transform)
                          .GetComponent<UI_Spirit_Battle_HpBuff_Item>();
                item.gameObject.SetActive(true);
                // Placed in world space at the model's position plus the serialized Offset.
                item.gameObject.transform.position = playerPos+ Offset;
                listModelTopHp.Add(roleId, item);
            }
        }
        public void CreateTopHp(uint roleId, Vector3 playerPos,uint curHp,uint maxHp)
        {
            // Unlike the first overload, this also sets max HP, so a later ShowTopUI(roleId,
            // curHp) has a max to divide by.
            CreateTopHp(roleId, playerPos);
            ShowTopUI(roleId,curHp,maxHp);
        }
        //显示头上血量buff
        public void ShowTopUI(uint roleId,uint curHp,uint maxHp)
        {
            if (listModelTopHp.ContainsKey(roleId))
            {
                listModelTopHp[roleId].ShowHpAndBuff(curHp,maxHp);
            }
        }
        public uint GetHp(uint roleId)
        {
            if (listModelTopHp.ContainsKey(roleId))
            {
                return listModelTopHp[roleId].Hp;
            }
            // Unknown IDs read as 0 HP, the same value as an empty bar.
            return 0;
        }
        //改变头上血量
        public void ShowTopUI(uint roleId, uint curHp)
        {
            if (listModelTopHp.ContainsKey(roleId))
            {
                listModelTopHp[roleId].UpdateHp(curHp);
            }
        }

        //@params 是否为BUFF增益
        public void ShowBuff(uint roleId,uint skillId,bool isAdd)
        {
            if (listModelTopHp.ContainsKey(roleId))
            {
                listModelTopHp[roleId].ShowBuff(skillId,isAdd);
            }
        }
        public void Destroy(uint roleId)
        {
            if (listModelTopHp.ContainsKey(roleId))
            {
                DestroyImmediate(listModelTopHp[roleId].cachedGameObject);
                listModelTopHp.Remove(roleId);
            }
        }
        #endregion
    }
}
