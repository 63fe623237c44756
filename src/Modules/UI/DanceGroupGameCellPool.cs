/*
 * Recycles the game's cell and score-label objects through two queues of idle instances. Before
 * labels are requested, SetGamePrefab must supply the prefabs and NodeRoot must be set as the
 * parent. GetGameLabelNode reuses a queued label or instantiates a new one, and the Dispose
 * methods return objects to their queues. StopAllNode halts every active cell and label and hides
 * the root, while Destroy frees only the idle queued objects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class DanceGroupGameCellPool
    {
        private Queue<GameObject> nodeQueue = new Queue<GameObject>();
        private Object prefabGameNode;

        private Queue<GameObject> labelQueue = new Queue<GameObject>();

        public Transform NodeRoot;

        private Object prefabLabel;

        public void SetGamePrefab(Object gameNode,Object gameLabel)
        {
            prefabGameNode = gameNode;
            prefabLabel = gameLabel;
        }

        public void DisposeGameNode(DanceGroupGameCellCtrl cellCtrl)
        {
            // The Contains check keeps the same object from being queued twice, which would hand
            // it out to two users.
            if (!nodeQueue.Contains(cellCtrl.gameObject))
            {
                cellCtrl.gameObject.SetActive(false);
                nodeQueue.Enqueue(cellCtrl.gameObject);
            }
        }

        public void StopAllNode()
        {
            if (null == NodeRoot)
            {
                return;
            }

            // The search finds only active children, so the cells and labels are stopped before the
            // root is deactivated.
            DanceGroupGameCellCtrl[] scripts = NodeRoot.transform.GetComponentsInChildren<DanceGroupGameCellCtrl>();
            for (int i = 0, max = scripts.Length; i < max; i++)
            {
                scripts[i].Stop();
            }

            LabelCtrl[] labelScripts = NodeRoot.transform.GetComponentsInChildren<LabelCtrl>();
            for(int i =0,max=labelScripts.Length;i<max;++i)
            {
                labelScripts[i].Stop();
            }

            NodeRoot.gameObject.SetActive(false);
        }

        public LabelCtrl GetGameLabelNode(int val, Vector3 pos)
        {
            GameObject go;
            if (labelQueue.Count > 0)
            {
                go = labelQueue.Dequeue();
            }
            else
            {
                go = Object.Instantiate(prefabLabel) as GameObject;
            }
            // Reparenting under NodeRoot and resetting scale and position clears any state left
            // from earlier use. RefreshVal then applies the value and position.
            go.transform.parent = NodeRoot;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            LabelCtrl script = go.GetComponent<LabelCtrl>();
            script.RefreshVal(val, pos);
            return script;
        }

        public void DisposeLabelGameNode(LabelCtrl ctrl)
        {
            if (!labelQueue.Contains(ctrl.gameObject))
            {
                labelQueue.Enqueue(ctrl.gameObject);
                ctrl.Stop();
            }
        }

        public void Destroy()
        {
            // Objects still in use are not in the queues, so they are not destroyed here.
            foreach (GameObject item in nodeQueue)
            {
                Object.Destroy(item);
            }

            nodeQueue.Clear();

            foreach (GameObject item in labelQueue)
            {
                Object.Destroy(item);
            }

            labelQueue.Clear();
        }
    }
}
