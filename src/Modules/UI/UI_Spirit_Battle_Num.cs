/*
 * Shows floating battle numbers, either singly at a position or as a timed combo column, and
 * reuses label objects through one pool per number type. ShowNum takes an object from numDir or
 * instantiates the matching prefab. The item then plays its animation and hands itself back
 * through DisposeObj, which deactivates it, moves it under m_Root_Normal and queues it. Combo
 * containers are pooled the same way in comboRootQueue and returned when their coroutine finishes.
 * numDir gains a queue for a type only on that type's first DisposeObj, so until then every number
 * of that type is newly created.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using Random = UnityEngine.Random;
using System.Collections;

namespace Modules.UI
{
    public class UI_Spirit_Battle_Num : MonoBehaviour
    {
        #region Property
        [SerializeField]
        GameObject m_Root_Normal;
        [SerializeField]
        GameObject m_Obj_ComboPrefab;
        [SerializeField]
        GameObject m_Root_ComboPool;
        /// <summary>
        /// 伤害字体
        /// </summary>
        [SerializeField]
        GameObject m_Font_CritHitPre;
        [SerializeField]
        GameObject m_Font_simpleHitPre;
        /// <summary>
        /// 吸血字体
        /// </summary>
        [SerializeField]
        GameObject m_Font_AddHpPre;
        /// <summary>
        /// 字体池
        /// </summary>
        Dictionary<eBattleNumType, Queue<GameObject>> numDir = new Dictionary<eBattleNumType, Queue<GameObject>>();
        /// <summary>
        /// Idle combo containers, each with a UIGrid as its first child.
        /// </summary>
        Queue<GameObject> comboRootQueue = new Queue<GameObject>();
        #endregion

        #region Method
        /// <summary>
        /// 显示断续数字
        /// </summary>
        public void ShowNum(eBattleNumType _numType, string num, Vector3 targetPos,float randomDis)
        {
            // Offsets x and y independently within ±randomDis and forces z to 0. With randomDis 20
            // around (100, 50), the number lands anywhere from (80, 30) to (120, 70).
            float randomX = Random.Range(-randomDis, randomDis);
            float randomY = Random.Range(-randomDis, randomDis);
            Vector3 randomPos = new Vector3(targetPos.x + randomX, targetPos.y + randomY, 0);
            ShowNum(_numType,num,randomPos);
        }
        /// <summary>
        /// 显示数字
        /// </summary>
        public void ShowNum(eBattleNumType _numType,string num,Vector3 targetPos)
        {
            GameObject go=null;
            if (numDir.ContainsKey(_numType))
            {
                if (numDir[_numType].Count > 0)
                {
                    go = numDir[_numType].Dequeue();
                }
                else
                {
                    go = CreateObj(_numType, m_Root_Normal.transform);
                }
            }
            else
            {
                go = CreateObj(_numType, m_Root_Normal.transform);
            }
            // CreateObj returns null for a type it has no prefab for, and such numbers are
            // dropped.
            if (go == null)
            {
                return;
            }
            go.transform.parent = m_Root_Normal.transform;
            // isNormal true makes the item use targetPos as its local position.
            go.GetComponent<UI_Spirit_Battle_NumItem>().ShowNum(this, _numType, num, targetPos, true);
        }
        /// <summary>
        /// 显示连续数字
        /// </summary>
        public void ShowNum(List<BattleNumType> battleNumTypes, Vector3 targetPos)
        {
            // The numbers appear one after another over time, so the work runs as a coroutine on
            // this component.
            StartCoroutine(aotoShowComboNum(battleNumTypes, targetPos));
        }
        IEnumerator aotoShowComboNum(List<BattleNumType> battleNumTypes, Vector3 targetPos)
        {
            GameObject comboObj;
            if (comboRootQueue.Count <= 0)
            {
                comboObj = Instantiate(m_Obj_ComboPrefab, m_Root_ComboPool.transform);
            }
            else
            {
                comboObj = comboRootQueue.Dequeue();
            }
            comboObj.SetActive(true);
            // targetPos is applied as the container's local position, not a world position.
            comboObj.transform.localPosition = targetPos;
            GameObject uigrid = comboObj.transform.GetChild(0).gameObject;
            // One WaitForSeconds instance is reused for every step, giving a 0.2 s gap between
            // numbers.
            WaitForSeconds time = new WaitForSeconds(0.2f);
            for (int i = 0; i < battleNumTypes.Count; i++)
            {
                GameObject go = null;
                eBattleNumType _numType = battleNumTypes[i].battleNumType;
                if (numDir.ContainsKey(_numType))
                {
                    if (numDir[_numType].Count > 0)
                    {
                        go = numDir[_numType].Dequeue();
                    }
                    else
                    {
                        go = CreateObj(_numType, uigrid.transform);
                    }
                }
                else
                {
                    go = CreateObj(_numType, uigrid.transform);
                }
                if (go == null)
                {
                    yield break;
                }
                // isNormal false leaves positioning to the grid, which lays the items out on
                // Reposition.
                go.GetComponent<UI_Spirit_Battle_NumItem>().ShowNum(this,_numType, battleNumTypes[i].num, Vector3.zero,false);
                go.transform.parent = uigrid.transform;
                // Moving each new number to the front puts the newest first in the column once the
                // grid is repositioned.
                go.transform.SetSiblingIndex(0);
                uigrid.GetComponent<UIGrid>().Reposition();
                yield return time;
            }
            // The container stays visible for one more second after the last number, then is
            // hidden and queued for reuse. Its number items return to their pool on their own when
            // their fade ends.
            yield return new WaitForSeconds(1F);
            comboObj.SetActive(false);
            comboRootQueue.Enqueue(comboObj);
        }
        GameObject CreateObj(eBattleNumType _numType, Transform parent)
        {
            GameObject go = null;
            switch (_numType)
            {
                case eBattleNumType.simpleHit:
                    go = Instantiate(m_Font_simpleHitPre, parent);
                    break;
                case eBattleNumType.critHit:
                    go = Instantiate(m_Font_CritHitPre, parent);
                    break;
                case eBattleNumType.addHp:
                    go = Instantiate(m_Font_AddHpPre, parent);
                    break;
            }
            return go;
        }
        //退回，释放
        public void DisposeObj(GameObject obj, eBattleNumType _numType)
        {
            // Creates the type's queue on the first return of that type.
            Queue<GameObject> queue = null;
            if (!numDir.ContainsKey(_numType))
            {
                queue = new Queue<GameObject>();
                numDir[_numType] = queue;
            }
            else
            {
                queue = numDir[_numType];
            }
            obj.SetActive(false);
            // Moving the object back under the normal root takes it out of any combo grid, so
            // later Reposition calls there no longer lay it out.
            obj.transform.parent = m_Root_Normal.transform;
            queue.Enqueue(obj);
        }
        #endregion
        #region ENUM SPACE
        /// <summary>
        /// Pairs a number type with the text to show, one entry per step of a combo.
        /// </summary>
        public class BattleNumType
        {
            public eBattleNumType battleNumType;//0simpleHit1CtritHit2addHp
            public string num = "";
        }
        /// <summary>
        /// 0 命中伤害，1 暴击伤害，2 吸血
        /// </summary>
        public enum eBattleNumType
        {
            simpleHit=0,
            critHit=1,
            addHp=2
        }
        #endregion
    }
}
