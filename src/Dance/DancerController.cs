/*
 * Wraps one dance-room participant, which is either a full character (Player) or a baby model, and
 * gives the dance scene one surface over whichever was loaded. A controller is built from room
 * data. InitModel then picks the model kind and starts its asynchronous load. When loading ends, a
 * finish handler attaches the overhead billboard UI, applies any spirit-skill look, and then calls
 * the caller's callback. The bone, transform and animation accessors prefer the baby whenever it
 * exists. Update and Destroy forward to the model, to the dance animation controller and to the
 * billboard UI, and Destroy returns that UI to the shared billboard pool.
 */
using NewPlayer;
using System;
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using Common;
using Modules.UI;
using JallaRa;
using JallaRa.Network.Utility;
using static Common.AppInterface;

namespace Dance
{
    /// <summary>
    /// 跳舞状态控制器
    /// </summary>
    public class DancerController
    {
        public Player player; //角色
        public Baby.Baby baby;  //宝宝
        /// <summary>
        /// Not assigned in this class. BeginDance uses it without a null check, so it must be set
        /// before that call.
        /// </summary>
        public DanceAnim.DanceAnimController playerDanceCtrl; //控制器
        /// <summary>
        /// Room data this dancer was built from. The one-argument constructor overwrites its
        /// equipment list when the dancer is an NPC.
        /// </summary>
        public ClientData.RoomPlayerData playerData;

        //头顶UI
        Modules.UI.UI_Billboard_CharacterTop playerTopUI;
        /// <summary>
        /// The baby and player billboards are created in their load-finished handlers, then
        /// recycled and nulled in Destroy.
        /// </summary>
        Modules.UI.UI_Billboard_Baby babyTopUI;
        Modules.UI.UI_Spirit_Battle_HpBuff playerTopHpUI;

        /// <summary>
        /// Stored by InitModel and invoked at the end of whichever load-finished handler runs.
        /// </summary>
        Action loadCallback;
        /// <summary>
        /// Set only by the two-argument constructor. When it is non-empty, InitModel builds the
        /// Player from this resource name instead of from the model index.
        /// </summary>
        string modeResName;

        /// <summary>
        /// Static, so it is shared by every instance. It maps a dance one-shot animation name to
        /// the clip the baby plays. Names not in the map are skipped for the baby.
        /// </summary>
        private static Dictionary<string, string> babyOnceAnim = new Dictionary<string, string>();

        /// <summary>
        /// Chooses by the IsBabyModel flag rather than by null checks, so before InitModel it
        /// returns the still-null player.
        /// </summary>
        public IDancerController DancerCtrl
        {
            get
            {
                if (IsBabyModel)
                {
                    return baby;
                }
                else
                {
                    return player;
                }
            }
        }

        //模型根节点
        public Transform ModelTrans
        {
            // Baby is checked before player here and in the bone accessors below. All of them
            // return null until a model has been created.
            get
            {
                if (baby != null)
                {
                    return baby.transform;
                }
                else if (player != null)
                {
                    return player.transform;
                }
                return null;
            }
        }

        public Animation ModelAnim
        {
            get
            {
                if (baby != null)
                {
                    return baby.BabyAnim;
                }
                else if (player != null)
                {
                    return player.CharacterAim;
                }
                return null;
            }
        }

        //底部挂点
        public Transform BoneFoot
        {
            get
            {
                if (baby != null)
                {
                    return baby.GetFootBone();
                }
                else if (player != null)
                {
                    return player.FootTrans;
                }
                return null;
            }
        }

        //根节点
        public Transform BoneRoot
        {
            get
            {
                if (baby != null)
                {
                    // The baby looks the root bone up by name, while Player exposes it as a field.
                    return baby.GetBone("Bip001");
                }
                else if (player != null)
                {
                    return player.Bip001;
                }
                return null;
            }
        }

        //头部挂点
        public Transform BoneHead
        {
            get
            {
                if (baby != null)
                {
                    return baby.GetHeadTopBone();
                }
                else if (player != null)
                {
                    return player.BipHead;
                }
                return null;
            }
        }

        /// <summary>
        /// Set by InitModel and fixed for that model's lifetime.
        /// </summary>
        public bool IsBabyModel { get; private set; }

        public DancerController(RoomPlayerData data)
        {
            playerData = data;
            // Runs only in this constructor. A dancer made from a resource name keeps its
            // equipment list unchanged.
            SetNpcModeCloth();
        }

        private void SetNpcModeCloth() 
        {
            if (playerData.isNpc)
            {
                var arr = Config_t_dance_partner.Singleton.Array;
                // Picks a random partner config ID. The int overload of Random.Range excludes its
                // maximum. With 10 entries it returns 1..5, which gives IDs 1,3,5,7,9 for boys and
                // 2,4,6,8,10 otherwise. With 9 entries the top ID is 8, so the ninth ID is never
                // chosen.
                int npcId = playerData.sextype == Sex_Type.Boy
                    ? (int) (UnityEngine.Random.Range(1, arr.Length / 2 + 1))*2 - 1
                    : (int) (UnityEngine.Random.Range(1, arr.Length / 2 + 1))*2;
                // The list is cleared, then refilled from the fashion string split on '|'. Each
                // piece goes through uint.Parse, which throws on an empty or non-numeric piece.
                playerData.equipIdList.Clear();
                string[] equip = Config_t_dance_partner.Singleton.GetConfig((uint)npcId).f_Fashion.Split('|');
                for (int i = 0; i < equip.Length; i++)
                {
                    playerData.equipIdList.Add(uint.Parse(equip[i]));
                }
            }
        }

