/*
 * Shows the spirit ordeal reward picker as a ring of cells around cellRoot that spins on its own
 * and can be dragged. On start, the cells are placed on a circle sized from the UI camera's view
 * width, and each frame their scale, facing and widget depth are recomputed from their positions.
 * On show, three assets load; when the third finishes, each cell gets a copy of one child of the
 * reward effect and ReadyShow is set. Clicking a cell plays a burst effect, then after two seconds
 * opens the item reward window with the list passed in through ExData.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using Common;

namespace Modules.UI
{
    public sealed class UI_SpiritOrdealRewardWnd : UIWndBase
    {
        [SerializeField]
        private UIWidget[] cellTrans;
        [SerializeField]
        private Transform cellRoot;

        [SerializeField]
        private float rotateSpeed = 10;

        [SerializeField]
        private UITexture txBG;

        /// <summary>
        /// Set from cellTrans.Length in InitWndOnAwake; every per-cell loop runs to this count.
        /// </summary>
        int totalCount;
        /// <summary>
        /// Loop counter shared by InitWndOnStart, UpdateScalAndDepth and UpdateDepth.
        /// </summary>
        private int tempIndex;
        /// <summary>
        /// Distance from cellRoot to each cell, 40% of the camera's view width in world units; e.g.
        /// a width of 10 gives 4. Cells reach minimum scale at this distance from nearPos.
        /// </summary>
        private float diameterDis;
        /// <summary>
        /// Starting position of the first cell; scale is measured from this fixed point.
        /// </summary>
        private Vector3 nearPos;
        private Vector3 minScal = new Vector3(0.65f, 0.65f, 0.65f);

        /// <summary>
        /// Auto-rotation sign, 1 or -1, set by the last drag so spinning continues that way.
        /// </summary>
        private int direction = 1;

        private EffectAssetItem rewardAsset, rewardBoomAsset;
        private MainImageAssetItem bgAsset;
        /// <summary>
        /// Counts finished loads; OnLoadComplete acts when it reaches 3.
        /// </summary>
        private int loadCount = 0;

        private List<GameObject> rewardList = new List<GameObject>();
        private List<UIWidget> tempList = new List<UIWidget>();

        private bool isDrag = false;

        private List<RewardItemElem> rewardItemList = new List<RewardItemElem>();


        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_ordeal_reward;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            totalCount = cellTrans.Length;
            UIEventListener.Get(txBG.cachedGameObject).onDrag = OnDragCell;
            UIEventListener.Get(txBG.cachedGameObject).onDragStart = OnDragStarCells;
            UIEventListener.Get(txBG.cachedGameObject).onDragEnd = OnDragEndCells;
            for (int i = 0; i < cellTrans.Length; i++)
            {
                UIEventListener.Get(cellTrans[i].cachedGameObject).onClick = OnClickChoose;
                UIEventListener.Get(cellTrans[i].cachedGameObject).onDrag = OnDragCell;
                UIEventListener.Get(cellTrans[i].cachedGameObject).onDragStart = OnDragStarCells;
                UIEventListener.Get(cellTrans[i].cachedGameObject).onDragEnd = OnDragEndCells;
            }
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            // Hides the ui_dance window's root when that window exists.
            UIWndBase uiWnd = UIManager.GetUIWnd(UIFlag.ui_dance);
            if(uiWnd!=null)
            {
                uiWnd.SetActiveByRoot(false);
            }
            //距离
            float dis = Vector3.Distance(UICamera.currentCamera.ViewportToWorldPoint(new Vector3(0, 0, 0)), UICamera.currentCamera.ViewportToWorldPoint(new Vector3(1f, 0, 0)));
            diameterDis = dis * 0.5f * 0.8f;

            tempIndex = 0;
            while (tempIndex < totalCount)
            {
                // Cell i sits at i*60+5 degrees around cellRoot.up from the reversed forward axis,
                // so six cells would sit at 5, 65, 125 and so on up to 305 degrees.
                Vector3 startForward = Quaternion.AngleAxis(tempIndex * 60 + 5, cellRoot.up) * cellRoot.forward * -1;
                cellTrans[tempIndex].cachedTransform.position = cellRoot.position + startForward.normalized * diameterDis;
                tempList.Add(cellTrans[tempIndex]);

                tempIndex++;
            }

            UpdateDepth();
            nearPos = cellTrans[0].cachedTransform.position;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            this.rewardItemList = (List<RewardItemElem>)wndData.ExData;
            ReadyShow = false;
            loadCount = 0;

            rewardAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "UIFX_Spirit_OrdealReward");
            rewardAsset.Load(OnLoadComplete);

            rewardBoomAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "UIFX_Spirit_OrdealRewardBoom");
            rewardBoomAsset.Load(OnLoadComplete);

            bgAsset = new MainImageAssetItem("UI_BG/", "BG_SpiritOrdealReward", true);
            bgAsset.Load(OnLoadComplete);
        }

        private void OnLoadComplete()
        {
            loadCount++;

            // Runs once all three Load callbacks have fired, in whatever order they arrive.
            if (loadCount == 3)//美术资源都加载
            {
                txBG.mainTexture = bgAsset.TexObject;
                GameObject reward = Instantiate(rewardAsset.Prefab) as GameObject;
                Transform tr = reward.transform;
                List<Transform> listTr = new List<Transform>();
                for (int i = 0, length = tr.childCount; i < length; ++i)
                {
                    listTr.Add(tr.GetChild(i));
                }

                // Cells cycle through the effect's children in order; with two children and six
                // cells they get children 0,1,0,1,0,1, and each copy goes under the cell's Root
                // child before the template instance is destroyed.
                int tempIndex = 0;
                for (int i = 0, length = cellTrans.Length; i < length; i++)
                {
                    if (tempIndex >= listTr.Count)
                    {
                        tempIndex = 0;
                    }
                    GameObject item = Instantiate(listTr[tempIndex].gameObject);

                    item.transform.parent = cellTrans[i].cachedTransform.Find("Root");
                    item.transform.localPosition = Vector3.zero;
                    item.transform.localRotation = Quaternion.identity;
                    item.transform.localScale = Vector3.one;
                    item.AddComponent<UIParticlesEffectAutoSort>();
                    rewardList.Add(item);
                }

                Destroy(reward);
                ReadyShow = true;
            }
        }

        /// <summary>
        /// Destroys the per-cell effect copies and releases all three assets, so the next show
        /// reloads them.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            for (int i = 0; i < rewardList.Count; i++)
            {
                Destroy(rewardList[i]);
            }
            rewardList.Clear();
            if (rewardAsset != null)
            {
                rewardAsset.Destroy();
                rewardAsset = null;
            }
            if (rewardBoomAsset != null)
            {
                rewardBoomAsset.Destroy();
                rewardBoomAsset = null;
            }
            if (bgAsset != null)
            {
                bgAsset.Destroy();
                bgAsset = null;
            }
        }

        private void Update()
        {
            // Rotation is in degrees per second scaled by direction and is paused while a drag is
            // in progress.
            UpdateScalAndDepth();
            if (!isDrag)
            {
                cellRoot.transform.Rotate(Vector3.up, Time.deltaTime * rotateSpeed * direction);
            }
        }

        private void UpdateScalAndDepth()
        {
            tempIndex = 0;
            while (tempIndex < totalCount)
            {
                Vector3 cellPos = cellTrans[tempIndex].cachedTransform.position;
                // Scale lerps from 1 at nearPos to minScal at diameterDis or farther; e.g. a cell
                // halfway out gets 0.825. Each cell is then turned to face along Vector3.back.
                float scalDis = Mathf.Clamp01(Vector3.Distance(cellPos, nearPos) / diameterDis);
                cellTrans[tempIndex].cachedTransform.localScale = Vector3.Lerp(Vector3.one, minScal, scalDis);
                cellTrans[tempIndex].cachedTransform.LookAt(cellPos + Vector3.back);
                tempIndex++;
            }

            UpdateDepth();
        }

        private void UpdateDepth()
        {
            // Cells are sorted by world z ascending, and the lowest z gets depth 5 + totalCount;
            // with six cells, depths run from 11 down to 6. A depth is written only when it
            // differs.
            tempList.Sort(SortUITextureDepth);
            tempIndex = 0;
            while (tempIndex < totalCount)
            {
                if (tempList[tempIndex].depth != (5 + totalCount - tempIndex))
                    tempList[tempIndex].depth = 5 + totalCount - tempIndex;
                tempIndex++;
            }
        }

        private int SortUITextureDepth(UIWidget a, UIWidget b)
        {
            Vector3 pos = a.cachedTransform.position;
            return pos.z.CompareTo(b.cachedTransform.position.z);
        }
        #region Drag
        //拖动自己
        private void OnDragCell(GameObject go, Vector2 delta)
        {
            // A horizontal drag turns the ring by -0.3 degrees per unit of delta.x; a zero delta
            // sets direction to -1.
            cellRoot.transform.Rotate(Vector3.up, delta.x * -0.3f);
            if (delta.x < 0)
            {
                direction = 1;
            }
            else
            {
                direction = -1;
            }
        }

        private void OnDragStarCells(GameObject go)
        {
            isDrag = true;
        }

        private void OnDragEndCells(GameObject go)
        {
            isDrag = false;
        }

        #endregion



        private void OnClickChoose(GameObject go)
        {
            // The cell's GameObject name is parsed as a 1-based index, e.g. "3" selects
            // rewardList[2] and cellTrans[2]. The idle effect is hidden, a burst is placed under
            // the cell's Root, and input stays masked until BoomFinished is invoked by name two
            // seconds later.
            UIMessageMgr.ShowMsgEmptyMask(true);
            int index = int.Parse(go.name);
            rewardList[index - 1].SetActive(false);
            GameObject boom = Instantiate(rewardBoomAsset.Prefab) as GameObject;
            boom.transform.parent = cellTrans[index - 1].cachedTransform.Find("Root");
            boom.transform.localPosition = Vector3.zero;
            boom.transform.localScale = Vector3.one;
            boom.transform.localRotation = Quaternion.identity;
            boom.AddComponent<UIParticlesEffectAutoSort>();
            Invoke("BoomFinished", 2.0f);
        }

        private void BoomFinished()
        {
            // Unmasks input, opens the item reward window with the rewards passed at show time,
            // then closes this window.
            UIMessageMgr.ShowMsgEmptyMask(false);
            UIManager.ShowUISync(UIFlag.ui_item_reward,UIFlag.none,rewardItemList);
            Close();
        }
    }
}
