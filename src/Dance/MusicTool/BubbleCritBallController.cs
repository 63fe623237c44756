/*
 * Spawns crystal balls around the dancer's feet and later flies them back to the chest bone for a
 * score bonus. Init starts three asynchronous effect loads and registers two Messenger listeners.
 * When all three loads have reported in, OnLoadAssetComplete builds the burst effect and a pool of
 * 30 hidden balls, then runs the completion callback. The AppearOneCritBall message takes a ball
 * from the pool, or builds a new one, and launches it. CollectAllCritBall flies the active balls
 * back; when the last one arrives they are returned and ShowCritAddScores is broadcast.
 */
using Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Messenger;

namespace Dance.MusicTool
{
    public class BubbleCritBallController
    {
        /// <summary>
        /// 角色胸部骨骼
        /// </summary>
        private Transform bipRootTrans;
        /// <summary>
        /// 角色脚部位置
        /// </summary>
        private Transform footTrans;
        /// <summary>
        /// 水晶球Asset
        /// </summary>
        private EffectAssetItem critBallAsset;
        /// <summary>
        /// 水晶球拖尾
        /// </summary>
        private EffectAssetItem critBallEffAsset;
        /// <summary>
        /// 水晶球全部收集时，替换爆炸的特效
        /// </summary>
        private EffectAssetItem critBoomEffAsset;
        /// <summary>
        /// 水晶球全部收集时，替换爆炸的特效物体
        /// </summary>
        private GameObject critBoomEffObj;
        /// <summary>
        /// 水晶球资源池
        /// </summary>
        private Queue<Cell_CritBall> critBallQueue = new Queue<Cell_CritBall>();
        /// <summary>
        /// 生成水晶球的范围上限
        /// </summary>
        private float maxR = 0.5f;
        /// <summary>
        /// 生成水晶球的范围下限
        /// </summary>
        private float minR = 0.2f;
        /// <summary>
        /// 加载完成后的回调方法
        /// </summary>
        private System.Action onLoadComplete;
        /// <summary>
        /// 加载计数器（用于加载计数，判断是否加载完成）
        /// </summary>
        private int loadCount;
        /// <summary>
        /// 当前场景中存在的全部水晶球
        /// </summary>
        private List<Cell_CritBall> appearBallList = new List<Cell_CritBall>();
        /// <summary>
        /// 开始收集的水晶球数量
        /// </summary>
        private int beginCollectCount;
        /// <summary>
        /// 正在收集的水晶球数量
        /// </summary>
        private int nowCollectCount;
        /// <summary>
        /// 缓动曲线
        /// </summary>
        private AnimationCurve ballAnimCurve;
        /// <summary>
        /// 全收集后获得的分数
        /// </summary>
        private int totalScores;
        /// <summary>
        /// 初始化方法(异步)
        /// </summary>
        /// <param name="footTrans">脚底骨骼</param>
        /// <param name="bipRoot">胸部骨骼</param>
        /// <param name="curve">动画缓动曲线</param>
        /// <param name="loadComplete">异步加载完成之后的回调方法</param>
        public void Init(Transform footTrans, Transform bipRoot, AnimationCurve curve, System.Action loadComplete)
        {
            bipRootTrans = bipRoot;
            ballAnimCurve = curve;
            this.footTrans = footTrans;

            // Reset before the loads start, since OnLoadAssetComplete counts to three to tell when
            // all have finished.
            loadCount = 0;
            onLoadComplete = loadComplete;

            critBallAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "FX_CritBall");
            critBallAsset.Load(OnLoadAssetComplete);

            critBallEffAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "FX_CritBallTrailing");
            critBallEffAsset.Load(OnLoadAssetComplete);

            critBoomEffAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "FX_CritBallBoom");
            critBoomEffAsset.Load(OnLoadAssetComplete);
            // These listeners stay registered until Destroy removes them.
            Messenger.AddListener("AppearOneCritBall", AppearOneCritBall);
            Messenger<int, int>.AddListener("CollectAllCritBall", CollectAllCritBall);
        }
        /// <summary>
        /// Each of the three Load calls reports here; the setup runs only on the call that brings
        /// the count to exactly 3.
        /// </summary>
        public void OnLoadAssetComplete()
        {
            loadCount++;
            if (loadCount == 3)
            {

                // The burst effect sits at the chest bone and stays hidden until the first ball of
                // a collection arrives.
                critBoomEffObj = Object.Instantiate(critBoomEffAsset.Prefab) as GameObject;
                critBoomEffObj.transform.parent = bipRootTrans;

                critBoomEffObj.transform.localPosition = Vector3.zero;
                critBoomEffObj.transform.localRotation = Quaternion.identity;
                critBoomEffObj.transform.localScale = Vector3.one;

                critBoomEffObj.SetActive(false);

                // Prewarms 30 balls, each with its trail effect as a child, so early spawns need
                // no instantiation.
                for (int i = 0; i < 30; i++)
                {
                    GameObject go = Object.Instantiate(critBallAsset.Prefab) as GameObject;
                    Cell_CritBall cell = go.AddComponent<Cell_CritBall>();

                    GameObject trailEffObj = Object.Instantiate(critBallEffAsset.Prefab) as GameObject;
                    cell.TrailingEffect = trailEffObj;
                    trailEffObj.transform.parent = go.transform;
                    trailEffObj.transform.position = Vector3.zero;

                    cell.ResetData();
                    go.SetActive(false);

                    critBallQueue.Enqueue(cell);
                }

                if (onLoadComplete != null)
                {
                    onLoadComplete();
                }
            }
        }
        /// <summary>
        /// 生成一个水晶球
        /// </summary>
        public void AppearOneCritBall()
        {
            // Live balls are capped at 50; further appear messages are ignored until a collection
            // clears the list.
            if (appearBallList.Count == 50)
            {
                return;
            }

            Cell_CritBall cell = GetCritBall();

            // The landing point is a random polar offset from the feet, with radius 0.2 to 0.5 and
            // angle 0 to 360 degrees converted to radians. For example, r 0.3 at 90 degrees lands
            // 0.3 along +z at height 0. The ball starts 0.2 above the chest bone.
            float r = Random.Range(minR, maxR);

            float f = Random.Range(0f, 360f);

            Vector3 footPos = footTrans.position;

            float radian = f / 180f * Mathf.PI;

            float offsetX = footPos.x + r * (Mathf.Cos(radian));
            float offsetZ = footPos.z + r * (Mathf.Sin(radian));

            Vector3 v = new Vector3(offsetX, 0, offsetZ);

            cell.Appear(ballAnimCurve, bipRootTrans.position + new Vector3(0, 0.2f, 0), v);

            appearBallList.Add(cell);
        }

        /// <summary>
        /// 收集全部的水晶球
        /// </summary>
        public void CollectAllCritBall(int count, int scores)
        {
            // count is not read here; scores is held for the broadcast after the last ball
            // returns.
            totalScores = scores;

            nowCollectCount = 0;
            beginCollectCount = 0;
            // Only balls still active are counted and flown back, so beginCollectCount can be
            // smaller than the list.
            for (int i = 0; i < appearBallList.Count; i++)
            {
                if (appearBallList[i].gameObject.activeSelf)
                {
                    beginCollectCount++;
                    appearBallList[i].Flyback(bipRootTrans, OnCollectComplete);
                }
            }
        }

        /// <summary>
        /// Runs once for each returning ball. The arrival that brings nowCollectCount up to
        /// beginCollectCount hands every listed ball to DisposeCritBall, hides the burst effect and
        /// broadcasts the saved score. The first arrival shows the burst effect.
        /// </summary>
        private void OnCollectComplete()
        {
            nowCollectCount++;

            if (nowCollectCount >= beginCollectCount)
            {
                for (int i = 0; i < appearBallList.Count; i++)
                {
                    DisposeCritBall(appearBallList[i]);
                }

                appearBallList.Clear();

                critBoomEffObj.SetActive(false);

                Messenger<int>.Broadcast("ShowCritAddScores", totalScores);
            }

            if (nowCollectCount == 1)
            {
                critBoomEffObj.SetActive(true);
            }
        }

        /// <summary>
        /// 获取一个水晶球
        /// </summary>
        private Cell_CritBall GetCritBall()
        {
            // A pooled ball is reset and activated. When the pool is empty, a new ball with its
            // trail is built the same way as in the prewarm.
            if (critBallQueue.Count > 0)
            {
                Cell_CritBall cell = critBallQueue.Dequeue();

                cell.ResetData();
                cell.gameObject.SetActive(true);
                return cell;
            }

            GameObject go = Object.Instantiate(critBallAsset.Prefab) as GameObject;
            Cell_CritBall newCell = go.AddComponent<Cell_CritBall>();

            GameObject trailEffObj = Object.Instantiate(critBallEffAsset.Prefab) as GameObject;
            newCell.TrailingEffect = trailEffObj;
            trailEffObj.transform.parent = go.transform;
            trailEffObj.transform.position = Vector3.zero;

            newCell.ResetData();

            go.SetActive(true);

            return newCell;
        }

        /// <summary>
        /// 回收水晶球
        /// </summary>
        private void DisposeCritBall(Cell_CritBall cell)
        {
            // Once the dance has ended, this method neither hides nor pools the ball.
            if (!AppInterface.DanceModule.IsDanceEnd)
            {
                cell.gameObject.SetActive(false);

                critBallQueue.Enqueue(cell);
            }
        }
        /// <summary>
        /// 析构方法
        /// </summary>
        public void Destroy()
        {
            // Live balls go back to the pool first, unless the dance has ended. Then every pooled
            // ball is destroyed along with the loaded assets and the burst effect.
            for (int i = 0; i < appearBallList.Count; i++)
            {
                DisposeCritBall(appearBallList[i]);
            }

            appearBallList.Clear();

            while (critBallQueue.Count > 0)
            {
                Object.Destroy(critBallQueue.Dequeue().gameObject);
            }

            critBallAsset.Destroy();
            critBallEffAsset.Destroy();
            Object.Destroy(critBoomEffObj);
            critBoomEffAsset.Destroy();
            Messenger.RemoveListener("AppearOneCritBall", AppearOneCritBall);
            Messenger<int, int>.RemoveListener("CollectAllCritBall", CollectAllCritBall);
        }
    }

}
