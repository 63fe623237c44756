/*
 * Stages the throne scene by requesting player info for each throne group member and building a
 * Player for each returned entry. It copies the role's name, levels, VIP and group details into
 * IdolPlayerData, and once all models have loaded it poses each one by its rank. The camera found
 * on the stage serves both the top UI and chair screen positions.
 */
using System.Collections.Generic;
using Common;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;
using NewPlayer;
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public sealed class IdolThroneController : IdolStageController
    {
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Added here because the base Start calls RegisterMessage before GetOtherPlayerData
            // sends requests; removed through UnRegisterMessage in the base Dispose.
            Messenger.AddListener("MsgGetCombinationOtherPlayerDataRes", GetOtherPlayerDataRes);
        }

        public override void UnRegisterMessage()
        {
            base.UnRegisterMessage();
            Messenger.RemoveListener("MsgGetCombinationOtherPlayerDataRes", GetOtherPlayerDataRes);
        }

        public override void Start(ParamIdolStage param)
        {
            base.Start(param);
            GetOtherPlayerData();
        }

        /// <summary>
        /// Format for chair child paths; index 2 gives Chair/Chair_2.
        /// </summary>
        string tmpChairPath = "Chair/Chair_{0}";


        protected override void GetOtherPlayerData()
        {
            // Expected response count; for example, 5 members means the fifth response opens the
            // base readiness gate.
            otherPlayerDataTatalCount = CSingleton<ClientIdol>.Singleton.throneInfo.m_groupInfo.memberList.Count;
            if (otherPlayerDataTatalCount > 0)
            {
                base.GetOtherPlayerData();
                List<IdolMemberInfo> list = CSingleton<ClientIdol>.Singleton.throneInfo.m_groupInfo.memberList;
                for (int i = 0, count = list.Count; i < count; i++)
                {
                    CSingleton<ClientIdol>.Singleton.GetOtherPlayerInfoById(list[i].roleId);
                }
            }
            else
            {
                // With no members, nothing is requested, so the gate opens at once and
                // LoadCharacter takes its empty branch.
                otherPlayerDataCount = 0;
                isReadyAllOtherPlayerData = true;
            }
        }

        protected override void LoadCharacter()
        {
            // The camera is set here, after the stage root exists and before AsyncLoadModel
            // reaches ShowTopUI.
            Transform cTrans = modelRoot.transform.Find("Camera");
            GameObject c = null != cTrans ? cTrans.gameObject : null;
            if (null != c)
            {
                StageCamera = c.GetComponent<Camera>();
            }
            if (otherPlayerDataTatalCount > 0)
            {
                loadCharacterTotalCount = CSingleton<ClientIdol>.Singleton.dicOtherPlayerData.Count;
                foreach (KeyValuePair<uint, IdolCombinationData> item in CSingleton<ClientIdol>.Singleton.dicOtherPlayerData)
                {
                    List<string> victoryAnimList = new List<string>();
                    // 分割装备数据
                    List<ClientItemData> equips = new List<ClientItemData>();
                    CSingleton<ClientItem>.Singleton.IdolCombinationSplitClothList(item.Value.equip, ref equips);
                    Player player = new Player(item.Value.modelId, victoryAnimList);
                    IdolPlayerData data = new IdolPlayerData();
                    data.roleId = item.Key;
                    data.roleName = item.Value.roleName;
                    data.roleLevel = item.Value.roleLevel;
                    data.vipLevel = item.Value.vipLevel;
                    data.isHideVIP = item.Value.isHideVIP;
                    data.danceGroupName = item.Value.danceGroupName;
                    data.roleSex = item.Value.sexType;
                    data.character = player;
                    // Rank is read from throneInfo by role id and later passed to
                    // PlayIdolThroneAnim.
                    data.order = (uint)CSingleton<ClientIdol>.Singleton.throneInfo.m_DicRoleRank[item.Key];
                    data.nameColorChange = item.Value.nameColorChange;
                    dicAllIdolPlayerData.Add(item.Key, data);
                    List<uint> ls = new List<uint>();
                    for (int i = 0; i < equips.Count; i++)
                    {
                        ls.Add(equips[i].ItemID);
                    }
                    // Each model's load reports to LoadCharacterComplete and is counted against
                    // loadCharacterTotalCount.
                    player.BeginLoad(LoadCharacterComplete, ls);
                }


            }
            else
            {
                // No members means no callbacks will arrive, so the step is marked done directly.
                isLoadCharacterComplete = true;
            }
        }

        protected override void LoadCharacterComplete()
        {
            base.LoadCharacterComplete();
            // The posing loop runs once, after the last model reports.
            if (isLoadCharacterComplete)
            {
                Dictionary<uint, ClientData.IdolPlayerData>.Enumerator it = dicAllIdolPlayerData.GetEnumerator();
             
                while (it.MoveNext())
                {
                    // All models share the root origin and unit scale; only the order passed to
                    // PlayIdolThroneAnim differs per model.
                    it.Current.Value.character.transform.parent = modelRoot.transform;
                    it.Current.Value.character.transform.localPosition = Vector3.zero;
                    it.Current.Value.character.transform.localScale = Vector3.one;
                    it.Current.Value.character.IsUseCharacterEmotion = true;
                    it.Current.Value.character.PlayIdolThroneAnim(it.Current.Value.order);
                }
                
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override Vector3 GetChairScreenPosByIndex(int index)
        {
            // Needs a loaded stage because modelRoot is dereferenced; returns zero when the chair
            // child or the camera is missing.
            Transform child = modelRoot.transform.Find(string.Format(tmpChairPath, index.ToString()));
            if (null != child && null != StageCamera)
            {
                return StageCamera.WorldToScreenPoint(child.position);
            }
            return Vector3.zero;
        }
    }
}
