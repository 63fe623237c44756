/*
 * Runs a two-dancer challenge mode in which the local player dances against a generated opponent
 * on a randomly chosen song, difficulty and stage, with no room wait before starting. Start
 * replaces the incoming parameters, and loading counts callbacks from four effect assets and two
 * dancer models until each set is complete. BeginGame runs a staged intro (window animation,
 * entrance effect, song info panel) before it starts the dancers, the music and an
 * AuditionWitchController that Update then drives. Messenger events bring attack types, which
 * flash effects at the dancers' feet, and the result, which plays win or lose animations and then
 * either returns to the spirit city or offers a paid retry that restarts the same mode.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Dance.DanceAnim;
using Common;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
using Modules.UI;
using ClientData;
using static Common.AppInterface;
using Common.Messenger;

namespace Dance
{
    public class SpriteChallengeWitchDance : BaseDance
    {
        /// <summary>
        /// Created only at the end of AsyncBeginGame; it stays null until then, which is why Update
        /// checks it.
        /// </summary>
        private AuditionWitchController ArrowsCtrl;

        /// <summary>
        /// Each asset's Load completion calls OnLoadBossEffFinish, which counts finished loads in
        /// loadEffectCount.
        /// </summary>
        private EffectAssetItem enterEffAsset;
        private EffectAssetItem attEffAsset;
        private EffectAssetItem defEffAsset;
        private EffectAssetItem RemedyEffAsset;

        private GameObject enterEffObj;
        /// <summary>
        /// Instances made once all effects load: attack, defense and remedy each have one object
        /// for the local player and one for the opponent, and OnShowAttackEffect moves and replays
        /// them.
        /// </summary>
        private GameObject selfAttObj;
        private GameObject witchAttObj;
        private GameObject selfDefObj;
        private GameObject witchDefObj;
        private GameObject selfRemedyObj;
        private GameObject witchRemedyObj;
        /// <summary>
        /// Reaches 4 once all four effect assets in LoadBossEffect have called back.
        /// </summary>
        private int loadEffectCount;
        /// <summary>
        /// Set by OnDanceInfoPanelAnimOver; AsyncBeginGame polls it before starting the dance.
        /// </summary>
        private bool isPanelAnimOver;
        /// <summary>
        /// Retry currency and price, filled from sundry config in AsyncEndChallenge and read by
        /// OnLoseMsgBoxOK and PtToGemTipsOkCallback.
        /// </summary>
        private ClientData.MallCurrencyType againCurrencyType = ClientData.MallCurrencyType.MallCurrencyType_Pt;
        private uint againPrices = 0;

        private bool isSendEndRoom = false;
        #region  幻刃挑战

        public SpriteChallengeWitchDance() : base(eDanceGameMode.SpiritChallengeWith)
        {
            
        }

        public override void RegisterMessenger()
        {
            // Only these three listeners are added here, and RemoveMessenger removes the same
            // three.
            Messenger<GameMsg_S2C_Sprite_ChallengeWitchRes>.AddListener("ChallengeWitchRes", OnChallengeWitchRes);
            Messenger<bool>.AddListener(MessengerEventDef.OnChallengeWitchResult, OnChallengeWitchResult);
            Messenger<eChallengeWitchAttType, eChallengeWitchAttType>.AddListener(MessengerEventDef.OnShowChallengeWitchAttackType, OnShowAttackEffect);
        }

        public override void RemoveMessenger()
        {
            Messenger<GameMsg_S2C_Sprite_ChallengeWitchRes>.RemoveListener("ChallengeWitchRes", OnChallengeWitchRes);
            Messenger<bool>.RemoveListener(MessengerEventDef.OnChallengeWitchResult, OnChallengeWitchResult);
            Messenger<eChallengeWitchAttType, eChallengeWitchAttType>.RemoveListener(MessengerEventDef.OnShowChallengeWitchAttackType, OnShowAttackEffect);
        }

        public override void Start(DanceParameter param)
        {
            // The incoming parameters are discarded: the new list holds the local player's room
            // data first and a made-up second player (roleId uint.MaxValue, girl) second, so index
            // 0 is self and index 1 is the opponent.
            param = new DanceParameter();
            RoomPlayerData selfData = CSingleton<ClientRoom>.Singleton.GetSelfRoomData();
            RoomPlayerData babyData = new RoomPlayerData();
            babyData.roleId = uint.MaxValue;
            babyData.sextype = Sex_Type.Girl;
            param.DancePlayerDataList.Clear();
            param.DancePlayerDataList.Add(selfData);
            param.DancePlayerDataList.Add(babyData);

            // Must run before base.Start so the base sees the chosen MusicID, difficulty and
            // StageName.
            InitDanceData(param);
            base.Start(param);
        }

        private void InitDanceData(DanceParameter param)
        {
            // Collects the ids of songs whose f_Hide and f_Death are both not 1.
            List<uint> MusicDic = new List<uint>();
            foreach (var temp in Config_t_music.Singleton.Array)
            {
                if (temp.f_Hide != 1 && temp.f_Death != 1)
                    MusicDic.Add(temp.f_MusicId);
            }

            // The integer Random.Range excludes its upper bound, so the index runs from 0 to Count
            // - 1; at least one eligible song is needed, or MusicDic[0] throws.
            int musicIndex = UnityEngine.Random.Range(0, MusicDic.Count);

            param.MusicID = MusicDic[musicIndex];
            // Range(1, 10) yields 1 to 9, so 7, 8 or 9 give difficulty 2 (three chances in nine)
            // and 1 to 6 give difficulty 1; for example 7 gives 2 and 6 gives 1.
            int random = UnityEngine.Random.Range(1, 10);
            if(random>6)
            {
                param.difficulty = 2;
            }
            else
            {
                param.difficulty = 1;
            }

            List<string> sceneStringList = new List<string>();
            // Candidate stages are scenes with f_SceneType 2 and f_CameraEffects not 1; as with
            // songs, at least one must exist for the indexing below.
            foreach (Item_t_scene temp in Config_t_scene.Singleton.configDic.Values)
            {
                if (temp.f_SceneType == 2 && temp.f_CameraEffects!=1)
                {
                    sceneStringList.Add(temp.f_Resources);
                }
            }
            param.StageName = sceneStringList[UnityEngine.Random.Range(0,sceneStringList.Count)];
        }

        protected override void LoadBossEffect()
        {
            // The counter is reset before the four loads start, so only callbacks from this set
            // are counted.
            loadEffectCount = 0;
            enterEffAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "FX_Witch");
            enterEffAsset.Load(OnLoadBossEffFinish);

            attEffAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Attack");
            attEffAsset.Load(OnLoadBossEffFinish);

            defEffAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Defense");
            defEffAsset.Load(OnLoadBossEffFinish);

            RemedyEffAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Remedy");
            RemedyEffAsset.Load(OnLoadBossEffFinish);
        }

        protected override void OnLoadBossEffFinish()
        {
            loadEffectCount++;
            // Runs once, on the fourth callback: two hidden copies of each prefab are placed under
            // DanceRoot with identity local transforms. The entrance effect is left alone here
            // because AsyncBeginGame instantiates it, and base.OnLoadBossEffFinish is called only
            // after all six copies exist.
            if (loadEffectCount ==4)
            {
                selfAttObj = UnityEngine.Object.Instantiate(attEffAsset.Prefab) as GameObject;
                selfAttObj.transform.parent = DanceRoot;
                selfAttObj.transform.localPosition = Vector3.zero;
                selfAttObj.transform.localRotation = Quaternion.identity;
                selfAttObj.transform.localScale = Vector3.one;
                selfAttObj.SetActive(false);

                witchAttObj = UnityEngine.Object.Instantiate(attEffAsset.Prefab) as GameObject;
                witchAttObj.transform.parent = DanceRoot;
                witchAttObj.transform.localPosition = Vector3.zero;
                witchAttObj.transform.localRotation = Quaternion.identity;
                witchAttObj.transform.localScale = Vector3.one;
                witchAttObj.SetActive(false);

                selfDefObj = UnityEngine.Object.Instantiate(defEffAsset.Prefab) as GameObject;
                selfDefObj.transform.parent = DanceRoot;
                selfDefObj.transform.localPosition = Vector3.zero;
                selfDefObj.transform.localRotation = Quaternion.identity;
                selfDefObj.transform.localScale = Vector3.one;
                selfDefObj.SetActive(false);

                witchDefObj = UnityEngine.Object.Instantiate(defEffAsset.Prefab) as GameObject;
                witchDefObj.transform.parent = DanceRoot;
                witchDefObj.transform.localPosition = Vector3.zero;
                witchDefObj.transform.localRotation = Quaternion.identity;
                witchDefObj.transform.localScale = Vector3.one;
                witchDefObj.SetActive(false);

                selfRemedyObj = UnityEngine.Object.Instantiate(RemedyEffAsset.Prefab) as GameObject;
                selfRemedyObj.transform.parent = DanceRoot;
                selfRemedyObj.transform.localPosition = Vector3.zero;
                selfRemedyObj.transform.localRotation = Quaternion.identity;
                selfRemedyObj.transform.localScale = Vector3.one;
                selfRemedyObj.SetActive(false);

                witchRemedyObj = UnityEngine.Object.Instantiate(RemedyEffAsset.Prefab) as GameObject;
                witchRemedyObj.transform.parent = DanceRoot;
                witchRemedyObj.transform.localPosition = Vector3.zero;
                witchRemedyObj.transform.localRotation = Quaternion.identity;
                witchRemedyObj.transform.localScale = Vector3.one;
                witchRemedyObj.SetActive(false);

                base.OnLoadBossEffFinish();
            }
        }

        protected override void LoadCharacter()
        {
            // The local player is first in DancePlayerDataList, as Start built it.
            selfIndex = 0;
            List<string> localActionList = new List<string>();
            localActionList.Add("daiji");
            localActionList.Add("xiuxian_02");

            // Both dancers count as loads to wait for; LoadCharacterFinish finishes setup only
            // when otherLoadCount reaches 2.
            otherCount = 2;
            otherLoadCount = 0;
            dancers.Add(new DancerController(danceParam.DancePlayerDataList[0]));
            // The opponent is given a fixed cloth id, and the third InitModel argument is
            // CanBabyDance for self but false for the opponent.
            dancers.Add(new DancerController(danceParam.DancePlayerDataList[1],"g_Cloth_50098"));

            dancers[0].InitModel(localActionList, LoadCharacterFinish, CanBabyDance);
            dancers[1].InitModel(localActionList, LoadCharacterFinish, false);
        }

        protected override void LoadCharacterFinish()
        {
            // Each model callback adds one; the block below runs once, when the last of the
            // otherCount models has loaded.
            if(otherCount>0)
            {
                otherLoadCount++;
                if(otherLoadCount == otherCount)
                {
                    for(int i=0,iMax = dancers.Count;i<iMax;i++)
                    {
                        dancers[i].ModelTrans.parent = DanceRoot;
                        // getDancerPos takes i + 1, so dancer 0 stands at slot 1 and dancer 1 at
                        // slot 2.
                        dancers[i].ModelTrans.localPosition = getDancerPos(i+1);
                
                        // Baby models get babyAnimClipDic clips and others get animClipDic, and
                        // only non-baby dancers get an emotion controller below.
                        if (dancers[i].IsBabyModel)
                        {
                            foreach (var clip in babyAnimClipDic)
                            {
                                dancers[i].ModelAnim.AddClip(clip.Value, clip.Key);
                            }
                        }
                        else
                        {
                            foreach (var clip in animClipDic)
                            {
                                dancers[i].ModelAnim.AddClip(clip.Value, clip.Key);
                            }
                        }

                        dancers[i].playerDanceCtrl = new DanceAnimController();
                        dancers[i].playerDanceCtrl.InitController(dancers[i].DancerCtrl, musicData, AudioManager.GetAudioSource(eAudioChannel.BGM), animDataDic, playerAnimItemAssetDic);

                        if (isLoadCharShadow)
                        {
                            dancers[i].DancerCtrl.LoadShadow();
                        }

                        if (!dancers[i].IsBabyModel)
                        {
                            CreateCharacterEmotionCtrl(dancers[i].player);
                        }
                    }

                    isLoadCharacter = true;
                }
            }
        }

        protected override void LoadUI()
        {
            base.LoadUI();
            loadUICoroutine = GameDefine.Mono.StartCoroutine(loadUIAssets());
        }

        IEnumerator loadUIAssets()
        {
            // Shows three UI groups in order, stepping each enumerator by hand one frame at a
            // time; the two witch windows are then hidden until AsyncBeginGame brings them out.
            IEnumerator ie = UIManager.ShowUIAsync(UIFlag.ui_dance_audition, UIFlag.ui_dance_audition_witch);
            while (ie.MoveNext()) { yield return null; }

            IEnumerator ie1 = UIManager.ShowUIAsync(UIFlag.ui_spirit_challenge_witch);
            while (ie1.MoveNext()) { yield return null; }

            IEnumerator ie2 = UIManager.ShowUIAsync(UIFlag.ui_dance, UIFlag.ui_dress_select);
            while (ie2.MoveNext()) { yield return null; }

            UIManager.GetUIWnd(UIFlag.ui_spirit_challenge_witch).SetActiveByRoot(false);
            UIManager.GetUIWnd(UIFlag.ui_dance_audition_witch).SetActiveByRoot(false);

            isLoadUI = true;
        }

        /// <summary>
        /// Skips any server round trip: it marks the opening, closes the loading window and enters
        /// the dancing scene directly.
        /// </summary>
        protected override void SendMsgWaitToStart()
        {
            isOpeningShow = true;
            UIMessageMgr.HideLoadingWnd();
            OnEnterDancingScene(false);
        }

        /// <summary>
        /// Progress goes only to the local loading window.
        /// </summary>
        protected override void SendPreparingProgress(float rate, bool autoClose = true)
        {
            UIMessageMgr.ShowLoadingWnd(rate, autoClose);
        }

        protected override void BeginGame()
        {
            SetIsUseDanceEmotion(true);
            CameraCtrl.EnableCameraMove(false);
            GameDefine.Mono.StartCoroutine(AsyncBeginGame());
        }

        IEnumerator AsyncBeginGame()
        {
            Common.AppInterface.GUIModule.BillboardUI.SetParentRootActive(false);
            // The camera's culling mask is saved and set to 0 so it renders no layers during the
            // window animation and the entrance effect; it is restored after the six-second wait.
            int tempMask =  CameraCtrl.camera.cullingMask;
            CameraCtrl.camera.cullingMask = 0;
           UI_SpiritChallengeWitchWnd witchWnd =(UI_SpiritChallengeWitchWnd) UIManager.GetUIWnd(UIFlag.ui_spirit_challenge_witch);
               
            witchWnd.SetActiveByRoot(true);

            bool playAnimFinished = false;
            witchWnd.PlayAnimation(() =>
             {
                 playAnimFinished = true;
             });
            while (!playAnimFinished)   
            {        
                yield return null;
            }

            // The entrance effect is made here rather than with the other effects; after it is
            // hidden it stays in the scene until Dispose destroys it.
            enterEffObj = UnityEngine.Object.Instantiate(enterEffAsset.Prefab) as GameObject;
            enterEffObj.SetActive(true);
            yield return new WaitForSeconds(6);
            CameraCtrl.camera.cullingMask = tempMask;
            Common.AppInterface.GUIModule.BillboardUI.SetParentRootActive(true);
            enterEffObj.SetActive(false);
            witchWnd.PlayWhiteAnim();

         
            yield return new WaitForSeconds(1);
            Messenger<uint, int>.Broadcast(MessengerEventDef.ShowSongInfoPanelByWitch, danceParam.MusicID, danceParam.difficulty);
            // OnDanceInfoPanelAnimOver removes this listener itself, so the panel-over event is
            // handled once per subscription.
            Messenger.AddListener(MessengerEventDef.DanceInfoPanelAnimOver, OnDanceInfoPanelAnimOver);

            while (!isPanelAnimOver)
            {
                yield return null;
            }

            // The audition window replaces the challenge and dress windows before dancers, music
            // and the arrows controller start, in that order.
            UIManager.GetUIWnd(UIFlag.ui_dance_audition_witch).SetActiveByRoot(true);
            UIManager.HideUIWnd(UIFlag.ui_spirit_challenge_witch);
            UIManager.HideUIWnd(UIFlag.ui_dress_select);

            for (int i = 0; i < dancers.Count;i++)
            {
                dancers[i].BeginDance();
            }
            AudioManager.PlayAudio(musicData.Name, eAudioChannel.BGM);

            ArrowsCtrl = new AuditionWitchController();
            // Update begins driving the controller from the next frame, since ArrowsCtrl is now
            // non-null.
            ArrowsCtrl.Init(AudioManager.GetAudioSource(eAudioChannel.BGM),musicData, Difficulty);
        }

        private void OnDanceInfoPanelAnimOver()
        {
            isPanelAnimOver = true;
            Messenger.RemoveListener(MessengerEventDef.DanceInfoPanelAnimOver, OnDanceInfoPanelAnimOver);
        }
        /// <summary>
        /// Empty override, so nothing is done about players who leave halfway in this mode.
        /// </summary>
        protected override void DeleteQuitHalfwayPlayer()
        {
            
        }

        public override void Update()
        {
            base.Update();
            if (ArrowsCtrl != null)
            {
                ArrowsCtrl.Update();
                if (!isSendEndRoom && ArrowsCtrl.IsEnd)
                {
                    isSendEndRoom = true;
                }
            }
        }

        public override void Dispose()
        {

            // Destroys every effect instance and effect asset this class created, then defers to
            // base.Dispose.
            if (ArrowsCtrl != null)
            {
                ArrowsCtrl.Stop();
            }
            if (enterEffObj != null)
            {
                UnityEngine.Object.Destroy(enterEffObj);
            }
            if (selfAttObj != null)
            {
                UnityEngine.Object.Destroy(selfAttObj);
            }
            if (witchAttObj != null)
            {
                UnityEngine.Object.Destroy(witchAttObj);
            }
            if (selfDefObj != null)
            {
                UnityEngine.Object.Destroy(selfDefObj);
            }
            if (witchDefObj != null)
            {
                UnityEngine.Object.Destroy(witchDefObj);
            }
            if (selfRemedyObj != null)
            {
                UnityEngine.Object.Destroy(selfRemedyObj);
            }
            if (witchRemedyObj != null)
            {
                UnityEngine.Object.Destroy(witchRemedyObj);
            }
            if (enterEffAsset != null)
            {
                enterEffAsset.Destroy();
            }
            if (attEffAsset != null)
            {
                attEffAsset.Destroy();
            }
            if (defEffAsset != null)
            {
                defEffAsset.Destroy();
            }
            if (RemedyEffAsset != null)
            {
                RemedyEffAsset.Destroy();
            }
            
            base.Dispose();

          
        }

        public void OnChallengeWitchResult(bool isWin)
        {
            GameDefine.Mono.StartCoroutine(AsyncEndChallenge(isWin));
        }

        IEnumerator AsyncEndChallenge(bool isWin)
        {
            SetIsUseDanceEmotion(false);
            // The result goes to the server first; setting ArrowsCtrl.IsEnd needs the controller
            // that AsyncBeginGame created, so the result event must come after the dance has
            // started.
            CSingleton<ClientSpirit>.Singleton.SendMsgChallengeWitchResult(isWin);

            AudioManager.Stop(eAudioChannel.BGM);
            ArrowsCtrl.IsEnd = true;
            // The winner plays "guanjun" and the loser "shibai": on a win dancer 0 is the winner,
            // on a loss dancer 1 is.
            if(isWin)
            {
                dancers[0].PlayDanceOnceAnim("guanjun");
                dancers[1].PlayDanceOnceAnim("shibai");
            }
            else
            {
                dancers[0].PlayDanceOnceAnim("shibai");
                dancers[1].PlayDanceOnceAnim("guanjun");
            }
            Messenger.Broadcast(MessengerEventDef.AuditionHideUI);
            // The end animations run for five seconds before the next step is chosen.
            yield return new WaitForSeconds(5);
            
            if(isWin)
            {
                GoBackSpiritCity(true);
            }
            else if(CSingleton<ClientSpirit>.Singleton.LeftChallengeWitchCount > 0)
            {
                Item_t_sundry tempItem = Config_t_sundry.Singleton.GetConfig((uint)eSundryType.WitchChallengePrice);
                againCurrencyType = (ClientData.MallCurrencyType)(byte)tempItem.f_CurrencyType;
                againPrices = uint.Parse(tempItem.f_Value);
                Messenger<MsgBoxType, string, ClientData.MallCurrencyType, Callback, Callback>.Broadcast("ShowMsgBoxAndCurrency", MsgBoxType.OKAndCancel,
                                                                                                 string.Format(Localization.Get("\u5F88\u9057\u61BE\uFF0C\u672C\u6B21\u6311\u6218\u5931\u8D25\uFF0C\u60A8\u8FD8\u6709[ff517a]{0}\u6B21[-]\u4ED8\u8D39\u6311\u6218\u7684\u673A\u4F1A\uFF0C\u662F\u5426\u652F\u4ED8[ff517a]{1}[-]####\u518D\u6B21\u6311\u6218\uFF1F"),
                                                                                                    CSingleton<ClientSpirit>.Singleton.LeftChallengeWitchCount, againPrices), againCurrencyType, OnLoseMsgBoxOK, PtToGemTipsCancelCallback);
            }
            else
            {
                GoBackSpiritCity(false);
            }
        }

        private void OnLoseMsgBoxOK()
        {
            // With enough of the retry currency the challenge request is sent at once; otherwise a
            // consume-tips window is offered, and if CreateWnd returns false the gem path runs
            // directly.
            if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(againCurrencyType, againPrices))
            {
                #region  PT灵玉
                if (!UI_SpiritConsumeTipsWnd.CreateWnd(PtToGemTipsOkCallback, PtToGemTipsCancelCallback, againPrices))
                    PtToGemTipsOkCallback();
                #endregion
                return;
            }
            CSingleton<ClientSpirit>.Singleton.SendMsgChallengeWitch();
        }
        private void PtToGemTipsOkCallback()
        {
            uint needPt = CSingleton<ClientPlayer>.Singleton.GetCurrencyCount(againCurrencyType);
            // needPt holds the player's current count of the retry currency; the shortfall divided
            // by 10 and floored gives the gems checked. For example, price 50 and 23 held give 27
            // / 10 = 2.7, so 2 gems.
            int needMallGem = Mathf.FloorToInt((againPrices - needPt) / 10f);
            if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(MallCurrencyType.MallCurrencyType_Gem, (uint)needMallGem))
            {
                // Without enough gems, the OK on this message leads to the cancel callback, which
                // returns to the spirit city.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("\u8D27\u5E01\u4E0D\u8DB3!"), PtToGemTipsCancelCallback);
                return;
            }

            CSingleton<ClientSpirit>.Singleton.SendMsgChallengeWitch();
        }
        private void PtToGemTipsCancelCallback()
        {
            GoBackSpiritCity(false);
        }
       

        private void GoBackSpiritCity(bool isWin)
        {
            CSingleton<GameLogic>.Singleton.ChallengeWitchDanceBackLoadSpiritCity(isWin);
        }

        private void OnChallengeWitchRes(GameMsg_S2C_Sprite_ChallengeWitchRes res)
        {
            // A nonzero m_nRes is treated as an error and shown through Localization with the code
            // as its key, and closing it returns to the spirit city; zero starts the replay.
            if(res.m_nRes>0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nRes.ToString()), PtToGemTipsCancelCallback);
                return;
            }
            GameDefine.Mono.StartCoroutine(PlayAgain());
        }
        IEnumerator PlayAgain()
        {
            // One frame is yielded after the loading window and after FinishDance, then the BGM
            // stops and the same mode is started again.
            UIMessageMgr.ShowLoadingWnd(0);
            yield return null;
            Common.AppInterface.DanceModule.FinishDance();
            yield return null;
            AudioManager.Stop(eAudioChannel.BGM);
            Common.AppInterface.DanceModule.StartDance(eDanceGameMode.SpiritChallengeWith);
        }

        public void OnShowAttackEffect(eChallengeWitchAttType selfType, eChallengeWitchAttType witchType)
        {

            // Self attack effects appear at the opponent's foot (dancers[1]) while defense and
            // remedy appear at the player's own foot; witchType mirrors this. Toggling off then on
            // restarts an effect that is still showing, and values outside these three cases show
            // nothing.
            switch(selfType)
            {
                case eChallengeWitchAttType.Attack:
                    selfAttObj.transform.position = dancers[1].BoneFoot.position;
                    selfAttObj.SetActive(false);
                    selfAttObj.SetActive(true);
                    break;
                case eChallengeWitchAttType.Defense:
                    selfDefObj.transform.position = dancers[0].BoneFoot.position;
                    selfDefObj.SetActive(false);
                    selfDefObj.SetActive(true);
                    break;
                case eChallengeWitchAttType.Remedy:
                    selfRemedyObj.transform.position = dancers[0].BoneFoot.position;
                    selfRemedyObj.SetActive(false);
                    selfRemedyObj.SetActive(true);
                    break;
            }

            switch(witchType)
            {
                case eChallengeWitchAttType.Attack:
                    witchAttObj.transform.position = dancers[0].BoneFoot.position;
                    witchAttObj.SetActive(false);
                    witchAttObj.SetActive(true);
                    break;
                case eChallengeWitchAttType.Defense:
                    witchDefObj.transform.position = dancers[1].BoneFoot.position;
                    witchDefObj.SetActive(false);
                    witchDefObj.SetActive(true);
                    break;
                case eChallengeWitchAttType.Remedy:
                    witchRemedyObj.transform.position = dancers[1].BoneFoot.position;
                    witchRemedyObj.SetActive(false);
                    witchRemedyObj.SetActive(true);
                    break;
            }

            // Each call starts its own three-second timer, and every timer hides all six objects,
            // including any turned on by a later call.
            GameDefine.Mono.StartCoroutine(HideAttType());
        }

        IEnumerator HideAttType()
        {
            yield return new WaitForSeconds(3);
            if (selfAttObj.activeSelf)
            {
                selfAttObj.SetActive(false);
            }
            if (selfDefObj.activeSelf)
            {
                selfDefObj.SetActive(false);
            }
            if (selfRemedyObj.activeSelf)
            {
                selfRemedyObj.SetActive(false);
            }
            if (witchAttObj.activeSelf)
            {
                witchAttObj.SetActive(false);
            }
            if (witchDefObj.activeSelf)
            {
                witchDefObj.SetActive(false);
            }
            if (witchRemedyObj.activeSelf)
            {
                witchRemedyObj.SetActive(false);
            }
        }

        #endregion
    }
}
