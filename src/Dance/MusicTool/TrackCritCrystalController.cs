/*
 * Manages crit crystal balls that appear around a character and fly back to it when collected.
 * Init starts three asset loads and subscribes to two messenger events; once all three loads
 * report in, the burst effect is spawned under the target bone and the caller's callback fires.
 * Each AppearOneCritBall event places a pooled or new ball at a random spot near the character.
 * CollectAllCritBall sends every visible ball back and counts returns until the last one arrives,
 * then recycles the balls and broadcasts the score. Destroy removes the subscriptions, pooled
 * objects and assets.
 */
using System.Collections.Generic;
using Common;
using Common.Messenger;
using ClientData;
using UnityEngine;
using Vectrosity;

namespace Dance.MusicTool
{
    /// <summary>
    /// 节奏轨迹 机会水晶管理器
    /// </summary>
    public class TrackCritCrystalController
    {

        //水晶轨道
        private Transform targetBone;
        //UI位置最大中心半径
        private float maxR = 1f;
        //UI位置最小中心半径
        private float minR = 0.2f;

        //水晶预设
        private EffectAssetItem critBallAsset;
        private EffectAssetItem critBallEffAsset;
        private EffectAssetItem critBoomEffAsset;
        private GameObject critBoomEffObj;

        //节奏水晶队列
        private Queue<Cell_CritCrystal> critBallQueue = new Queue<Cell_CritCrystal>();
        /// <summary>
        /// Holds the balls currently shown, capped at 50; they go back to the pool together once a
        /// collection round ends.
        /// </summary>
        private List<Cell_CritCrystal> appearBallList = new List<Cell_CritCrystal>();
        private System.Action onLoadComplete;

        //加载计数
        private int loadCount = 0;
        //开始收集计数
        private int beginCollectCount = 0;
        //目前完成收集计数
        private int nowCollectCount = 0;
        //收集计算的总分数
        private int totalScores = 0;

