/*
 * Runs a spirit fortune wheel window. A start click sends a destiny-random request, and the server
 * reply says whether the spin lands on an angel or a demon slot and how many tries remain. The
 * client picks a random slot of that kind, sets rotation tweens for the wheel and pointer, and
 * when the action runner finishes it highlights the slot. It then opens an angel box, shows the
 * help window, or moves on to the catch challenge. Slot angles are built once on awake, and three
 * background textures load on every show and are released on hide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;
using Common.Messenger;
using JallaRa;
using ClientData;
using UIAnimation;
using Dance;

namespace Modules.UI
{
    /// <summary>
    /// Window class for the wheel; Create must run before showing so the static game data is set
    /// for GoChallenge.
    /// </summary>
    public sealed class UI_SpiritWhellFortune : UIWndBase
    {
        #region 属性

        /// <summary>
        /// Lower-edge angles of the demon slots (even sprite indices), in sprite order; angleList
        /// holds the angel slots (odd indices).
        /// </summary>
        private List<float> demonList = new List<float>();
        private List<float> angleList = new List<float>();

        [SerializeField] private UITexture txWhellBG1;
        [SerializeField] private UITexture txWhellBG2;
        [SerializeField] private UITexture txBG;
        [SerializeField] private GameObject btnStart;
        [SerializeField] private GameObject btnClose;
        [SerializeField] private UIAnimation.Tween.TweenTransformRotationBy rotatByWhell;
        [SerializeField] private UIAnimation.Tween.TweenTransformRotationBy rotatByPointer;
        [SerializeField] private UIAnimation.Actions.ActionRunner runner;

        [SerializeField] private UISprite[] spArray;

        [SerializeField]
        private GameObject startRoot;

        [SerializeField]
        private GameObject greyRoot;

        [SerializeField]
        private GameObject wheelRoot;

        /// <summary>
        /// Full extra turns added to every spin so the pointer circles several times before
        /// stopping.
        /// </summary>
        public float maxRollingCount = 8;
        #endregion

        #region 变量
        private Common.MainImageAssetItem bgAsset;
        private Common.MainImageAssetItem whellBgAsset1;
        private Common.MainImageAssetItem whellBgAsset2;
        /// <summary>
        /// Static so the value passed to Create is already stored when the window instance later
        /// calls GoChallenge.
        /// </summary>
        static private ClientData.SpiritGameExData gameData;
        /// <summary>
        /// Counts finished background loads; the third one sets isLoadFinished.
        /// </summary>
        private int loadCount;
        private bool isLoadFinished;
        private uint nowNeedPrices = 0;                           // 当次挑战需要的价格
        private ClientData.MallCurrencyType currencyType;             // 挑战货币类型
        private float nowAngle;
        private float stopAngle;
        private bool isRotateStart = false;
        private bool isAngel = false;
        /// <summary>
        /// Sprite index of the last landed slot, kept so the next reply can restore its
        /// unhighlighted sprite.
        /// </summary>
        private int stopIndex;
        /// <summary>
        /// Remaining tries from the last server reply; zero sends a demon result straight to the
        /// challenge.
        /// </summary>
        private int leftCount;
        private List<NGUIAssetItem> m_nguiAsset = new List<NGUIAssetItem>();
        private UI_Spirit_OpenAngleBox openAngleBoxWnd;
        #endregion


        #region 方法

        /// <summary>
        /// 创建UI
        /// </summary>
        static public new void Create(ClientData.SpiritGameExData ex)
        {
            // The window is shown under the ui_spirit group with itself as the flag, opened
            // synchronously.
            gameData = ex;
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_whell_fortune, UIFlag.ui_spirit, false);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_whell_fortune;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(btnStart).onClick = this.OnClickBtnStart;
            UIEventListener.Get(btnClose).onClick = this.OnClickBtnClose;

            // Slot i spans 30 degrees starting at -15 + 30*i, so i=0 gives -15, i=1 gives 15, i=2
            // gives 45; list position k maps back to sprite 2k (demon) or 2k+1 (angel).
            for (int i = 0; i < spArray.Length; i++)
            {
                if (i % 2 == 0)
                {
                    demonList.Add(-15 + 30 * i);
                    spArray[i].spriteName = "emo_1";                
                }
                else
                {
                    angleList.Add(-15 + 30 * i);
                    spArray[i].spriteName = "tianshi_1";          
                }
                
                
            }
            // The runner drives both rotation tweens, so its finish event marks the end of a spin.
            runner.OnFinishedAllActionsEvent += onFinishRotate;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            Messenger<GameMsg_S2C_Sprite_DestinyRandomRes>.AddListener("DoDestinyRandomRes", OnDoDestinyRandomRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<GameMsg_S2C_Sprite_DestinyRandomRes>.RemoveListener("DoDestinyRandomRes", OnDoDestinyRandomRes);
        }
           

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            greyRoot.SetActive(false);
            startRoot.SetActive(true);

            // The coroutine runs on the shared UI coroutine host rather than on this component.
            UICoroutine.uiCoroutine.StartCoroutine(OnShowWndAsync());
        }

        IEnumerator OnShowWndAsync()
        {
            // ReadyShow stays false until all three textures are assigned.
            ReadyShow = false;

            loadCount = 0;
            isLoadFinished = false;
            bgAsset = new Common.MainImageAssetItem("UI_BG/", "SpiritBG_1", true, false);
            bgAsset.Load(OnLoadBGFinished);
            whellBgAsset1 = new Common.MainImageAssetItem("UI_BG/", "SpiritBG_2", true, false);
            whellBgAsset1.Load(OnLoadBGFinished);
            whellBgAsset2 = new Common.MainImageAssetItem("UI_BG/", "SpiritBG_3", true, false);
            whellBgAsset2.Load(OnLoadBGFinished);

            while (!isLoadFinished)
            {
                yield return null;
            }

            txBG.mainTexture = bgAsset.TexObject;
            txWhellBG1.mainTexture = whellBgAsset1.TexObject;
            txWhellBG2.mainTexture = whellBgAsset2.TexObject;
            ReadyShow = true;
        }

        /// <summary>
        /// Shared callback for the three texture loads; only the third call ends the wait loop.
        /// </summary>
        void OnLoadBGFinished()
        {
            loadCount++;
            if (loadCount == 3)
            {
                isLoadFinished = true;
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            txBG.mainTexture = null;
            bgAsset.Destroy();
            bgAsset = null;
            txWhellBG1.mainTexture = null;
            whellBgAsset1.Destroy();
            whellBgAsset1 = null;
            txWhellBG2.mainTexture = null;
            whellBgAsset2.Destroy();
            whellBgAsset2 = null;

            if (openAngleBoxWnd != null)
            {
                openAngleBoxWnd.OnHideWnd();
            }

            
            // The list is nulled after its assets are destroyed.
            if (m_nguiAsset != null)
            {
                for (int i = 0; i < m_nguiAsset.Count; i++)
                {
                    m_nguiAsset[i].Destroy();
                }
                m_nguiAsset = null;
            }

        }

        /// <summary>
        /// 开始挑战
        /// </summary>
        public void BeginChallenge()
        {
            // Sundry config entry 12 supplies the price as a string and the currency type;
            // uint.Parse throws if the string is not a number.
            Item_t_sundry hardCurrencyConfig = Config_t_sundry.Singleton.GetConfig(12);
            nowNeedPrices = uint.Parse(hardCurrencyConfig.f_Value);
            currencyType = (MallCurrencyType)hardCurrencyConfig.f_CurrencyType;

            if (!ClientPlayer.Singleton.CheckCurrencyEnough(currencyType, nowNeedPrices))
            {
                // If the tips window cannot be created, the code behaves as if the player pressed
                // OK.
                if (!UI_SpiritConsumeTipsWnd.CreateWnd(PtToGemTipsOkCallback, PtToGemTipsCancelCallback, nowNeedPrices))
                {
                    PtToGemTipsOkCallback();
                }
                return;
            }

            startRoot.SetActive(true);
        }

        void PtToGemTipsOkCallback()
        {
            uint currencyCount = ClientPlayer.Singleton.GetCurrencyCount(currencyType);
            // Converts the shortfall to gems at ten units per gem, rounded down: need 100, have
            // 35, gives 65 / 10 = 6.5, so 6 gems.
            int gemCount = Mathf.FloorToInt((nowNeedPrices - currencyCount) / 10f);

            if (!ClientPlayer.Singleton.CheckCurrencyEnough(ClientData.MallCurrencyType.MallCurrencyType_Gem, (uint)gemCount))
            {
                // When gems are also short, closing the message box still continues to the
                // challenge.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("货币不足!"), GoChallenge);
                return;
            }

            startRoot.SetActive(true);
        }

        void PtToGemTipsCancelCallback()
        {
            GoChallenge();
        }    
        public void OnClickBtnClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
            ClientSpirit.Singleton.SendMsgEndCatching();
        }

        void OnClickBtnStart(GameObject go)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            ClientSpirit.Singleton.SendMsgDestinyRandom();
        }

        void OnDoDestinyRandomRes(GameMsg_S2C_Sprite_DestinyRandomRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");

            // A nonzero result code is shown as a localized message and the window closes, ending
            // the catch.
            if (res.m_nRes != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()));
                OnClickBtnClose(null);
            }
            else
            {
                isAngel = res.m_bAngel;
                leftCount = res.m_nLeftCount;
                UIMessageMgr.ShowMsgEmptyMask(true);
                greyRoot.SetActive(true);
                startRoot.SetActive(false);
                // stopIndex still points at the previous landing slot, so this puts back its plain
                // sprite; on the first spin it is 0 and slot 0 already shows emo_1.
                if (stopIndex % 2 == 0)
                {
                    spArray[stopIndex].spriteName = "emo_1";
                }
                else
                {
                    spArray[stopIndex].spriteName = "tianshi_1";
                }
                RotateWhell();
            }
            
        }

        void RotateWhell()
        {

            // Ignores a second reply while a spin is running; FinishedRotate clears the flag.
            if (!isRotateStart)
            {
                isRotateStart = true;
                // Starts from the pointer's current z so the new delta is added to where the last
                // spin left it.
                nowAngle = rotatByPointer.transform.localRotation.eulerAngles.z;

                if (isAngel)
                {
                    stopIndex = UnityEngine.Random.Range(0, angleList.Count);
                    stopAngle = angleList[stopIndex];
                    // Angel list position k is sprite 2k+1; the demon branch below uses 2k.
                    stopIndex = stopIndex * 2 + 1;
                }
                else
                {
                    stopIndex = UnityEngine.Random.Range(0, demonList.Count);
                    stopAngle = demonList[stopIndex];
                    stopIndex = stopIndex * 2;
                }                
                // Picks a point inside the slot, 1 to 30 degrees past its edge; e.g. angel k=0
                // gives 15, an offset of 20 gives 35, plus 8 turns (2880) and nowAngle 0 gives
                // 2915.
                stopAngle = UnityEngine.Random.Range(stopAngle+1, stopAngle+30);
                stopAngle = stopAngle + maxRollingCount * 360 + nowAngle;

                //正转。
                rotatByWhell.DeltaVec3 = new Vector3(0, 0, stopAngle / 2);
                // The wheel turns forward by half of stopAngle while the pointer turns back by all
                // of it, both over the same 4 seconds.
                rotatByWhell.DurationSeconds = 4;
                rotatByPointer.DeltaVec3 = new Vector3(0, 0, -stopAngle);
                rotatByPointer.DurationSeconds = 4;
                Debug.Log("nowAngle: " + nowAngle.ToString() + " stopAngle:" + stopAngle.ToString() + " isangle:" + isAngel.ToString());
                // Stop before Run restarts the actions from the beginning with the new deltas.
                runner.Stop();
                runner.Run();
            }
           
        }

        private void onFinishRotate()
        {
            // Runs on this component, so the coroutine stops if this object is disabled.
            StartCoroutine(FinishedRotate());
        }

        IEnumerator FinishedRotate()
        {
            // Clearing the flag first lets the next server reply start a new spin.
            isRotateStart = false;
            greyRoot.SetActive(false);
            // The _2 sprites mark the landed slot until the next reply restores it.
            spArray[stopIndex].spriteName = isAngel ? "tianshi_2" : "emo_2";
            // The full-screen mask set in the reply handler stays up during this one-second pause,
            // then is removed.
            yield return new WaitForSeconds(1);
            UIMessageMgr.ShowMsgEmptyMask(false);
            if (isAngel)
            {
                // The angel box prefab loads once and is reused on later angel results.
                if (openAngleBoxWnd == null)
                {
                    NGUIAssetItem asset = new NGUIAssetItem(UIFlag.ui_spirit.ToString(), "UI_Spirit_OpenAngleBox");
                    m_nguiAsset.Add(asset);
                    asset.Load(() =>
                    {
                        GameObject trans = asset.AddToUIRoot();
                        // Parenting with zero position and unit scale keeps the box centred inside
                        // this window.
                        trans.transform.parent = this.CachedTransform;
                        trans.transform.localPosition = Vector3.zero;
                        trans.transform.localScale = Vector3.one;
                        openAngleBoxWnd = trans.GetComponent<UI_Spirit_OpenAngleBox>();
                        openAngleBoxWnd.OnShow(OnOpenAngleBoxWndComplete);
                    });
                }
                else
                {
                    openAngleBoxWnd.OnShow(OnOpenAngleBoxWndComplete);
                }
            }
            else
            {
                // A demon result with tries left opens the help window with this window as its
                // data; with none left the challenge begins.
                if (leftCount > 0)
                {
                    UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_whell_fortune_help, UIFlag.ui_spirit_whell_fortune, false, this);
                }
                else
                {
                    GoChallenge();
                }
            }
        }

        void OnOpenAngleBoxWndComplete()
        {
            // The wheel is hidden once the angel box reports it is done.
            wheelRoot.SetActive(false);
        }

        public void GoChallenge()
        {
            // Without data from Create nothing happens and the window stays open.
            if (gameData != null)
            {
                UI_Spirit_Catch_New.Create(gameData, ECatchSpriteNewDoTestType.ECatchSpriteNewDoTestType_Destiny);
                Close();
            }
        }

        /// <summary>
        /// Handles a challenge-witch reply: success leaves the room, stops background music and
        /// starts a dance in the spirit challenge mode.
        /// </summary>
        void OnChallengeWitchRes(GameMsg_S2C_Sprite_ChallengeWitchRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (res.m_nRes == 0)
            {
                Common.AppInterface.RoomModule.QuitRoom();
                Common.AudioManager.Stop(Common.eAudioChannel.BGM);
                Common.AppInterface.DanceModule.StartDance(Dance.eDanceGameMode.SpiritChallengeWith, null);
            }
            else
            {
                // The failure path shows the numeric code as a localized message, then closes and
                // ends the catch like the close button.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nRes.ToString()));
                OnClickBtnClose(null);
            }
        }
        #endregion
    }
}
