/*
 * Loads one fish model for each entry of a fish dictionary, instantiates each prefab with an
 * AquariumFishCtrl attached, and calls a completion callback once every load has reported back.
 * Init takes the dictionary from the client fish singleton, while InitOther takes a
 * caller-supplied dictionary and family id; both then run the same loading path. Food objects
 * given to AddFood start above the fish with the lowest hunger value and sink each frame until
 * they pass a bottom Y or are eaten through HaveEat. OnDispose releases model assets, fish and
 * food together.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Common;

namespace Aquarium
{
    public class AquariumCtrl : MonoBehaviour
    {
        /// <summary>
        /// Every ModelAssetItem created for a fish is kept here so that OnDispose can destroy the
        /// loaded assets later.
        /// </summary>
        private List<ModelAssetItem> modeAssets = new List<ModelAssetItem>();
        //完整的鱼类信息
        public List<AquariumFishCtrl> allFishObj = new List<AquariumFishCtrl>();
        /// <summary>
        /// Its Count is the number of load callbacks that LoadCallBack waits for before it signals
        /// completion.
        /// </summary>
        public Dictionary<long, JallaRa.FishInfo> fishDir = new Dictionary<long, JallaRa.FishInfo>();
        //所有食物的集合
        private float foodSpeed = 0.5f;
        public List<GameObject> foodObjs = new List<GameObject>();
        GameObject parent;
        //食物下落结束的Y轴
        float yEnd = -360;
        //食物下落开始的Y轴
        float yStart = 460;

        /// <summary>
        /// Called once when every fish in the dictionary has loaded, or at once when the dictionary
        /// is empty.
        /// </summary>
        private Action LoadComplete;

        [HideInInspector]
        public uint familyID;
        public void Init(GameObject _parent, Action loadComplete)
        {
            parent = _parent;
            LoadComplete = loadComplete;
            fishDir = JallaRa.Network.Utility.CSingleton<ClientData.ClientFish>.Singleton.myAquariumFishDir;
            LoadAllFishMode();
        }

        public void InitOther(GameObject _parent,Dictionary<long,JallaRa.FishInfo> dir,uint _id, Action loadComplete)
        {
            parent = _parent;
            fishDir = dir;
            LoadComplete = loadComplete;
            familyID = _id;
            LoadAllFishMode();
        }
        /// <summary>
        /// LoadCallBack increments this once for each finished fish load and compares it with
        /// fishDir.Count.
        /// </summary>
        int loadCount;
        void LoadAllFishMode()
        {
            // An empty dictionary produces no load callbacks, so completion is signalled here
            // directly and the loop below does nothing.
            if(fishDir.Count == 0)
                LoadComplete();
            foreach (KeyValuePair<long,JallaRa.FishInfo> item in fishDir)
            {
                uint fish_id = item.Value.m_nFishType;
                string modelName = Config_t_fishing_handbook.Singleton.GetConfig(fish_id).f_Fish_Res;
                ModelAssetItem modeAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, modelName);
                modeAssets.Add(modeAsset);
                // Loading finishes asynchronously, and each callback uses the item and modeAsset
                // from its own iteration.
                modeAsset.Load(() =>
                {
                    GameObject go = GameObject.Instantiate(modeAsset.Prefab) as GameObject;
                    AquariumFishCtrl aCtrl = go.AddComponent<AquariumFishCtrl>();
                    aCtrl.Init(this, parent, item.Value);
                    allFishObj.Add(aCtrl);
                    LoadCallBack();
                });
            }
        }

        /// <summary>
        /// With three fish in fishDir, LoadComplete fires on the third callback, when loadCount
        /// reaches 3, whatever order the loads finish in.
        /// </summary>
        void LoadCallBack()
        {
            loadCount++;
            if (loadCount == fishDir.Count)
                LoadComplete();
        }

        void Update()
        {
            if(foodObjs.Count > 0)
            {
                // Iterates backwards so that removing the current element does not shift the
                // indices still to be visited.
                for (int i = foodObjs.Count-1; i >= 0; i--)
                {
                    if(foodObjs != null)
                    {
                        // Food whose local Y has passed below yEnd (-360) is destroyed and dropped
                        // from the list; any other food keeps sinking.
                        if (foodObjs[i].transform.localPosition.y < yEnd)
                        {
                            Destroy(foodObjs[i]);
                            foodObjs.Remove(foodObjs[i]);
                        }
                        else
                        {
                            foodObjs[i].transform.Translate(Vector3.down * foodSpeed * Time.deltaTime, Space.World);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads and spawns a single fish outside the initial batch, binds it to the given card,
        /// and shows either the player's own info or the friend info for familyID. isComplete runs
        /// after the fish is added to allFishObj, and loadCount is not touched.
        /// </summary>
        public void AddFish(JallaRa.FishInfo info,Modules.UI.UI_Aquarium_FishOpObj card,bool isSelf,Action isComplete)
        {
            string modelName = Config_t_fishing_handbook.Singleton.GetConfig(info.m_nFishType).f_Fish_Res;
            ModelAssetItem modeAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, modelName);
            modeAssets.Add(modeAsset);
            modeAsset.Load(() =>
            {
                GameObject go = GameObject.Instantiate(modeAsset.Prefab) as GameObject;
                AquariumFishCtrl aCtrl = go.AddComponent<AquariumFishCtrl>();
                aCtrl.Init(this, parent, info);
                card.Init(aCtrl);
                if (isSelf)
                    card.ShowSelfMess();
                else
                    card.ShowFriendFishMess(familyID);
                allFishObj.Add(aCtrl);
                isComplete();
            });
        }

        public void DelFish(long id)
        {
            // Matches the first fish whose m_nFishID equals id; if the id is unknown, nothing
            // happens.
            AquariumFishCtrl aCtrl = allFishObj.Find((x) => { return x.fishInfo.m_nFishID == id; });
            if (aCtrl != null)
            {
                aCtrl.UICtrl.DestroySelf();
                GameObject.Destroy(aCtrl.gameObject);
                allFishObj.Remove(aCtrl);
            }
        }

        public void AddFood(GameObject obj)
        {
            // The object is registered before it is positioned, so Update moves it from the start
            // position on the next frame.
            foodObjs.Add(obj);
            obj.transform.localPosition = GetFoodStartPos();
        }

        /// <summary>
        /// Returns the X of the fish with the smallest m_nHungary below 200, at height yStart. For
        /// example, hunger values 80, 30, 30 give the X of the second fish, because ties keep the
        /// first one found; with no fish, or none below 200, X stays 0.
        /// </summary>
        Vector3 GetFoodStartPos()
        {
            byte hungry = 200;
            float x = 0;
            for (int i = 0; i < allFishObj.Count; i++)
            {
                if (allFishObj[i].fishInfo.m_nHungary< hungry)
                {
                    hungry = allFishObj[i].fishInfo.m_nHungary;
                    x = allFishObj[i].transform.localPosition.x;
                }
            }
            return new Vector3(x, yStart, 0);
        }

        public void HaveEat(GameObject fo)
        {
            // Objects not in foodObjs are ignored; DestroyImmediate removes the object at once
            // rather than at the end of the frame.
            if (foodObjs.Contains(fo))
            {
                DestroyImmediate(fo);
                foodObjs.Remove(fo);
            }
        }

        /// <summary>
        /// Releases assets first, then the fish objects, then the food, and clears each list so no
        /// destroyed references are left behind.
        /// </summary>
        public void OnDispose()
        {
            if (modeAssets.Count > 0)
            {
                for (int i = 0; i < modeAssets.Count; i++)
                {
                    modeAssets[i].Destroy();
                    modeAssets[i] = null;
                }
                modeAssets.Clear();
            }

            for (int i = 0; i < allFishObj.Count; i++)
                Destroy(allFishObj[i].gameObject);
            allFishObj.Clear();

            for (int i = 0; i < foodObjs.Count; i++)
                Destroy(foodObjs[i]);
            foodObjs.Clear();
        }

    }
}