        public DancerController(RoomPlayerData data, string modeRes)
        {
            playerData = data;
            modeResName = modeRes;
        }

        /// <summary>
        /// A baby model is built only when the caller allows baby dancing and the room data reports
        /// baby view. Every other case builds a Player.
        /// </summary>
        public void InitModel(List<string> dancerAnimList, Action callback, bool canBabyDance = false)
        {
            loadCallback = callback;

            //baby model
            if (canBabyDance && playerData.IsBabyView)
            {
                IsBabyModel = true;
                baby = new Baby.Baby(playerData.roomBaby.m_nModelID, playerData.roleId);
                baby.IsOpenOptimize = JallaRa.Network.Utility.CSingleton<ClientSetting>.Singleton.IsOpenClothOptimize;
                baby.BeginLoad(playerData.roomBaby.m_listCothType,OnLoadBabyFinished);

                // Because the map is static, it is filled only by the first baby load and reused
                // afterwards.
                if (babyOnceAnim.Count == 0)
                {
                    babyOnceAnim["xm_shengli"] = "child_shengli";
                    babyOnceAnim["shibai"] = "child_shibai";
                    babyOnceAnim["Child_xuanmei"] = "Child_xuanmei";
                    babyOnceAnim["zhuhe"] = "Child_zhuhe";
                }
            }
            else //formal model
            {
                IsBabyModel = false;

                if (string.IsNullOrEmpty(modeResName))
                {
                    player = new Player(playerData.modelIndex, dancerAnimList);
                }
                else
                {
                    player = new Player(modeResName, playerData.sextype, dancerAnimList, true);
                }
                player.IsOpenOptimize = JallaRa.Network.Utility.CSingleton<ClientSetting>.Singleton.IsOpenClothOptimize;
                // The local player's outfit comes from its currently equipped cloth group, not
                // from playerData.equipIdList.
                if (playerData.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    // The handler is attached before BeginLoad, whose loads may finish at once; it
                    // removes itself on first call, so repeated loads do not stack calls.
                    player.LoadPutOnFinish += OnLoadPlayerFinished;
                    player.BeginLoad(null, CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedClothByID(), true, null);
                }
                else
                {
                    // For other players, each equipped item is paired with its discolor data from
                    // the room data.
                    List<DiscolorCustomData> dcListCus = new List<DiscolorCustomData>();
                    foreach (var i in playerData.equipIdList)
                    {
                        DiscolorCustomData dccTemp = new DiscolorCustomData();
                        dccTemp.itemId = i;
                        ItemDiscolor itemDiscolor;
                        if (playerData.equipDiscolors.TryGetValue(i, out itemDiscolor))
                        {
                            dccTemp.discolor = itemDiscolor;
                        }
                        else
                        {
                            // An item without discolor data is still added, keeping the default
                            // discolor of a new DiscolorCustomData.
                            UnityEngine.Debug.LogWarning("can not find discolor data");
                        }
                        dcListCus.Add(dccTemp);
                        
                    }
                    player.LoadPutOnFinish += OnLoadPlayerFinished;
                    player.BeginLoad(null, dcListCus, true, null);
                }
                
            }
        }

        void OnLoadPlayerFinished()
        {
            // Unsubscribes first so that a later load on the same Player cannot run this handler
            // again.
            player.LoadPutOnFinish -= OnLoadPlayerFinished;

            // 玩家头顶名字UI
            if (!string.IsNullOrEmpty(playerData.roleName))
            {
                playerTopUI = Common.AppInterface.GUIModule.BillboardUI.GetCharacterTopUI(player.BipHead, Common.AppInterface.DanceModule.DanceLogic.DanceCamera);
                playerTopUI.Show(new CharacterTopParam(playerData.roleId, playerData.sextype, playerData.roleName, playerData.roleLevel, playerData.vipLevel, playerData.isHideVip, playerData.danceGroupId, 
                                                        playerData.danceGroupName, playerData.titleId, 0,playerData.nameColorChange));
            }

            // 当前玩家精灵技能
            if (playerData.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                if (CSingleton<ClientSpirit>.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.Illusion))
                {
                    player.SpiritBeginIllusion();
                }
                else if (CSingleton<ClientSpirit>.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.Zoarium))
                {
                    // The Zoarium costume set is chosen by the dancer's sex and copied into a new
                    // list for loading.
                    uint[] cloths = playerData.sextype == ClientData.Sex_Type.Boy
                        ? CSingleton<ClientSpirit>.Singleton.LeadingSpirit.Config.ClothArrayM
                        : CSingleton<ClientSpirit>.Singleton.LeadingSpirit.Config.ClothArrayF;
                    player.LoadAndPutOnCostume(new List<uint>(cloths));
                }
            }
            else //其他玩家精灵技能
            {
                if (playerData.IsUseSpriteSkill(eSpiritSkillType.Illusion))
                {
                    player.SpiritBeginIllusion();
                }
                else if (playerData.IsUseSpriteSkill(eSpiritSkillType.Zoarium))
                {
                    uint[] cloths = playerData.sextype == ClientData.Sex_Type.Boy
                        ? playerData.leadingSpirit.Config.ClothArrayM
                        : playerData.leadingSpirit.Config.ClothArrayF;
                    player.LoadAndPutOnCostume(new List<uint>(cloths));
                }
            }

