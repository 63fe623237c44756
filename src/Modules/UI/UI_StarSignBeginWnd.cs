/*
 * Shows the screen before a boss challenge. On show, it loads a background texture and a particle
 * effect and fills the player slots and labels from the current room. It also starts a coroutine
 * that dresses a UI character in the boss's equipment and binds it to a render-texture control.
 * Four seconds later a once-per-second countdown starts, and it enters the dance room when the
 * count reaches zero. Hiding the window releases the background asset and destroys the character,
 * which is the state the coroutine and OnHideWnd share.
 */
using ClientData;
using Common;
using NewPlayer;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using AnimationOrTween;

namespace Modules.UI
{
	public class UI_StarSignBeginWnd : UIWndBase
	{
        [SerializeField]
        UITexture txBG;
        [SerializeField]
        UI_Cell_StarSignBeginPlayer[] playerIcon;
        [SerializeField]
        UILabel lblTitalBossName;
        [SerializeField]
        UILabel lblModelName;
        [SerializeField]
        UILabel lblMusicName;
        [SerializeField]
        UILabel lblColdDownTips;
        [SerializeField]
        UILabel lblStarCount;
        [SerializeField]
        UILabel lblFactor;

        [SerializeField]
        UICharacterTextureCtrl textureCtrl;
        MainImageAssetItem bgAsset;

        [SerializeField]
        Transform effectRoot1;

        /// <summary>
        /// Character built by ShowCurrentBossModel. It is destroyed before a replacement is built
        /// and when the window hides.
        /// </summary>
        UIPlayer mOtherCharacter;

        /// <summary>
        /// Seconds left in the countdown. ShowlblColdDownTips sets it to 5 and each InvokeColdDown
        /// tick lowers it by one.
        /// </summary>
        int coldDownTime;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_star_sign_begin;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
        }

        /// <summary>
        /// 注册消息事件
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
        }

        /// <summary>
        /// 移除消息事件
        /// </summary>
        public override void RemoveMessage()
        {
            base.RemoveMessage();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            bgAsset = new MainImageAssetItem("UI_BG/", "bg_start_begin");

            bgAsset.Load(() =>
            {
                txBG.mainTexture = bgAsset.TexObject;
            });

            EffectAssetItem effect1 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_StarSign, "UIFX_TiaozhanBoss01");
            effect1.Load(() =>
            {
                GameObject goFx = Instantiate(effect1.Prefab) as GameObject;
                goFx.AddComponent<UIParticlesEffectAutoSort>();
                // The effect is attached under effectRoot1 with zero local position and unit
                // scale, so it sits exactly at that anchor.
                goFx.transform.parent = effectRoot1;
                goFx.transform.localPosition = Vector3.zero;
                goFx.transform.localScale = Vector3.one;
            });

            RoomPlayerData playerData = null;
            // The slot index is used as the room position, so a slot whose position has no player
            // is hidden.
            for (int i = 0; i < playerIcon.Length; i++)
            {
                playerData = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerByPos(i);
                if (playerData != null) playerIcon[i].Show(playerData);
                else playerIcon[i].Hide();
            }
            lblModelName.text = string.Format("{0} {1}", Localization.Get("模式："), CSingleton<ClientRoom>.Singleton.GetModeNameByMode(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameMode));
            var musicConf = Config_t_music.Singleton.GetConfigById(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseSongId);
            lblMusicName.text = musicConf.f_Name_old;

            lblStarCount.text = "X " + CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetMusicStar().ToString();
            lblFactor.text = CSingleton<ClientRoom>.Singleton.CurBossRewardRatio.ToString() + Localization.Get("倍奖励");
            // Invoke looks the method up by its string name, so renaming ShowlblColdDownTips would
            // stop the countdown without a compile error.
            Invoke("ShowlblColdDownTips", 4f);

            //展示星命boss
            UICoroutine.uiCoroutine.StartCoroutine(ShowCurrentBossModel());
        }

        /// <summary>
        /// Runs on the shared UICoroutine runner and not on this window.
        /// </summary>
        IEnumerator ShowCurrentBossModel()
        {
            // A model left from an earlier show is destroyed, and one frame passes before the new
            // model is requested.
            if (null != mOtherCharacter)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(mOtherCharacter.number);
                mOtherCharacter = null;
                yield return null;
            }

            // The wait indicator stays up and the texture control stays hidden until the load
            // callback fires. If the callback never fires, the loop below keeps waiting.
            UIMessageMgr.ShowMsgWait(true);

            textureCtrl.gameObject.SetActive(false);

            Item_t_star_sign_boss bossConfig = Config_t_star_sign_boss.Singleton.GetConfig(CSingleton<ClientStarSign>.Singleton.GetStarSignData(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.bossId).Config.f_BossID);
            lblTitalBossName.text = CSingleton<ClientStarSign>.Singleton.GetStarSignData(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.bossId).Config.f_StarSignName;
            //穿衣服
            var modelEquipList = new List<ClientItemData>();
            // The list depends on the local player's sex. The value is '|'-separated item ids, so
            // "101|102" yields two items, and uint.Parse throws on any non-numeric entry.
            string[] equipData = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy ? bossConfig.f_BossEquipM.Split('|') : bossConfig.f_f_BossEquipF.Split('|');
            for (int i = 0; i < equipData.Length; ++i)
            {
                modelEquipList.Add(ClientItemData.CreateItem(uint.Parse(equipData[i])));
            }

            // The callback sets this flag, and the loop below checks it once per frame.
            bool isLoad = false;

            //玩家模型
            Common.AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, modelEquipList, (result) =>
            {
                isLoad = true;
                mOtherCharacter = result;

                mOtherCharacter.CreateRoleCamera();
                textureCtrl.TargetPlayer = mOtherCharacter;
            });

            while (!isLoad)
            {
                yield return null;
            }

            textureCtrl.gameObject.SetActive(true);

            UIMessageMgr.ShowMsgWait(false);
        }



        void ShowlblColdDownTips()
        {
            lblColdDownTips.cachedGameObject.SetActive(true);
            coldDownTime = 5;
            // Ticks start at once and repeat every second. The label reads 5, 4, 3, 2, 1 and 0. At
            // the sixth tick, about five seconds in, the count is 0, so GotoDance runs and the
            // repeat is cancelled.
            InvokeRepeating("InvokeColdDown", 0f, 1f);
        }

        void InvokeColdDown()
        {
            if (coldDownTime == 0)
            {
                GotoDance();
                CancelInvoke("InvokeColdDown");
            }
            // The label is still written on the final tick, showing 0, and the count then drops to
            // -1.
            lblColdDownTips.text = string.Format(Localization.Get("{0}秒后开始挑战......"), coldDownTime.ToString());
            coldDownTime--;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // The null check and reset keep a second hide from destroying the asset twice. The
            // texture is detached before its asset is destroyed.
            if (bgAsset != null)
            {
                txBG.mainTexture = null;
                bgAsset.Destroy();
                bgAsset = null;
            }

            if (null != mOtherCharacter)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(mOtherCharacter.number);
                mOtherCharacter = null;
            }
        }

        void GotoDance()
        {
            // Static call, so it does not depend on this window's state.
            UI_WaiteRoomWnd.EnterDanceRoom();
        }
    }
}
