/*
 * Handles drinking at a furniture item. Enter loads an item model whose name is built from two
 * characters of config.f_DrinkAction. loadComplete places the model at the player, then prepares
 * and plays the drink clip. Update hands over to the sit-down state with the same config once the
 * clip, minus 0.2 s, is over. Exit reports the furniture index through drinkBack and destroys the
 * model and its asset.
 */
using UnityEngine;
using System;
using ClientData;

namespace Dance.Behavior
{
    public class DrinkState : CharacterState
    {
        string animName = string.Empty;
        AnimationState animState;
        float fadeLength = 0.2f;

        public Item_t_scene_interaction config;
        public Action<uint> drinkBack;
        float endTime;

        //道具相关
        Common.ModelAssetItem itemAsset;
        GameObject CostumeObj;

        public DrinkState()
            : base(eCharState.Drink)
        {
        }

        public override void Enter()
        {
            base.Enter();
            // Takes two characters starting at index 10, so f_DrinkAction must be at least 12
            // characters long or Substring throws.
            string costumeID = string.Format("mhd_zuoyijiubei_{0}", config.f_DrinkAction.Substring(10, 2));
            itemAsset = new Common.ModelAssetItem(Common.ModelAssetHelp.SubFolder_ModelOther, costumeID);
            itemAsset.Load(loadComplete);
        }

        private void loadComplete()
        {
            CostumeObj = UnityEngine.Object.Instantiate(itemAsset.Prefab) as GameObject;
            string name = CostumeObj.name;
            // Drops the last 7 characters, the length of the "(Clone)" suffix that Instantiate
            // appends to the name.
            CostumeObj.name = name.Substring(0, name.Length - 7);
            if (this.PlayerCtrl != null)
            {
                Common.CommonFunc.SetLayer(CostumeObj, PlayerCtrl.gameObject.layer);
                SkinnedMeshRenderer[] renders = CostumeObj.GetComponentsInChildren<SkinnedMeshRenderer>();
                for (int i = 0; i < renders.Length; i++)
                {
                    renders[i].receiveShadows = false;
                    renders[i].updateWhenOffscreen = true;
                }
                // The model becomes a sibling of the player and copies its local transform, so it
                // lines up with the player under the same parent.
                CostumeObj.transform.parent = PlayerCtrl.transform.parent;
                CostumeObj.transform.localPosition = PlayerCtrl.transform.localPosition;
                CostumeObj.transform.localRotation = PlayerCtrl.transform.localRotation;
                CostumeObj.transform.localScale = PlayerCtrl.transform.localScale;
            }

            string animName = this.config.f_DrinkAction;
            Controller.PrepareAnim(animName, () =>
            {
                // IsEnter prevents playback if the prepare callback arrives after the state has
                // exited.
                if (IsEnter)
                {
                    animState = PlayerCtrl.CharacterCrossAnim(animName, 0f);
                    endTime = Time.time + animState.length - fadeLength;
                }
            });
        }

        public override void Exit()
        {
            base.Exit();
            animState = null;
            // drinkBack is invoked on every exit, so it must be set before the state is entered.
            drinkBack(this.config.f_FurnitureIndex);

            if (itemAsset != null)
            {
                itemAsset.Destroy();
                itemAsset = null;
            }

            if (CostumeObj != null)
            {
                UnityEngine.Object.Destroy(CostumeObj);
                CostumeObj = null;
            }
        }

        public override void Update()
        {
            base.Update();
            if (null != animState && Time.time > endTime)
            {
                var state = CharacterStateFactory.GetSitDownState(this.config, null);
                this.PlayerCtrl.stateController.ChangeState(state);
            }
        }
    }
}