            // Runs after the billboard and spirit look are set, so the caller sees a fully dressed
            // model.
            if (loadCallback != null)
            {
                loadCallback();
            }
        }

        void OnLoadBabyFinished(uint roleID)
        {
            // The vehicle costume is taken off before the billboard is shown. The billboard shows
            // the baby's name and switches to baby view labelled with the owner's role name.
            baby.PutOffOneCostume(ClientData.ItemCloth_3rdType.Vehicle);
            babyTopUI = Common.AppInterface.GUIModule.BillboardUI.GetBabyTopUI(baby.GetHeadTopBone(), Common.AppInterface.DanceModule.DanceLogic.DanceCamera);
            babyTopUI.Show(playerData.roomBaby.m_strName, baby.BabySex);
            babyTopUI.UsingBabyView(true, playerData.roleName);

            if (loadCallback != null)
            {
                loadCallback();
            }
        }

        /// <summary>
        /// 开始Dance
        /// </summary>
        public void BeginDance()
        {
            playerDanceCtrl.BeginDance();
        }

        /// <summary>
        /// When both models exist, both play the animation. The baby plays the mapped clip, and
        /// only if the name is in babyOnceAnim.
        /// </summary>
        public void PlayDanceOnceAnim(string animName)
        {
            if (player != null)
            {
                player.PlayDanceOnceAnim(animName);
            }
            if (baby != null && babyOnceAnim.ContainsKey(animName))
            {
                baby.PlayOnceAnim(babyOnceAnim[animName]);
            }
        }

        /// <summary>
        /// Loop animations go only to the Player, so a baby model ignores this call.
        /// </summary>
        public void PlayModelLoopAnim(string animName, float? holdTime = null)
        {
            if (player != null)
            {
                player.PlayLoopAnim(animName, holdTime);
            }
        }

        /// <summary>
        /// 更改头顶摄像机
        /// </summary>
        /// <param name="targetCa"></param>
        public void ChangeTopUICamera(Camera targetCa)
        {
            // Only the player's name billboard is retargeted. The baby billboard keeps the camera
            // it was created with.
            if (playerTopUI != null)
            {
                playerTopUI.FollowPos.targetCa = targetCa;
            }
        }

        /// <summary>
        /// The player billboard's optimize mode follows the player's. There is no matching call for
        /// the baby billboard.
        /// </summary>
        public void SwitchOptimize(bool isOpen)
        {
            if (player != null)
            {
                player.SwitchOptimize(isOpen);
                if (playerTopUI != null)
                {
                    playerTopUI.SwithOptimize(isOpen);
                }
            }

            if (baby != null)
            {
                baby.SwitchOptimize(isOpen);
            }
        }

        /// <summary>
        /// 动作丢失
        /// </summary>
        public void SuspendToDanceMiss()
        {
            // Each branch asks the dance controller to suspend only when its model is not already
            // in the DanceMiss state, so a repeated miss does not restart it.
            if (player != null && playerDanceCtrl != null && player.stateController.CurrState.State != Dance.Behavior.eCharState.DanceMiss)
            {
                playerDanceCtrl.SuspendToDanceMiss();
            }

            if (baby != null && playerDanceCtrl != null && baby.StateController.CurrState.State != Baby.Behavior.eBabyState.DanceMiss)
            {
                playerDanceCtrl.SuspendToDanceMiss();
            }
        }

        public void Update()
        {
            // Models update before the dance controller's state, so the state step runs against
            // this frame's model update.
            if (player != null)
            {
                player.Update();
            }
            if (baby != null)
            {
                baby.Update();
            }
            if (playerDanceCtrl != null)
            {
                playerDanceCtrl.UpdateState();
            }
        }

        public void Destroy()
        {
            // The dance controller is disposed before the models it drives are destroyed.
            if (playerDanceCtrl != null)
            {
                playerDanceCtrl.Dispose();
            }
            if (player != null)
            {
                player.Destroy();
                if (playerTopUI != null)
                {
                    Common.AppInterface.GUIModule.BillboardUI.RecycleCharacterUI(playerTopUI);
                }
                playerTopUI = null;
            }
            if (baby != null)
            {
                baby.Destroy();
                if (babyTopUI != null)
                {
                    Common.AppInterface.GUIModule.BillboardUI.RecycleBabyUI(babyTopUI);
                }
                babyTopUI = null;
            }
        }
    }
}
