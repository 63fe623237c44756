/*
 * Runs a race between two loaded spirit models, drawn by a camera into a screen-sized render
 * texture. Init parses speed-change ranges from config, turns screen points into a run length and
 * starts three asset loads. OnLoadComplete counts those loads and, after the last one, builds
 * models, props, shadows and face materials before calling back. BeginGame gives each runner a
 * sorted queue of checkpoints in percent of the run. Update advances runners that are in the
 * running state, fires an action at each checkpoint and ends the race at full distance. Animation
 * events added to every clip switch props and facial expressions.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using UnityEngine;
using UnityEngine.Rendering;
using System;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Modules.UI
{
    public class SpiritSportsController : MonoBehaviour
    {
        /// <summary>
        /// Once Init assigns rtt as its target texture, this camera renders the models into rtt.
        /// Init and GetModelScreenPos also use it to convert between screen and world positions.
        /// </summary>
        public Camera ca;

        public Transform modelRoot;

        /// <summary>
        /// Holds one anchor per runner, and its length sets maxSpiritCount. Each loaded model is
        /// parented under the anchor with the same index.
        /// </summary>
        public Transform[] spiritPos;

        public GameObject lightObj;

        ModelAssetItem[] modelAssets;

        Transform[] modelTrans;

        Material[] modelMaterials;

        /// <summary>
        /// Indexed as [model, slot]. Slot 0 holds the child named by action1 and slot 1 the child
        /// named by action2. Each is shown only while its clip plays.
        /// </summary>
        GameObject[,] modelActionItem;

        AnimatorOverrideController[] overrideCtrls;

        Animator[] modelAnimator;

        Action onInitFinishCallback ;

        Action onGameEndCallback;

        ModelAssetItem shadowAsset;

        RenderTexture rtt;

        /// <summary>
        /// Counts finished loads. OnLoadComplete builds the scene when this reaches
        /// modelAssets.Length + 1; the extra load is the shadow asset.
        /// </summary>
        int curLoadCount;

        Vector3[] modelBeginPos;

        Vector3 beginPos;

        Vector3 endPos;

        /// <summary>
        /// Run length in world units. Update compares each runner's travelled distance against it,
        /// both for checkpoints and for the finish.
        /// </summary>
        float distance;

        int maxSpiritCount;

        /// <summary>
        /// These strings are animator state and trigger names. action1 and action2 also name the
        /// prop children looked up on each model and the clip that receives extra events.
        /// </summary>
        public string idle = "idle";
        public string paobu = "paobu";
        public string action1 = "action1";
        public string action2 = "action2";

        /// <summary>
        /// Parsed from '|'-separated config text. BeginGame uses entries 0 and 1 as the minimum and
        /// the exclusive maximum of each runner's checkpoint count.
        /// </summary>
        int[] variableSpeedTime;

        /// <summary>
        /// Entries 0 and 1 bound the random index used to pick each checkpoint's percentage value.
        /// </summary>
        int[] variableSpeedPoint;

        public void Init(Vector3[] begin, Vector3 end,uint catchID, Action onInitFinish)
        {
            // Both speed fields must hold integers separated by '|'. Otherwise int.Parse throws.
            Item_t_spirit_catch item= Config_t_spirit_catch.Singleton.GetConfig(catchID);

            var strArr = item.f_VariableSpeedTime.Split('|');
            variableSpeedTime = new int[strArr.Length];
            for (int i = 0; i < variableSpeedTime.Length; i++)
                variableSpeedTime[i] = int.Parse(strArr[i]);

            strArr = item.f_VariableSpeedPoint.Split('|');
            variableSpeedPoint = new int[strArr.Length];
            for (int i = 0; i < variableSpeedPoint.Length; i++)
                variableSpeedPoint[i] = int.Parse(strArr[i]);


            //计算总长度
            modelBeginPos = new Vector3[begin.Length];
            for (int i = 0; i < begin.Length; i++)
            {
                modelBeginPos[i] = ca.ScreenToWorldPoint(begin[i]);
                modelBeginPos[i].z = modelRoot.position.z;

                // Each pass overwrites beginPos.x, so the last start point's x is the one used for
                // the run length.
                beginPos.x = modelBeginPos[i].x;

                spiritPos[i].position = modelBeginPos[i];
            }

            endPos = ca.ScreenToWorldPoint(end);
            endPos.z = modelRoot.position.z;

            // Copying the end's y and z makes the distance depend only on x. Example: a begin x of
            // -3 and an end x of 5 give a distance of 8.
            beginPos.y = endPos.y;
            beginPos.z = endPos.z;

            distance = Vector3.Distance(beginPos,endPos);

            //按不同屏幕设置
            rtt = RenderTexture.GetTemporary(Screen.width, Screen.height, 24);
            rtt.antiAliasing = 2;
            rtt.filterMode = FilterMode.Bilinear;
            rtt.wrapMode = TextureWrapMode.Clamp;
            ca.targetTexture = rtt;

            // The scene's own light is turned on only when the GUI module has no PlayerManager.
            if (AppInterface.GUIModule.PlayerManager == null)
            {
                lightObj.SetActive(true);
            }
            else
            {
                lightObj.SetActive(false);
            }

            onInitFinishCallback = onInitFinish;

            curLoadCount = 0;
            maxSpiritCount = spiritPos.Length;

            modelAssets = new ModelAssetItem[maxSpiritCount];
            modelAssets[0] = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, "dabai_sports");
            modelAssets[1] = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, "xiaohuli_sports");

            // All three loads share OnLoadComplete as their callback. The scene is built only
            // after every one of them has reported back.
            modelAssets[0].Load(OnLoadComplete);
            modelAssets[1].Load(OnLoadComplete); 

            shadowAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Char, "char_shadow");
            shadowAsset.Load(OnLoadComplete);
        }

        /// <summary>
        /// Valid only after OnLoadComplete has filled modelTrans. An index past the end returns a
        /// zero vector instead of throwing.
        /// </summary>
        public Vector3 GetModelScreenPos(int index)
        {
            if (index < modelTrans.Length)
            {
                return ca.WorldToScreenPoint(modelTrans[index].position);
            }
            return new Vector3();
        }

        #region 加载模型

        void OnLoadComplete()
        {
            curLoadCount++;

            // With two model assets, the build starts on the third callback, whichever order the
            // loads finish in.
            if (curLoadCount == modelAssets.Length + 1)
            {
                modelTrans = new Transform[modelAssets.Length];
                overrideCtrls = new AnimatorOverrideController[modelAssets.Length];
                modelAnimator = new Animator[modelAssets.Length];
                modelActionItem = new GameObject[modelAssets.Length, 2];
                modelMaterials = new Material[modelAssets.Length];

                for (var i = 0; i < modelAssets.Length; i++)
                {
                    var model = Instantiate(modelAssets[i].Prefab) as GameObject;
                    model.name = (i+1).ToString();
                    modelTrans[i] = model.transform;

                    // Parenting and zeroing the local transform puts each model exactly on its
                    // anchor. ResetModelPos restores these same zero values.
                    modelTrans[i].parent = spiritPos[i];
                    modelTrans[i].localPosition = Vector3.zero;
                    modelTrans[i].localRotation = Quaternion.identity;
                    modelTrans[i].localScale = Vector3.one;

                    modelAnimator[i] = model.GetComponent<Animator>();

                    // The handlers receive this index, which tells them whose prop and face to
                    // change.
                    var evt = model.AddComponent<SportsAnimationEvent>();
                    evt.index = i;
                    evt.AnimationBeginCallback = OnAnimationClipBegin;
                    evt.AnimationEndCallback = OnAnimationClipEnd;
                    evt.AnimationRuningCallback = OnAnimationRuning;


                    // Wraps the model's own controller so its clips can be listed and given events
                    // in SetAnimatorEvent.
                    overrideCtrls[i] = new AnimatorOverrideController();
                    overrideCtrls[i].runtimeAnimatorController = modelAnimator[i].runtimeAnimatorController;

                    SetAnimatorEvent(overrideCtrls[i],i);

                    //阴影
                    var spd_unitShadow = Instantiate(shadowAsset.Prefab) as GameObject;
                    // As a child of the model, the shadow follows it during the run. It is scaled
                    // to 0.7.
                    spd_unitShadow.transform.parent = modelTrans[i];
                    spd_unitShadow.transform.localPosition = Vector3.zero;
                    spd_unitShadow.transform.localRotation = Quaternion.identity;
                    spd_unitShadow.transform.localScale = Vector3.one * 0.7f;

                    CommonFunc.SetLayer(model, (int)CameraLayer.UIModel);

                    // Find returns null for a missing child, and .gameObject would then throw.
                    // Each prefab therefore needs children named by action1 and action2.
                    modelActionItem[i, 0] = modelTrans[i].Find(action1).gameObject;
                    modelActionItem[i, 1] = modelTrans[i].Find(action2).gameObject;

                    modelActionItem[i, 0].SetActive(false);
                    modelActionItem[i, 1].SetActive(false);

                    // Only the first SkinnedMeshRenderer in the hierarchy is searched. The first
                    // material whose name ends in "bq" becomes the face material. If none matches,
                    // the slot stays null and SetModelFaceEmotion throws for that model.
                    var tmp =
                        modelTrans[i].GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterials;
                    for (int j = 0; j < tmp.Length; j++)
                    {
                        if (tmp[j].name.EndsWith("bq"))
                        {
                            modelMaterials[i] = tmp[j];
                            break;
                        }
                    }
                }

                // Fires only after every model is built, so the caller can go on to BeginGame.
                if (onInitFinishCallback != null)
                {
                    onInitFinishCallback();
                }
            }
        }

        /// <summary>
        /// Adds events to each clip: "OnAnimBegin" at time 0 and "OnAnimEnd" at the clip's length,
        /// both carrying the clip name. Unity calls the named method on components of the animated
        /// GameObject.
        /// </summary>
        void SetAnimatorEvent(AnimatorOverrideController ctrl, int index)
        {
            var clips = ctrl.animationClips;
            for (int i = 0; i < clips.Length; i++)
            {
                AnimationEvent event1 = new AnimationEvent();
                event1.time = 0;
                event1.functionName = "OnAnimBegin";
                event1.stringParameter = clips[i].name;
                clips[i].AddEvent(event1);

                AnimationEvent event2 = new AnimationEvent();
                event2.time = clips[i].length;
                event2.functionName = "OnAnimEnd";
                event2.stringParameter = clips[i].name;
                clips[i].AddEvent(event2);

                if (index == 0)
                {
                    if (clips[i].name.Equals(action2))
                    {
                        AnimationEvent event3 = new AnimationEvent();
                        event3.time = 0;
                        event3.functionName = "OnAnimRuningEvent";
                        event3.stringParameter = "dabai0";
                        clips[i].AddEvent(event3);

                        AnimationEvent event4 = new AnimationEvent();
                        // For a 3.2 s clip, 3.2 * 5 / 32 = 0.5, so this marker fires half a second
                        // into action2.
                        event4.time = clips[i].length * 5 / 32f;
                        event4.functionName = "OnAnimRuningEvent";
                        event4.stringParameter = "dabai1";
                        clips[i].AddEvent(event4);
                    }
                }
            }
        }

        /// <summary>
        /// For idle and running, the face resets to 0. For action1, the slot 0 prop is shown, with
        /// face 5 on model 0 and face 1 on the others. For action2, the slot 1 prop is shown but
        /// only model 1 sets face 1; model 0's face is timed by the markers handled in
        /// OnAnimationRuning.
        /// </summary>
        void OnAnimationClipBegin(int index,string str)
        {
            if (str.Equals(idle))
            {
                SetModelFaceEmotion(index, 0);
            }
            else if (str.Equals(paobu))
            {
                SetModelFaceEmotion(index, 0);
            }
            else if (str.Equals(action1))
            {
                modelActionItem[index,0].gameObject.SetActive(true);
                if (index == 0)
                {
                    SetModelFaceEmotion(index, 5);
                }
                else
                {
                    SetModelFaceEmotion(index, 1);
                }
            }
            else if (str.Equals(action2))
            {
                modelActionItem[index, 1].gameObject.SetActive(true);
                if (index == 1)
                {
                    SetModelFaceEmotion(index, 1);
                }
            }
        }

        /// <summary>
        /// Hides the prop shown at clip start, so it stays visible only for the clip's length.
        /// </summary>
        void OnAnimationClipEnd(int index,string str)
        {
            if (str.Equals(action1))
            {
                modelActionItem[index, 0].gameObject.SetActive(false);
            }
            else if (str.Equals(action2))
            {
                modelActionItem[index, 1].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only model 0 gets these markers, because SetAnimatorEvent adds them for index 0 alone.
        /// The face is 0 at the clip's start and 3 from the 5/32 mark.
        /// </summary>
        void OnAnimationRuning(int index,string str)
        {
            if (index == 0)
            {
                if (str.Equals("dabai0"))
                {
                    SetModelFaceEmotion(0, 0);
                }
                else if (str.Equals("dabai1"))
                {
                    SetModelFaceEmotion(0, 3);
                }
            }
        }

        /// <summary>
        /// The face sheet is read as four columns. Example: faceIndex 5 gives cell (1, 1),
        /// faceIndex 3 gives (3, 0) and faceIndex 0 gives (0, 0).
        /// </summary>
        void SetModelFaceEmotion(int modelIndex,int faceIndex)
        {
            modelMaterials[modelIndex].SetInt("_CellX", faceIndex % 4);
            modelMaterials[modelIndex].SetInt("_CellY", faceIndex / 4);
        }

        /// <summary>
        /// Must run after OnLoadComplete has built modelTrans. The inner Destroy(gameObject) call
        /// resolves to UnityEngine.Object.Destroy, not to this parameterless method.
        /// </summary>
        public void Destroy()
        {
            ca.targetTexture = null;

            if (rtt != null)
            {
                RenderTexture.ReleaseTemporary(rtt);
                rtt = null;
            }

            for (int i = 0; i < modelTrans.Length; i++)
            {
                Destroy(modelTrans[i].gameObject);
            }

            for (int i = 0; i < modelAssets.Length; i++)
            {
                modelAssets[i].Destroy();
            }
        }


        #endregion

        #region 游戏运转相关


        List<SpiritGameData> listGameData;


        public void BeginGame(int chooseIndex, int chooseRank, Action onGameEnd)
        {
            // Caps the rank at 1, so the chosen model takes slot 0 or 1 of the sorted list. No
            // lower bound is applied.
            chooseRank = chooseRank > 1 ? 1 : chooseRank;
            onGameEndCallback = onGameEnd;

            listGameData = new List<SpiritGameData>();
            //准备数据
            for(int i=0;i<maxSpiritCount;++i)
            {
                // Passing the previous entry's count as the excluded value forces neighbours to
                // differ. With two runners, the counts are therefore always distinct.
                listGameData.Add(new SpiritGameData(variableSpeedTime[0], variableSpeedTime[1],variableSpeedPoint[0],variableSpeedPoint[1], listGameData.Count==0?0: listGameData[listGameData.Count-1].changeSpeedCount));
            }
            //排序
            listGameData.Sort();

            // After the ascending sort, slot 0 has the fewest checkpoints. Runners only move while
            // in paobu, so each action costs running time. Example: counts 3 and 2 sort to [2, 3],
            // and chooseRank 0 gives the chosen model 2 checkpoints.
            listGameData[chooseRank].root = modelTrans[chooseIndex];

            // After the chosen index is removed, the remaining entries fill the other slots in
            // list order.
            var tmpList = new List<int>(CommonFunc.GetRandomSequence(maxSpiritCount));
            tmpList.Remove(chooseIndex);

            var tmpInt = 0;
            for (int i = 0; i < maxSpiritCount; i++)
            {
                if (chooseRank != i)
                {
                    listGameData[i].root = modelTrans[tmpList[tmpInt]];
                    tmpInt++;
                }
            }


            for (int i = 0; i < maxSpiritCount; i++)
            {
                // The start point is recorded here because Update measures progress as
                // straight-line distance from it.
                listGameData[i].beginPos = listGameData[i].root.position;
                listGameData[i].endPos = listGameData[i].root.position + Vector3.forward * distance;

                listGameData[i].anim = listGameData[i].root.GetComponent<Animator>();

                listGameData[i].anim.SetTrigger(paobu);
            }

            // Update does nothing until this flag is set.
            isBeginGame = true;
        }

        public void ResetModelPos()
        {
            for(int i=0;i< modelTrans.Length; i++)
            {
                modelTrans[i].localPosition = Vector3.zero;
                modelTrans[i].localRotation = Quaternion.identity;

                // Uses the literal "idle" rather than the idle field.
                modelTrans[i].GetComponent<Animator>().SetTrigger("idle");

                modelActionItem[i, 0].gameObject.SetActive(false);
                modelActionItem[i, 1].gameObject.SetActive(false);

                SetModelFaceEmotion(i, 0);
            }
        }


        bool  isBeginGame;

        AnimatorStateInfo curAnimatorState;
        public void Update()
        {
            if (isBeginGame)
            {
                for(int i=0;i<maxSpiritCount;++i)
                {
                    //根据数值 判断动画有没有
                    curAnimatorState = listGameData[i].anim.GetCurrentAnimatorStateInfo(0);
                    if (curAnimatorState.IsName(paobu))
                    {
                        // Translate works in local space by default, so the model moves along its
                        // own forward. With nowSpeed 1, it covers 0.1 units per second.
                        listGameData[i].root.Translate(Vector3.forward * listGameData[i].nowSpeed * 0.1f * Time.deltaTime);

                        var tmpMoveDistance = Vector3.Distance(listGameData[i].root.position, listGameData[i].beginPos);

                        // A checkpoint fires when the travelled percentage reaches its pos.
                        // Example: distance 8 and 3.3 moved gives 41.25, which passes a pos of 40
                        // and triggers action1 or action2. At most one checkpoint fires per frame.
                        if(listGameData[i].nextData!=null)
                        if (tmpMoveDistance / distance * 100 >= listGameData[i].nextData.pos)
                        {
                            listGameData[i].anim.SetTrigger(string.Format("action{0}", listGameData[i].nextData.actionType));

                            listGameData[i].GetNextData();
                        }

                        // The first runner to cover the full distance stops the race for everyone.
                        if (tmpMoveDistance>=distance)
                        {
                            EndGame();
                            //游戏结束回调
                            if (onGameEndCallback != null)
                            {
                                onGameEndCallback();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the flag that Update checks and sends every runner back to idle.
        /// </summary>
        void EndGame()
        {
            isBeginGame = false;
            for (int i = 0; i < maxSpiritCount; ++i)
            {
                listGameData[i].anim.SetTrigger(idle);
            }
        }

        #endregion
    }


    /// <summary>
    /// Holds one runner's checkpoint plan. Comparing by checkpoint count lets List.Sort order
    /// runners from fewest to most.
    /// </summary>
    public class SpiritGameData : IComparable<SpiritGameData>
    {
        public int changeSpeedCount;
        public float nowSpeed  = 1;
        public float score;

        public Queue<ChangeSpeedData> queue = new Queue<ChangeSpeedData>();
        public ChangeSpeedData nextData;

        public Transform root;
        public Animator anim;

        public Vector3 endPos;
        public Vector3 beginPos;

        float originSpeedRatio = 1;

        public SpiritGameData(int minCount, int maxCount,int minPoint,int maxPoint,int exCount)
        {
            do
            {
                // Random.Range with ints excludes the maximum. The draw repeats until it differs
                // from exCount.
                changeSpeedCount = UnityEngine.Random.Range(minCount, maxCount);
            }
            while (changeSpeedCount == exCount);

            var rangeArr = CommonFunc.GetRandomSequence(100);

            var tmpList= new List<int>();
            for (int i = 0; i < changeSpeedCount; i++)
            {
                // Each checkpoint is an entry of the random sequence at an index in [minPoint,
                // maxPoint). Values may repeat.
                tmpList.Add(rangeArr[UnityEngine.Random.Range(minPoint, maxPoint)]);
            }
            // Sorting makes the queue yield checkpoints in order of distance. This matters because
            // Update only checks the single nextData.
            tmpList.Sort();

            for (int i = 0; i < changeSpeedCount; i++)
            {
                var tmpData = new ChangeSpeedData();
                tmpData.pos = tmpList[i];
                // Range(1, 3) gives 1 or 2, which matches the action1 and action2 trigger names.
                tmpData.actionType = (byte)UnityEngine.Random.Range(1,3);

                queue.Enqueue(tmpData);
            }
            // Primes nextData. With zero checkpoints it stays null, and Update never triggers an
            // action.
            GetNextData();
        }

        public void GetNextData()
        {
            if (queue.Count > 0)
            {
                nextData = queue.Dequeue();
            }
            else
            {
                nextData = null;
            }
        }

        public int CompareTo(SpiritGameData a)
        {
            return changeSpeedCount.CompareTo(a.changeSpeedCount);
        }
    }



    public class ChangeSpeedData
    {
        /// <summary>
        /// Threshold in percent of the run distance, compared in Update.
        /// </summary>
        public float pos;
        public byte actionType;
    }
}
