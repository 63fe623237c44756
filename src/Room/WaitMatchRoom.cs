/*
 * Builds the waiting room before a match. It loads the stage named in RoomParam, puts it under
 * RoomRoot and adds two cats when the stage name contains "kafeiba". It then loads three effects,
 * counting completions so that setup finishes once. UI panels are shown one after another in a
 * coroutine that ends by setting IsLoadUIComplete. While the room exists, clicking a cat is
 * broadcast, finishing loading auto-readies a non-host player, and Dispose destroys the cats.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using static Common.AppInterface;
using Common.Messenger;
using Dance;
using Modules;
using Modules.UI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Room
{
    public sealed class WaitMatchRoom : RoomBase
    {
        public WaitMatchRoom()
            : base(eRoomModel.Waite)
        {
        }

        /// <summary>
        /// Filled asynchronously by the Cat.Create callbacks and emptied in Dispose.
        /// </summary>
        List<Cat> m_cats = new List<Cat>();  //场景里的猫

        public override void Start(RoomParam param)
        {
            base.Start(param);
        }


        protected override void RegisterMessage()
        {
            base.RegisterMessage();
            // Added here and removed in RemoveMessage, so the two calls must stay paired.
            Messenger.AddListener("FinishLoading", this.OnFinishLoading);
        }

        protected override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("FinishLoading", this.OnFinishLoading);
        }

        protected override void LoadStage()
        {
            StageAsset = new StageAssetItem(ModelAssetHelp.SubFolder_Stage, this.RoomParam.m_StageName);
            StageAsset.Load(this.LoadStageComplete);
        }

        protected override void LoadStageComplete()
        {
            base.LoadStageComplete();
            this.LightObject = Common.AppInterface.RoomModule.GetRoomLight(RoomRoot, 0.75f);
            this.StageObject = GameObject.Instantiate(StageAsset.Prefab, Vector3.zero, Quaternion.identity) as GameObject;
            StageObject.transform.parent = RoomRoot;
            this.StageObject.name = this.RoomParam.m_StageName;
            this.StageObject.transform.localScale = Vector3.one;
            this.StageObject.transform.localPosition = Vector3.zero;
            // A case-insensitive substring match on the stage name decides whether cats are
            // spawned.
            if (this.StageObject.name.ToLowerInvariant().Contains("kafeiba"))
            {
                this.LoadCat();
            }
            SetStageCell();
        }


        void LoadCat()
        {
            // The stage must contain a "Cat" child holding Range, Bowl1 and Bowl2; both cats share
            // Range and each gets its own bowl.
            Transform catRoot = this.StageObject.transform.Find("Cat");
            Transform Range = catRoot.Find("Range");
            Transform Bowl1 = catRoot.Find("Bowl1");
            Transform Bowl2 = catRoot.Find("Bowl2");

            Cat.Create(1, this.RoomRoot, Range, Bowl1, delegate (Cat cat)
            {
                this.m_cats.Add(cat);
            });
            Cat.Create(2, this.RoomRoot, Range, Bowl2, delegate (Cat cat)
            {
                this.m_cats.Add(cat);
            });
        }

        /// <summary>
        /// Completion counters for LoadOther; effectTotalCount must equal the number of Load calls
        /// made there.
        /// </summary>
        int effectTotalCount = 0;
        int effectLoadCount = 0;
        protected override void LoadOther()

        {
            this.effectLoadCount = 0;
            // Three Load calls follow, so the total is set to 3 before any of them can complete.
            this.effectTotalCount = 3;
            //点击效果Indicator
            this.ClickEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "Click_indicator");
            this.ClickEffectAsset.Load(this.LoadOtherComplete);
            this.SmallMaskAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Small");
            this.SmallMaskAsset.Load(this.LoadOtherComplete);
            this.BigMaskAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Big");
            this.BigMaskAsset.Load(this.LoadOtherComplete);
        }


        protected override void LoadOtherComplete()
        {
            // The first two completions only increment the counter. The third finishes the base
            // step and creates the click indicator under RoomRoot, hidden until it is used.
            effectLoadCount++;
            if (this.effectTotalCount == this.effectLoadCount)
            {
                base.LoadOtherComplete();
                this.IndicatorObject = GameObject.Instantiate(this.ClickEffectAsset.Prefab) as GameObject;
                this.IndicatorObject.transform.parent = this.RoomRoot;
                this.IndicatorObject.transform.localScale = Vector3.one;
                this.IndicatorObject.SetActive(false);
            }
        }

        protected override void LoadUI()
        {
            // UI loading runs as a coroutine on GameDefine.Mono rather than blocking.
            GameDefine.Mono.StartCoroutine(LoadUIAssets());
        }

        IEnumerator LoadUIAssets()
        {
            //加载StickPanel,移动按钮
            IEnumerator itor = UIManager.ShowUIAsync(UIFlag.ui_joy_stick, null);
            // Each nested enumerator is stepped by hand, yielding one frame per step, so the
            // panels load strictly in this order.
            while (itor.MoveNext())
                yield return null;

            //加载房间共用UI

            itor = UIManager.ShowUIAsync(UIFlag.ui_room_common, null);
            while (itor.MoveNext())
                yield return null;

            //加载等待房间大厅UI
            itor = UIManager.ShowUIAsync(UIFlag.ui_waite_room, null);
            while (itor.MoveNext())
                yield return null;

            itor = UIManager.ShowUIAsync(UIFlag.ui_world, UIFlag.ui_chat_bubble, UIFlag.none, false, null);
            while (itor.MoveNext())
                yield return null;

            // These broadcasts and IsLoadUIComplete happen only after all four panels have loaded.
            Messenger<bool>.Broadcast("SetRecordShowingUIState", true);
            Messenger<ushort,ushort>.Broadcast("OnRefreshLevel",CSingleton<ClientPlayer>.Singleton.OriginLevel,CSingleton<ClientPlayer>.Singleton.NowLevel);
            this.IsLoadUIComplete = true;         
        }


        /// <summary>
        /// Left empty; completion is reported through IsLoadUIComplete in LoadUIAssets instead.
        /// </summary>
        protected override void LoadUIComplete()
        {
        }


        protected override bool CheckHitFeedback(GameObject hitObj)
        {
            // A name match returns true even when the Cat component is missing, so the click
            // counts as handled.
            if (hitObj.name.Equals(TagName.Cat))
            {
                Cat RC = hitObj.GetComponent<Cat>();
                if (RC)
                {
                    Messenger<Cat>.Broadcast("OnClickRoomCat", RC);
                }
                return true;
            }
            else
                return false;
        }

        void OnFinishLoading()
        {
            // Only a non-host player with auto-prepare enabled sends Ready.
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isHost == false)
            {
                if (CSingleton<ClientSetting>.Singleton.GetAutoPrepare())
                {
                    CSingleton<ClientRoom>.Singleton.SendMsgChangeRoleState(RoleRoomState.Ready);
                }
            }
        }

        public override void SetPlayerReadyEffectState(RoleRoomState state, RoomPlayerData playerInfo)
        {
            // Players not found in the room are ignored.
            var roomPlayer = GetRoomPlayer(playerInfo.roleId);
            if (roomPlayer != null)
                roomPlayer.SetRoomStateEffect(state);
        }


        #region Destroy
        public override void Dispose()
        {
            // The base is disposed first; the recorded-UI state is then cleared and each cat is
            // destroyed before the list is emptied.
            base.Dispose();
            Messenger<bool>.Broadcast("SetRecordShowingUIState", false);
            if (this.m_cats.Count > 0)
            {
                for (int i = 0; i < this.m_cats.Count; i++)
                {
                    this.m_cats[i].Destroy();
                }
                this.m_cats.Clear();
            }
        }
        #endregion
    }




}
