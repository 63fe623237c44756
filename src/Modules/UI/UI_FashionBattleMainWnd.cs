/*
 * Runs the on-screen display of a fashion-battle match. It shows player and NPC names and scores,
 * a timed selection of parts, rating animations, round titles and a countdown. OnShowWnd preloads
 * audio and the star effect and keeps the display hidden until PlayGame reveals it. OnHideWnd
 * stops the countdown and releases the loaded texture, effect and audio. Most public methods are
 * setters or animation triggers for an outside driver. Part clicks, confirmations and expired
 * countdowns are reported back to FashionBattleCtrl. Animations are chained through NGUI tween
 * finish callbacks and coroutines. Several coroutines run on GameDefine.Mono rather than on this
 * component.
 */
using Common;
using UnityEngine;
using UYooAsset;
using System.Collections.Generic;
using System;
using System.Collections;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_FashionBattleMainWnd : UIWndBase,UI_CellPartInfo.IHandler
    {
        [SerializeField]
        private GameObject m_uiNode;
        [SerializeField]
        private UILabel m_playerNameLabel;
        [SerializeField]
        private UILabel m_playerScoreLabel;
        [SerializeField]
        private UILabel m_npcNameLabel;
        [SerializeField]
        private UILabel m_npcScoreLabel;
        [SerializeField]
        private UILabel m_npcTipsScoreLabel;
        
        /// <summary>
        /// Slides between x=0 (shown) and x=200 (hidden) in SetPartInfoShow.
        /// </summary>
        [SerializeField]
        private GameObject m_selectPartInfo;
        [SerializeField]
        private UIGrid m_PartGrid;
        /// <summary>
        /// One cell per offered part, matched by index to the id list given to RefreshPartInfo.
        /// </summary>
        [SerializeField]
        public List<UI_CellPartInfo> m_partInfoList = new List<UI_CellPartInfo>();
        [SerializeField]
        private GameObject m_scoreNumNode;
        /// <summary>
        /// Parallel to m_scoreObjects: label i shows the score of card i.
        /// </summary>
        [SerializeField]
        public List<UILabel> m_scoreLabels = new List<UILabel>();
        [SerializeField]
        public List<GameObject> m_scoreObjects= new List<GameObject>();
        [SerializeField]
        private GameObject m_titleNode;
        [SerializeField]
        private UILabel m_mapNameLabel;
        [SerializeField]
        private UILabel m_mapTypeNameLabel;
        [SerializeField]
        private UITexture m_mapTypeTexture;
        [SerializeField]
        private GameObject m_BtnGoBack;

        [SerializeField]
        FashionBattleCameraController m_battCameraCtrl;

        [SerializeField]
        private UISprite m_timeSprite;

        [SerializeField]
        private UISprite m_scoreTypeObj;

        [SerializeField]   
        private TweenScale m_playerScoreTween;
        [SerializeField]
        private TweenScale m_npcScoreTween;

        /// <summary>
        /// Alternative sprite names, one of which is picked at random for a Prefect rating.
        /// </summary>
        private string[] prefectName = new string[] { "prefect","fancy","beautiful"};

        /// <summary>
        /// Id of the clicked part; 0 means nothing has been clicked since the last RefreshPartInfo.
        /// </summary>
        private uint m_currentSelectPartId;
        /// <summary>
        /// Invoked by LoadSelfPlayerModel once the matching animation ends.
        /// </summary>
        private Action m_playMatchEffectBack;


        UI_CellPartInfo m_selecPartInfo;
        MainImageAssetItem typeAsset;

        EffectAssetItem starEffect;
        GameObject npcStarEffectObj;
        GameObject playerStarEffectObj;

        /// <summary>
        /// The running countdown coroutine, kept so a new countdown or hiding the window can stop
        /// it.
        /// </summary>
        private IEnumerator _countDownEnum;

        private bool isShowPartInfo = false;
        /// <summary>
        /// Set before waiting on a title tween and cleared by PlayTitleEffectBack when that tween
        /// finishes.
        /// </summary>
        private bool m_playTitleEffect = false;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_fashion_battle_main;
        }

        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_fashion_battle,UIFlag.ui_fashion_battle_main);
        }


        /// <summary>
        /// Attaches safe-area handling to the top-left currency anchor and to the right-hand part
        /// panel, so neither sits under screen cutouts.
        /// </summary>
        public override void InitWndOnAwake()
        {
            UIEventListener.Get(m_BtnGoBack).onClick = OnClickBtnGoBack;
            Transform top = transform.Find("Panel_16/UI_CommonCurrency/Panel_18/Anchor_TL");
            SafeArea.AddComponent(top, ESafeArea.Left);
            Transform right = transform.Find("Panel_16/SelectPartInfo");
            SafeArea.AddComponent(right, ESafeArea.Right);
        }

        private void InitAudio()
        {
            AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Music, "catwalk_bgm");
            AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Effect, "catwalk_click");
            AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Effect, "catwalk_dressup");
            AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Effect, "catwalk_prefect");
            AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Effect, "catwalk_great");
            AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Effect, "catwalk_cool");
            AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Effect, "catwalk_cheer");
            AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Effect, "catwalk_win");
            AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Effect, "catwalk_lose");
            AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Effect, "catwalk_paizi");
        }

        /// <summary>
        /// Leaves the battle. It clears the room type and disposes the battle controller and its
        /// light. Then it hides this window and restores the world map, reusing an existing world
        /// window or loading one. Last it re-enables world music and unloads hotfix-package assets
        /// before unused resources.
        /// </summary>
        public void OnClickBtnGoBack(GameObject go)
        {
            CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType = ClientData.CreateRoomType.Unknown;
            AppInterface.GUIModule.FashionBattleCtrl.Dispose();
            AppInterface.GUIModule.FashionBattleCtrl.DestoryLight();
            UIManager.HideUIWnd(this.UIID);
            AppInterface.GUIModule.WorldMapCtrl.SetActive(true);
            UIWndBase worldWnd = UIManager.GetUIWnd(UIFlag.ui_world);
            if (worldWnd != null)
            {
                worldWnd.SetActiveByRoot(true);
            }
            else
            {
                CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
            }
            AppInterface.BGMModule.GetBGM().SetDataState(true);
            YooAssetLoadAot.Single.UnloadAllAssets(PackageType.Hotfix);
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// The star effect is loaded only when the field is null, and OnHideWnd nulls it, so each
        /// reopening loads it again. The display stays hidden until PlayGame.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            AppInterface.GUIModule.FashionBattleCtrl.SetBattleMainWnd();
            AppInterface.GUIModule.FashionBattleCtrl.InitMapScenes();
            InitAudio();
            if (starEffect == null)
            {
                starEffect = new EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI, "uifx_wujiaoxing_001");
                starEffect.Load(LoadEffectCallback);
            }
            SetUINodeActive(false);
        }

        public void PlayGame()
        {
            SetUINodeActive(true);
            CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType = ClientData.CreateRoomType.FashionBattle;
            AppInterface.GUIModule.FashionBattleCtrl.InitMapInfo();
        }

        public void ShowPlayerName()
        {
            m_playerNameLabel.text = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleName;
        }

        public void SetPlayerScore(int score)
        {
            m_playerScoreLabel.text = score.ToString();
        }

        public void SetPlayerScoreShow(bool show)
        {
            m_playerScoreLabel.gameObject.SetActive(show);
        }

        public void SetPlayerNameShow(bool show)
        {
            m_playerNameLabel.gameObject.SetActive(show);
        }

        public void ShowNpcName(string name)
        {
            m_npcNameLabel.text = name;
        }

        public void SetNpcScore(int score)
        {
            m_npcScoreLabel.text = score.ToString();
        }

        public void SetNpcScoreShow(bool show)
        {
            m_npcScoreLabel.gameObject.SetActive(show);
        }

        public void SetNpcNameShow(bool show)
        {
            m_npcNameLabel.gameObject.SetActive(show);
        }

        /// <summary>
        /// Runs on GameDefine.Mono, so the matching animation continues even if this window's
        /// GameObject is deactivated.
        /// </summary>
        public void PlayMatchEffect(Action back)
        {
            m_playMatchEffectBack = back;
            GameDefine.Mono.StartCoroutine(LoadSelfPlayerModel());
        }

        /// <summary>
        /// In the first stage, the opponent name comes straight from saved preferences, or is empty
        /// if none is saved. Otherwise a three-second matching animation runs.
        /// </summary>
        public IEnumerator LoadSelfPlayerModel()
        {
            //匹配效果
            if(CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.IsFirstStage())
            {
                ShowNpcName(PlayerPrefs.GetString("NpcNamePrefsString", ""));
                SetNpcNameShow(true);
            }
            else
            {
                // The tip label gains a dot every 0.2 s. After the third dot it shows base plus
                // three dots, and the next tick shows base plus one dot again. The NPC name is
                // re-rolled every 0.15 s.
                float m_effectTime = 3;
                var showName = Localization.Get("匹配中");
                string temp = showName;
            
                uint showPointNum = 0;
                float delayTime = 0.2f;
                float npcDelayTime = 0.15f;
                ShowNpcName(Config_t_name.Singleton.GetRandomName());
                SetNpcNameShow(true);
                m_npcTipsScoreLabel.gameObject.SetActive(true);
                while (m_effectTime > 0)
                {
                    if (delayTime <= 0)
                    {
                        temp += ".";
                        showPointNum++;
                        m_npcTipsScoreLabel.text = temp;
                        if (showPointNum == 3)
                        {
                            showPointNum = 0;
                            temp = showName;               
                        }
                        delayTime = 0.2f;
                    }
                    else
                    {
                        delayTime -= Time.deltaTime;
                    }


                    if (npcDelayTime <= 0)
                    {
                        ShowNpcName(Config_t_name.Singleton.GetRandomName());
                        npcDelayTime = 0.15f;
                    }
                    else
                    {
                        npcDelayTime -= Time.deltaTime;
                    }
                    yield return null;
                    // Time is subtracted after the yield, so each loop pass consumes one frame's
                    // delta.
                    m_effectTime -= Time.deltaTime;
                }
            }
            m_npcTipsScoreLabel.gameObject.SetActive(false);

            // The callback fires right after matching. The names stay visible for two more seconds
            // before both are hidden.
            if(m_playMatchEffectBack!=null)
            {
                m_playMatchEffectBack();
            }
            yield return new WaitForSeconds(2);
            SetNpcNameShow(false);
            SetPlayerNameShow(false);
        }

        /// <summary>
        /// partIds must hold at least as many entries as m_partInfoList. Each cell receives 0 as
        /// the current selection, so none is marked selected.
        /// </summary>
        public void RefreshPartInfo(List<uint> partIds)
        {
            m_currentSelectPartId = 0;
            for (int i = 0; i < m_partInfoList.Count; i++)
            {
                m_partInfoList[i].UpdatePartInfo(partIds[i], m_currentSelectPartId, this);
            }
        }

        public void SetPartInfoShow(bool show)
        {
            isShowPartInfo = show;
            if (show)
            {
              // TweenPosition.Begin reuses the object's TweenPosition component, so finish
              // handlers added here stay on that component.
              var tweenPosition =  TweenPosition.Begin(m_selectPartInfo.gameObject, 0.5f, new Vector3(0, 0, 0));
                tweenPosition.method = UITweener.Method.EaseInOut;

                // The novice guide opens only while the saved flag is 0. The handler sets the flag
                // to 1 and clears itself, so the guide appears once per device.
                if (PlayerPrefs.GetInt(AppearanceValueMatch.AppearanceValueMatchStartPlotController.AppearanceValueMatchFunctionalGuidancePrefsString, 0) == 0)
                {
                    tweenPosition.AddOnFinished(() =>
                    {
                        if (PlayerPrefs.GetInt(AppearanceValueMatch.AppearanceValueMatchStartPlotController.AppearanceValueMatchFunctionalGuidancePrefsString, 0) == 0)
                        {
                            UI_OptionalNoviceGuideWnd.Create(Config_t_novice_guide_premium.Singleton.GetConfig(2, 1));
                            PlayerPrefs.SetInt(AppearanceValueMatch.AppearanceValueMatchStartPlotController.AppearanceValueMatchFunctionalGuidancePrefsString, 1);
                            tweenPosition.onFinished.Clear();
                        }
                    });
                }
            }
            else
            {
               var tween = TweenPosition.Begin(m_selectPartInfo.gameObject, 0.5f, new Vector3(200, 0, 0));
                tween.method = UITweener.Method.EaseInOut;
            }
        }

        /// <summary>
        /// score needs at least as many entries as m_scoreObjects. Each card is dropped to y=-200
        /// and then flips up to y=0, with starts staggered by 0.6 s (cards 0, 1, 2 start at 0, 0.6,
        /// 1.2 s).
        /// </summary>
        public void ShowScore(List<byte> score,Action back)
        {
            var delayCallBack = back;
            uint m_showIndex = 0;
            for (int i = 0; i < m_scoreObjects.Count; i++)
            {
                var item = m_scoreObjects[i];
                var tempPos = item.transform.localPosition;
                tempPos.y = -200;
                item.transform.localPosition = tempPos;
                m_scoreLabels[i].text = score[i].ToString();
                 tempPos.y =0;

                // m_showIndex is shared by all the closures and counts finished cards. When the
                // last one reports, every card is hidden and back is passed on.
                StartCoroutine(SetScoreObjectShow(m_scoreObjects[i], () => {
                    m_showIndex++;
                    if (m_showIndex >= m_scoreObjects.Count)
                    {
                        HideScoreObject(delayCallBack);
                        m_showIndex = 0;
                    }
                }, tempPos, false, i*0.6f));
            }
        }

        /// <summary>
        /// All cards turn back down to y=-200 after 1.5 s. Only the last card carries the callback,
        /// and since all share the same delay and duration, it signals when the set is done.
        /// </summary>
        private void HideScoreObject(Action back)
        {
            for (int i = 0; i < m_scoreObjects.Count;i++) {
                var tempPos = m_scoreObjects[i].transform.localPosition;
                tempPos.y = -200;
                if (i == m_scoreObjects.Count-1)
                {
                    StartCoroutine(SetScoreObjectShow(m_scoreObjects[i], back, tempPos, true, 1.5f));
                }
                else
                { StartCoroutine(SetScoreObjectShow(m_scoreObjects[i], null, tempPos, true, 1.5f)); }
            }
        }

        /// <summary>
        /// Rotates and moves one card after delayTime. Showing turns it +180 on Y from its current
        /// angle, e.g. from (0,0,0) to (0,180,0). Hiding turns it to (0,-180,0). Resetting
        /// tweenFactor restarts the tween from its from value.
        /// </summary>
        IEnumerator SetScoreObjectShow(GameObject obj, Action back, Vector3 tagetPos, bool isHide, float delayTime = 0)
        {
            yield return new WaitForSeconds(delayTime);
            var tween = obj.GetComponent<TweenRotation>();
            var tempRot = new Vector3(0, -180, 0);
            if (isHide)
            {
                tween.from = obj.transform.localRotation.eulerAngles;
                tween.to = tempRot;
            }
            else
            {
                tween.from = obj.transform.localRotation.eulerAngles;
                tween.to = tween.from - tempRot;
                AudioManager.PlayAudio("catwalk_paizi");
            }

            tween.duration = 0.5f;
            tween.tweenFactor = 0;
            // Added as a one-shot delegate, so it is removed after firing and does not run on the
            // card's next flip.
            EventDelegate.Add(tween.onFinished, new EventDelegate(() => {
                if (back != null)
                {
                    back();
                }
            }), true);
            tween.PlayForward();
            var tweenPositoin = TweenPosition.Begin(obj, 0.5f, tagetPos);
            tweenPositoin.method = UITweener.Method.EaseInOut;
            if(isHide)
            {
                AudioManager.PlayAudio("catwalk_cheer");
            }
        }

        /// <summary>
        /// The title starts at zero scale, 260 units below center. Starting the coroutine by name
        /// allows it to be stopped by name.
        /// </summary>
        public void PlayTitleEffect()
        {
            m_titleNode.transform.localPosition = new Vector3(0, -260, 0);
            m_titleNode.transform.localScale = Vector3.zero;
            m_titleNode.SetActive(true);
            StartCoroutine("PlayTitleShowEffect");
        }

        /// <summary>
        /// There are two phases, each waiting for its tween to clear m_playTitleEffect. First the
        /// title scales up in place, after a 0.5 s wait and a 0.2 s tween delay. After a two-second
        /// pause it rises to the center.
        /// </summary>
        IEnumerator PlayTitleShowEffect()
        {
            yield return new WaitForSeconds(0.5f);
            var tweenScale = TweenScale.Begin(m_titleNode.gameObject, 0.25f, Vector3.one);
            tweenScale.delay = 0.2f;
            tweenScale.method = UITweener.Method.EaseIn;
            tweenScale.AddOnFinished(PlayTitleEffectBack);
            m_playTitleEffect = true;
            while (m_playTitleEffect)
            {
                yield return null;
            }

            yield return new WaitForSeconds(2);

            var tweenPosition = TweenPosition.Begin(m_titleNode.gameObject, 0.3f, new Vector3(0, 0, 0));
            tweenPosition.method = UITweener.Method.EaseIn;
            tweenPosition.AddOnFinished(PlayTitleEffectBack);

           var tweenScale1= TweenScale.Begin(m_titleNode.gameObject, 0.3f, Vector3.one);
            tweenScale1.method = UITweener.Method.EaseIn;
            m_playTitleEffect = true;
            while (m_playTitleEffect)
            {
                yield return null;
            }
            // Destroys every TweenScale and TweenPosition on the title and its children, including
            // inactive ones, so later Begin calls on this node add fresh components.
            TweenScale[] findTweenScales = m_titleNode.GetComponentsInChildren<TweenScale>(true);
            if (findTweenScales != null)
            {
                for (int i = findTweenScales.Length - 1; i >= 0; i--)
                {
                    Destroy(findTweenScales[i]);
                }
                findTweenScales = null;
            }

            TweenPosition[] tweens = m_titleNode.GetComponentsInChildren<TweenPosition>(true);
            if (tweens != null)
            {
                for (int i = tweens.Length - 1; i >= 0; i--)
                {
                    Destroy(tweens[i]);
                }
                tweens = null;
            }
        }

        private void PlayTitleEffectBack()
        {
            m_playTitleEffect = false;
        }

        /// <summary>
        /// Slides the title to the center when shown or to y=160 when hidden. SetOnFinished
        /// replaces any earlier finish handler on that tween.
        /// </summary>
        public void SetTitleShow(bool show,Action back)
        {
            m_titleNode.SetActive(show);
            TweenPosition tween=null;
            if (show)
            {
                tween = TweenPosition.Begin(m_titleNode.gameObject, 0.5f, new Vector3(0, 0, 0));
            }
            else
            {
                tween = TweenPosition.Begin(m_titleNode.gameObject, 0.5f, new Vector3(0, 160, 0));
            }
            tween.method = UITweener.Method.EaseInOut;
            tween.SetOnFinished(() => {
                if (back != null)
                {
                    back();
                }
            });
        }

        public void SetTitleNameLabel(string name)
        {
            m_mapNameLabel.text = name;
        }

        public void SetMapTypeNameLabel(string name)
        {
            m_mapTypeNameLabel.text = name;
        }

        /// <summary>
        /// Loads a texture from the "FashionBattle/" folder. The image is assigned only when the
        /// asynchronous load completes.
        /// </summary>
        public void SetMaptTypeTexture(string name)
        {
            typeAsset = new MainImageAssetItem("FashionBattle/", name,true);
            typeAsset.Load(() => { m_mapTypeTexture.mainTexture = typeAsset.TexObject; });
        }

        /// <summary>
        /// Clicking the already selected part does nothing. Otherwise the previous cell is
        /// unmarked, the new one marked, and the choice sent to the controller.
        /// </summary>
        public void OnClickCell(UI_CellPartInfo w)
        {
            if (w.equipId == m_currentSelectPartId)
                return;

            if (m_selecPartInfo != null)
            {
                m_selecPartInfo.SetSelectObjectShow(false);
            }
            m_currentSelectPartId = w.equipId;
            m_selecPartInfo = w;
            m_selecPartInfo.SetSelectObjectShow(true);
            AppInterface.GUIModule.FashionBattleCtrl.PlayerSelectEquip(m_currentSelectPartId);
        }

        /// <summary>
        /// Works only while the part panel is shown, so repeat confirmations after it slides away
        /// are ignored. It sends the last clicked id rather than w's id, which is 0 if nothing was
        /// clicked.
        /// </summary>
        public void OnSureSelect(UI_CellPartInfo w)
        {
            if (isShowPartInfo)
            {
                SetPartInfoShow(false);
                AppInterface.GUIModule.FashionBattleCtrl.PlayerSureSelectEquip(m_currentSelectPartId);
            }
        }

        public void SetMouse(float x,float y)
        {
            m_battCameraCtrl.SetMouse(x, y);
        }

        /// <summary>
        /// Passes the zoom limits and default distance to the battle camera, logging the values
        /// first.
        /// </summary>
        public void SetDis(float min,float max,float defaultDis)
        {
            Debug.Log(string.Format("SetDis{0},{1},{2}", min, max, defaultDis));
            m_battCameraCtrl.SetDis(min, max, defaultDis);
        }

        public void SetOffsetY(float offsetY)
        {
            m_battCameraCtrl.SetOffsetY(offsetY);
        }

        public void SetDistance(float value)
        {
            m_battCameraCtrl.Distance = value;
        }

        /// <summary>
        /// Stops any earlier countdown so only one drives the timer sprite. Runs on
        /// GameDefine.Mono.
        /// </summary>
        public void ShowCountDown(float time)
        {
            
            if (_countDownEnum != null)
            {
                GameDefine.Mono.StopCoroutine(_countDownEnum);
            }
            _countDownEnum = PlayTimeEffect(time);
            GameDefine.Mono.StartCoroutine(_countDownEnum);
        }

        /// <summary>
        /// Fill falls from 1 as time passes. With showTime 10, after 2.5 s the fill is 1 - 0.25 =
        /// 0.75. If no part was clicked when time runs out, 0 is added to the controller's
        /// selected-part list.
        /// </summary>
        private IEnumerator PlayTimeEffect(float showTime)
        {
            float currentTime = 0;
            while(currentTime<showTime)
            {
                float fillAmount = (currentTime / showTime);
                fillAmount = fillAmount > 1 ? 1 : fillAmount;
                m_timeSprite.fillAmount = 1-fillAmount;
                currentTime += Time.deltaTime;
                yield return null;
            }
            if(m_currentSelectPartId==0)
            {
                AppInterface.GUIModule.FashionBattleCtrl.m_selectPartItemId.Add(0);
            }
        }

        /// <summary>
        /// The sprite name is the enum name in lower case. A Prefect rating instead picks one of
        /// prefectName at random; the int RandomRange excludes its upper bound, giving indices 0 to
        /// 2. The same name selects the "catwalk_" sound.
        /// </summary>
        public void PlayScoreType(PartScoreType type)
        {
            string spriteName = type.ToString().ToLowerInvariant();
            if (type==PartScoreType.Prefect)
            {
                int randomrRName= UnityEngine.Random.RandomRange(0, prefectName.Length);
                spriteName = prefectName[randomrRName];
            }
            
            m_scoreTypeObj.spriteName = spriteName; 
            m_scoreTypeObj.MakePixelPerfect();
            m_scoreTypeObj.alpha = 1;
            // Position is zeroed before offsetPos is added, so the rise always targets (0,80,0).
            m_scoreTypeObj.transform.localPosition = Vector3.zero;
            float downDuration = 0.5f;
            float upDuration = 0.5f;
            Vector3 offsetPos = new Vector3(0,80,0);
            offsetPos += m_scoreTypeObj.gameObject.transform.localPosition;
            TweenScale tScale = m_scoreTypeObj.GetComponent<TweenScale>();
            TweenAlpha tweenAlpha = m_scoreTypeObj.GetComponent<TweenAlpha>();
            TweenPosition tweenPosition = m_scoreTypeObj.GetComponent<TweenPosition>();
            // After the 0.5 s scale-in, the sprite fades and rises for 0.5 s, then is hidden. Each
            // handler clears itself after running.
            tScale.SetOnFinished(() =>
            {
                tweenAlpha.duration = upDuration;
                tweenAlpha.SetOnFinished(()=> { HideSoreTypeObj() ; tweenAlpha.onFinished.Clear(); });
                tweenAlpha.tweenFactor = 0;
                tweenAlpha.PlayForward();

                tweenPosition.from = m_scoreTypeObj.transform.localPosition;
                tweenPosition.to = offsetPos;
                tweenPosition.duration = upDuration;
                tweenPosition.tweenFactor = 0;
                tweenPosition.PlayForward();
                tScale.onFinished.Clear();
            });
            tScale.duration = downDuration;
            tScale.tweenFactor = 0;
            tScale.PlayForward();
            m_scoreTypeObj.gameObject.SetActive(true);
            AudioManager.PlayAudio(string.Format("catwalk_{0}", spriteName));
        }

       
        /// <summary>
        /// Counts the displayed score up from curScore by one per star, pulsing the label each
        /// step. The step delay is 1/starNum capped at 0.2 s: 10 stars take 0.1 s each, 3 stars
        /// take 0.2 s each. With 0 stars the delay is infinite, capped to 0.2, and the loop never
        /// runs.
        /// </summary>
        public IEnumerator PlayScoreElf(int starNum,bool isPlayer,int curScore)
        {
            StarElf(isPlayer);
            float delayTime = 1.0f / starNum;
            delayTime = delayTime > 0.2f ? 0.2f : delayTime;
            for (int i = 0; i < starNum; i++)
            {
                if (isPlayer)
                {
                    m_playerScoreLabel.text = (++curScore).ToString();
                    m_playerScoreTween.tweenFactor = 0;
                    m_playerScoreTween.PlayForward();
                }
                else
                {
                    m_npcScoreLabel.text = (++curScore).ToString();
                    m_npcScoreTween.tweenFactor = 0;
                    m_npcScoreTween.PlayForward();
                }
                yield return new WaitForSeconds(delayTime);
            }
            yield return null;
        }

        /// <summary>
        /// Toggles the effect off and on so its enable-time playback starts again. Requires
        /// LoadEffectCallback to have created the effect objects.
        /// </summary>
        void StarElf(bool isPlayer)
        {
            if (isPlayer)
            {
                playerStarEffectObj.SetActive(false);
                playerStarEffectObj.SetActive(true);
            }
            else
            {
                npcStarEffectObj.SetActive(false);
                npcStarEffectObj.SetActive(true);
            }
        }

        /// <summary>
        /// Creates two inactive copies of the star effect, centered under the NPC and player score
        /// labels.
        /// </summary>
        private void LoadEffectCallback()
        {
            npcStarEffectObj = Instantiate(starEffect.Prefab, m_npcScoreLabel.gameObject.transform) as GameObject;
            npcStarEffectObj.transform.localPosition = Vector3.zero;
            npcStarEffectObj.SetActive(false);
            playerStarEffectObj = Instantiate(starEffect.Prefab, m_playerScoreLabel.gameObject.transform) as GameObject;
            playerStarEffectObj.transform.localPosition = Vector3.zero;
            playerStarEffectObj.SetActive(false);
        }

        private void HideSoreTypeObj()
        {
            m_scoreTypeObj.gameObject.SetActive(false);
        }

        public void SetUINodeActive(bool show)
        {
            m_uiNode.SetActive(show);
        }

        /// <summary>
        /// Hides names, scores, title, rating sprite and star effects. The star effect objects must
        /// already exist.
        /// </summary>
        public void ResetUIShow()
        {
            SetPlayerNameShow(false);
            SetPlayerScoreShow(false);
            SetNpcNameShow(false);
            SetNpcScoreShow(false);
            m_titleNode.SetActive(false);
            HideSoreTypeObj();
            playerStarEffectObj.SetActive(false);
            npcStarEffectObj.SetActive(false);
        }
        /// <summary>
        /// Stops the countdown, destroys the loaded texture and star effect, and deletes the ten
        /// clips preloaded by InitAudio.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (_countDownEnum != null)
            {
                GameDefine.Mono.StopCoroutine(_countDownEnum);
                _countDownEnum = null;
            }
            if(typeAsset!=null)
            {
                typeAsset.Destroy();
                typeAsset = null;
            }
            if(starEffect!=null)
            {
                starEffect.Destroy();
                starEffect = null;
            }
            AudioManager.DeleteAudio("catwalk_bgm");
            AudioManager.DeleteAudio("catwalk_click");
            AudioManager.DeleteAudio("catwalk_dressup");
            AudioManager.DeleteAudio("catwalk_prefect");
            AudioManager.DeleteAudio("catwalk_great");
            AudioManager.DeleteAudio("catwalk_cool");
            AudioManager.DeleteAudio("catwalk_cheer");
            AudioManager.DeleteAudio("catwalk_win");
            AudioManager.DeleteAudio("catwalk_lose");
            AudioManager.DeleteAudio("catwalk_paizi");
        }
    }
}