        //初始化水晶管理器
        public void Init(Transform charTarget, System.Action loadComplete)
        {
            targetBone = charTarget;
            loadCount = 0;
            onLoadComplete = loadComplete;
            critBallAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "FX_CritBall_blue");
            // All three loads share OnLoadAssetComplete, which counts calls rather than checking
            // which asset finished.
            critBallAsset.Load(OnLoadAssetComplete);
            critBallEffAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "FX_CritBallTrailing_blue");
            critBallEffAsset.Load(OnLoadAssetComplete);
            critBoomEffAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "FX_CritBallBoom_blue");
            critBoomEffAsset.Load(OnLoadAssetComplete);

            // Events raised before Init find no listener; after Destroy removes these listeners,
            // the controller stops reacting.
            Messenger.AddListener("AppearOneCritBall", AppearOneCritBall);
            Messenger<int, int>.AddListener("CollectAllCritBall", CollectAllCritBall);
        }

        //预设加载完成
        public void OnLoadAssetComplete()
        {
            loadCount += 1;
            // Setup runs only on the third call; a later call would not repeat it.
            if (loadCount == 3)
            {
                critBoomEffObj = (GameObject)GameObject.Instantiate(critBoomEffAsset.Prefab);
                critBoomEffObj.transform.parent = targetBone;
                critBoomEffObj.transform.localPosition = Vector3.zero;
                critBoomEffObj.transform.localRotation = Quaternion.identity;
                critBoomEffObj.transform.localScale = Vector3.one;
                critBoomEffObj.SetActive(false);
                if (onLoadComplete != null)
                    onLoadComplete();
            }
        }

        /// <summary>
        /// 出现一个节奏球
        /// </summary>
        public void AppearOneCritBall()
        {
            // At 50 listed balls, further appear events are ignored.
            if (appearBallList.Count == 50)
                return;
            Cell_CritCrystal cell = GetCritBall();

            //随机位置角度和距离
            float r = Random.Range(minR, maxR);
            float angle = Random.Range(0f, 360f);
            Vector3 charPos = targetBone.position;

            //计算角色外围UI位置
            float rad = angle / 180 * (Mathf.PI);
            float posx = charPos.x + r * Mathf.Cos(rad);
            float posz = charPos.z + r * Mathf.Sin(rad);
            Vector3 uiPos = new Vector3(posx, Random.Range(-0.5f, 0.5f) + charPos.y, posz);

            //出现后记下当前节奏球
            cell.Appear(null, targetBone.position + new Vector3(0f, 0.2f, 0f), uiPos);
            appearBallList.Add(cell);
        }

        public void CollectAllCritBall(int count, int scores)
        {
            // The counters are reset so each collection round tallies only its own balls.
            totalScores = scores;
            nowCollectCount = 0;
            beginCollectCount = 0;
            //收集当前屏幕所有节奏球
            for (int i = 0; i < appearBallList.Count; i++)
            {
                // Only active balls fly back and are counted. If none is active, no callback ever
                // runs, so nothing is recycled and ShowCritAddScores is not sent for this round.
                if (appearBallList[i].gameObject.activeSelf)
                {
                    beginCollectCount++;
                    appearBallList[i].Flyback(targetBone, OnCollectComplete);
                }
            }
        }

        /// <summary>
        /// 水晶回收完成
        /// </summary>
        private void OnCollectComplete()
        {
            nowCollectCount++;
            // Once every ball sent back has returned, all listed balls, active or not, go to the
            // pool and the burst effect is hidden.
            if (nowCollectCount >= beginCollectCount)
            {
                for (int i = 0; i < appearBallList.Count; i++)
                {
                    DisposeCritBall(appearBallList[i]);
                }
                appearBallList.Clear();
                critBoomEffObj.SetActive(false);
                //提示增加分数
                Messenger<int>.Broadcast("ShowCritAddScores", totalScores);
            }

            // The first return turns the burst effect on.
            if (nowCollectCount == 1)
            {
                critBoomEffObj.SetActive(true);
            }
        }
        /// <summary>
        /// 获取一个节奏球
        /// </summary>
        /// <returns></returns>
        private Cell_CritCrystal GetCritBall()
        {
            // A reused ball is reset and reactivated; a new one gets a Cell_CritCrystal plus a
            // trailing-effect child set to world position zero.
            if (critBallQueue.Count > 0)
            {
                Cell_CritCrystal result = critBallQueue.Dequeue();
                result.ResetData();
                result.gameObject.SetActive(true);
                return result;
            }
            GameObject obj = (GameObject)GameObject.Instantiate(critBallAsset.Prefab);
            Cell_CritCrystal cell = obj.AddComponent<Cell_CritCrystal>();
            GameObject trailEff = (GameObject)GameObject.Instantiate(critBallEffAsset.Prefab);
            cell.TrailingEffect = trailEff;
            trailEff.transform.parent = obj.transform;
            trailEff.transform.position = Vector3.zero;
            cell.ResetData();
            obj.SetActive(true);
            return cell;
        }

        /// <summary>
        /// 回收节奏球
        /// </summary>
        /// <param name="cell"></param>
        private void DisposeCritBall(Cell_CritCrystal cell)
        {
            // Once the dance has ended, the ball is neither hidden nor pooled.
            if (Common.AppInterface.DanceModule.DanceLogic.IsDanceEnd)
                return;
            cell.gameObject.SetActive(false);
            critBallQueue.Enqueue(cell);
        }

        public void Destroy()
        {
            for (int i = 0; i < appearBallList.Count; i++)
            {
                DisposeCritBall(appearBallList[i]);
            }
            appearBallList.Clear();
            // Pooled balls are destroyed one by one, then the three asset items and the burst
            // effect object.
            while (critBallQueue.Count > 0)
            {
                GameObject.Destroy(critBallQueue.Dequeue().gameObject);
            }

            critBallAsset.Destroy();
            critBallEffAsset.Destroy();
            GameObject.Destroy(critBoomEffObj);
            critBoomEffAsset.Destroy();
            Messenger.RemoveListener("AppearOneCritBall", AppearOneCritBall);
            Messenger<int, int>.RemoveListener("CollectAllCritBall", CollectAllCritBall);
        }
    }
}
