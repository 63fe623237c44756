/*
 * Shows short buff descriptions above battle models. CreateBuffLabel records one position per role
 * ID. ShowBuffInfo instantiates a new item from the template for each effect, at the recorded
 * position or a fixed fallback, and starts a coroutine that shows it. buffInfoQueue counts pending
 * items and decides whether an item first waits 1.5 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Spirit_Batttle_Buff_Info : MonoBehaviour
    {
        #region Property
        [SerializeField]
        GameObject item_BuffInfo;
        [SerializeField]
        GameObject m_Root_BuffInfo;
        Queue<uint> buffInfoQueue = new Queue<uint>();
        /// <summary>
        /// 怪兽位置组
        /// </summary>
        public Dictionary<uint, Vector3> listModelTopHp = new Dictionary<uint, Vector3>();
        Vector3 playerPos;
        #endregion
        #region Method
        //创建位置
        public void CreateBuffLabel(uint roleId, Vector3 pos)
        {
            // The first position recorded for an ID is kept; later ones are ignored.
            if (!listModelTopHp.ContainsKey(roleId))
            {
                listModelTopHp.Add(roleId, pos);
            }
        }

        public void ShowBuffInfo(uint roleId, uint effectID,byte speed)
        {
            if (listModelTopHp.ContainsKey(roleId))
            {
                playerPos = listModelTopHp[roleId];
            }
            else
            {
                // Role IDs without a recorded position use this fixed local position.
                playerPos = new Vector3(-261.6f, -212.9f, 6.6f); 
            }
            UI_Spirit_Batttle_Buff_Info_Item item = Instantiate(item_BuffInfo, m_Root_BuffInfo.transform)
                        .GetComponent<UI_Spirit_Batttle_Buff_Info_Item>();
            item.gameObject.SetActive(true);
            // Only the queue's count is read; each coroutine dequeues one entry once its item is
            // shown.
            buffInfoQueue.Enqueue(effectID);
            StartCoroutine(Show(item,effectID,playerPos,speed));
        }

        System.Collections.IEnumerator Show(UI_Spirit_Batttle_Buff_Info_Item item ,uint effectID, Vector3 targetPos,byte speed)
        {

            // StartCoroutine runs this body immediately up to its first yield. In the no-wait
            // branch, the item is therefore shown and its entry dequeued before ShowBuffInfo
            // returns.
            if (buffInfoQueue.Count > 1)
            {
                WaitForSeconds time = new WaitForSeconds(1.5f);
                yield return time;
                item.ShowBuffInfo(effectID,targetPos,speed);
                buffInfoQueue.Dequeue();
            }
            else
            {
                item.ShowBuffInfo(effectID, targetPos, speed);
                buffInfoQueue.Dequeue();
            }

        }
        public void setSpeed()
        { 
        }
        #endregion
    }
}
