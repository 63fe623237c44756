/*
 * Stages the group-combination scene by requesting player info for every member of the current
 * group. Once the base readiness gate opens, it builds one Player per entry in the client's
 * other-player data, parents each under the stage root and loops its post animation. Listeners
 * added in Start feed response counts back to the base class and rerun the character cycle on
 * refresh notices; Dispose removes them. The stage camera and its Animation come from the loaded
 * stage, and the Guider object is built as the last load step.
 */
using ClientData;
using Common;
using Common.Messenger;
using NewPlayer;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public sealed class IdolCombinationController : IdolStageController
    {
        /// <summary>
        /// Guider prefab asset; LoadOther creates and loads it only while this is still null.
        /// </summary>
        private ModelAssetItem assetDabai = null;
        public override void Start(ParamIdolStage param)
        {
            base.Start(param);
            // Each member-info response raises the base response counter; it is registered before
            // the requests below go out.
            Messenger.AddListener("MsgGetCombinationOtherPlayerDataRes", GetOtherPlayerDataRes);
            Messenger.AddListener("Notify_idolRefreshCharacterCount", RefreshAllCharacter);
            // Runs after base.Start has started the load coroutine, which waits until the response
            // count reaches the member count set here.
            GetOtherPlayerData();
        }

        public override void RefreshAllCharacter()
        {
            base.RefreshAllCharacter();
            // The base call resets the counters and starts a coroutine waiting for readiness; the
            // requests sent here then refill that gate.
            GetOtherPlayerData();
        }

        protected override void GetOtherPlayerData()
        {
            base.GetOtherPlayerData();
            // Without a group there is nothing to fetch, so the gate opens at once and loading
            // goes on with no characters.
            if (CSingleton<ClientIdol>.Singleton.IsHadGroup)
            {
                // Expected response count; for example, 3 members means the third response sets
                // isReadyAllOtherPlayerData.
                otherPlayerDataTatalCount = CSingleton<ClientIdol>.Singleton.groupInfo.currentMemberCount;
                List<ClientIdolMemberInfo> list = CSingleton<ClientIdol>.Singleton.groupInfo.GetMemberList();
                for (int i = 0, count = list.Count; i < count; i++)
                {
                    CSingleton<ClientIdol>.Singleton.GetOtherPlayerInfoById(list[i].roleId);
                }
            }
            else
            {
                isReadyAllOtherPlayerData = true;
            }
        }

        protected override void LoadStageComplete()
        {
            base.LoadStageComplete();
            if (null == StageCamera)
            {
                // Only searched when no camera is set yet, by child name on the newly instantiated
                // stage root.
                var tagetTrans = modelRoot.transform.Find("Camera_ouxiang_tonggao");
                var taget = null != tagetTrans ? tagetTrans.gameObject : null;
                if (null != taget)
                {
                    StageCamera = taget.GetComponent<Camera>();
                }
                if (null != StageCamera && null == StageCamAni)
                {
                    StageCamAni = StageCamera.GetComponent<Animation>();
                }
            }
        }

        protected override void LoadCharacter()
        {
            // Old entries are disposed and removed first because this runs again on every refresh,
            // and Dictionary.Add throws on a key already present.
            foreach (KeyValuePair<uint, ClientData.IdolPlayerData> item in dicAllIdolPlayerData)
            {
                item.Value.Dispose();
            }
            dicAllIdolPlayerData.Clear();

            loadCharacterTotalCount = CSingleton<ClientIdol>.Singleton.dicOtherPlayerData.Count;
            foreach (KeyValuePair<uint, IdolCombinationData> item in CSingleton<ClientIdol>.Singleton.dicOtherPlayerData)
            {
                List<string> victoryAnimList = new List<string>();
                victoryAnimList.Clear();
                victoryAnimList.Add("daiji");
                // 分割装备数据
                List<ClientData.ClientItemData> equips = new List<ClientData.ClientItemData>();
                CSingleton<ClientItem>.Singleton.IdolCombinationSplitClothList(item.Value.equip, ref equips);
                Player player = new Player(item.Value.modelId, victoryAnimList);
                IdolPlayerData data = new IdolPlayerData();
                data.character = player;
                data.postAniName = CSingleton<ClientIdol>.Singleton.GetGetCombinationPostNameByRoleId(item.Key);
                dicAllIdolPlayerData.Add(item.Key, data);
                List<uint> ls = new List<uint>();
                for (int i = 0; i < equips.Count; i++)
                {
                    ls.Add(equips[i].ItemID);
                }
                // LoadCharacterComplete is the callback, so each finished model counts one toward
                // loadCharacterTotalCount.
                player.BeginLoad(LoadCharacterComplete, ls);
            }
        }

        protected override void LoadCharacterComplete()
        {
            base.LoadCharacterComplete();
            // True only after the last model reports, so PlayAnim starts once per load cycle.
            if (isLoadCharacterComplete)
            {
                GameDefine.Mono.StartCoroutine(PlayAnim());
            }
        }

        IEnumerator PlayAnim()
        {
            yield return new WaitForSeconds(0.5f);
            foreach (KeyValuePair<uint, IdolPlayerData> item in dicAllIdolPlayerData)
            {
                item.Value.character.transform.parent = modelRoot.transform;
                item.Value.character.transform.localPosition = new Vector3(0f, 0.07f, 0f);
                item.Value.character.transform.localScale = Vector3.one;
                item.Value.character.PlayLoopAnim(item.Value.postAniName);
            }
        }

        protected override void LoadOther()
        {
            if (null == assetDabai)
            {
                assetDabai = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, "dabai");
                assetDabai.Load(LoadOtherComplete);
            }
        }

        protected override void LoadOtherComplete()
        {
            // Parks the Guider object at an offset that ResetCamAnimation also restores. The base
            // call that sets isLoadOtherComplete comes last, so Dabai exists before the loader
            // resumes.
            DabaiObj = (GameObject)GameObject.Instantiate(assetDabai.Prefab);
            DabaiObj.transform.parent = modelRoot.transform;
            NGUITools.SetLayer(DabaiObj, (int)CameraLayer.Default);
            DabaiObj.transform.localPosition = new Vector3(1000, 1000, 1000);
            DabaiObj.transform.rotation = Quaternion.identity;
            Dabai = DabaiObj.AddComponent<Guider>();
            base.LoadOtherComplete();
        }

        public override void Dispose()
        {
            base.Dispose();
            // Removes the two listeners added in Start; RegisterMessage is not overridden here, so
            // the base UnRegisterMessage does not cover them.
            Messenger.RemoveListener("MsgGetCombinationOtherPlayerDataRes", GetOtherPlayerDataRes);
            Messenger.RemoveListener("Notify_idolRefreshCharacterCount", RefreshAllCharacter);
        }
    }
}
