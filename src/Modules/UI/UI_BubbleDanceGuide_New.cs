/*
 * Runs a scripted tutorial window for bubble notes. On show it loads a teaching background, then a
 * coroutine captures a blurred screenshot and loads three demo effect prefabs. It then takes the
 * player through single, long and slide notes, with a spawned-note loop for each, and ends with a
 * dialog that closes the guide. A second coroutine keeps the guide BGM going by rebroadcasting its
 * start message once per clip length. Each step waits on m_index: GuideEtor snapshots it in
 * curStep and spins until the Next button (through GoNext) or a dialog click raises it, and
 * OnHideWnd ends both coroutines and releases the loaded assets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using ClientData;
using UnityEngine;
using UnityEngine.Video;
namespace Modules.UI
{
    public class UI_BubbleDanceGuide_New : UI_AutoSortDepthWnd
    {
        [SerializeField] private UI_DanceGuideWidget m_guideWidget;
        [SerializeField] private GameObject m_Obj_VideoPanel;
        [SerializeField] private GameObject m_Obj_UIPanel;
        [SerializeField] private VideoPlayer m_VideoPlayer;
        [SerializeField] private UITexture m_Tex_Video;
        [SerializeField] private UITexture m_Tex_Virtual;
        [SerializeField] private GameObject m_Btn_Next;
        [SerializeField] private UILabel m_Label_Title;
        [SerializeField] private UILabel m_Label_Task;
        [SerializeField] private UITexture m_Tex_Tip;
        [SerializeField] private UILabel m_Label_Tip;
        [SerializeField] private GameObject m_Note_Teach;
        [SerializeField] private GuideSingleNote m_noteSingle;
        [SerializeField] private GuideDoubleNote m_noteDouble;
        [SerializeField] private GuideLongNote m_noteLong;
        [SerializeField] private GuideSlideNote m_noteSlide;
        
        /// <summary>
        /// Each effect loaded in GuideEtor is added here so OnHideWnd can destroy it.
        /// </summary>
        private List<EffectAssetItem> effectAsset = new List<EffectAssetItem>();
        /// <summary>
        /// Tip image for the task in progress; ClearTex releases it before the next task, and
        /// OnHideWnd releases the last one.
        /// </summary>
        private MainImageAssetItem TipTexAsset;
        /// <summary>
        /// Demo instances for single, long and slide bubbles, in that order; the load callbacks in
        /// GuideEtor fill the slots and ShowPrefabTip reads slot step - 1.
        /// </summary>
        private GameObject[] PrefabObj = new GameObject[3];
        protected override UIFlag UIFlag => UIFlag.ui_dance_bubble_guide_new;
        
        /// <summary>
        /// Progress counter raised by OnClickDialog and GoNext; GuideEtor waits while it still
        /// equals curStep, so one click releases one wait.
        /// </summary>
        private int m_index;
        /// <summary>
        /// Set to false in StartGuide; GoNext calls FinishDance only when it is true.
        /// </summary>
        private bool m_danceEnd;
        private Coroutine m_guideCoroutine;
        /// <summary>
        /// Snapshot of m_index taken when a step starts waiting for a click.
        /// </summary>
        private int curStep;
        /// <summary>
        /// Notes spawned so far in the current task, shown as the first number of the x/3 counter.
        /// </summary>
        private int sTime;


        protected override void SetWndFlag()
        {
            // Same flag as the UIFlag property above.
            m_UIID = UIFlag.ui_dance_bubble_guide_new;
        }
        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            m_guideWidget.OnClickDialogEvent = OnClickDialog;
        }

        private void OnClickDialog()
        {
            // Shares m_index with GoNext, so a click on the guide dialog releases a waiting step
            // just like the Next button.
            m_index++;
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            
            // The handler is assigned rather than added, so showing the window again does not
            // stack handlers.
            UIEventListener.Get(m_Btn_Next).onClick = ClickNextBtn;
            
            // Loaded only while no instance is held; OnHideWnd destroys it and sets it null, so
            // each show loads it again.
            if (TeachTex == null)
            {
                TeachTex = new MainImageAssetItem(@"UI_BG/", "guidedanceteach_new", true, false);
                TeachTex.Load(()=>
                {
                    m_Tex_Video.mainTexture = TeachTex.TexObject;
                });
            }
            StartGuide();
        }
	
        private void StartGuide()
        {
            // Resets the counter so the first task's wait, which compares against curStep 0,
            // starts in step.
            m_index = 0;
            m_danceEnd = false;
            // The coroutines run on GameDefine.Mono rather than this window, so OnHideWnd stops
            // them: GuideEtor by its handle, PlayLoopBGM through isBGMOver.
            m_guideCoroutine = GameDefine.Mono.StartCoroutine(GuideEtor());
            GameDefine.Mono.StartCoroutine(PlayLoopBGM());
        }
        

        private IEnumerator GuideEtor()
        {
            int singTime = 0;
            int singNum = 0;
            
            // 开始截屏模糊底图
            RapidBlurEffect.RenderStart();
            Texture2D blurTex;
            // Waiting for the end of the frame lets the blur pass started above render before the
            // full-screen capture; the capture becomes the backdrop of m_Tex_Virtual, and the blur
            // is then turned off.
            yield return new WaitForEndOfFrame();
            blurTex = CommonFunc.CaptureCamera(NGUITools.FindCameraForLayer(gameObject.layer), new Rect(0, 0, Screen.width, Screen.height));
            m_Tex_Virtual.mainTexture = blurTex;
            RapidBlurEffect.RenderEnd();
            
            // Each load callback instantiates its prefab hidden under m_Note_Teach, stores it in
            // its PrefabObj slot and increments loadIndex; the loop below waits until loadIndex
            // reaches prefabCount, so the first ShowPrefabTip finds all three slots filled.
            int prefabCount = 3;
            int loadIndex = 0;
            
            EffectAssetItem simplepao = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_GuideHelp, "help_paopao_dan_001");
            effectAsset.Add(simplepao);
            simplepao.Load(() =>
            {
                var go = UnityEngine.Object.Instantiate(simplepao.Prefab,m_Note_Teach.transform) as GameObject;
                go.transform.localPosition = Vector2.zero;
                go.SetActive(false);
                
                PrefabObj[0] = go;
                loadIndex++;
            });
            EffectAssetItem simplepao1 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_GuideHelp, "help_paopao_chang_001");
            effectAsset.Add(simplepao1);
            simplepao1.Load(() =>
            {
                var go = UnityEngine.Object.Instantiate(simplepao1.Prefab,m_Note_Teach.transform) as GameObject;
                go.transform.localPosition = Vector2.zero;
                go.SetActive(false);
                
                PrefabObj[1] = go;
                loadIndex++;
            });
            EffectAssetItem simplepao2 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_GuideHelp, "help_paopao_hua_001");
            effectAsset.Add(simplepao2);
            simplepao2.Load(() =>
            {
                var go = UnityEngine.Object.Instantiate(simplepao2.Prefab,m_Note_Teach.transform) as GameObject;
                go.transform.localPosition = Vector2.zero;
                go.SetActive(false);
                
                PrefabObj[2] = go;
                loadIndex++;
            });
            while (loadIndex<prefabCount)
            {
                yield return null;
            }

            yield return new WaitForSeconds(1.5f);

            //任务1（单键）
            curStep = 0;
            ClearTex();
            // Opens the tip panel with the single-note demo; Next appears after 1.5 s, and the
            // loop waits until m_index moves off curStep.
            ShowPrefabTip(1);
            PlayGuideAudio(eGuideBubbleAudio.guideaudio_7,true);
            yield return new WaitForSeconds(1.5f);
            m_Btn_Next.SetActive(true);
            while (curStep == m_index)
            {
                yield return null;
            }
            
            PlayGuideAudio(eGuideBubbleAudio.guideaudio_7,false);
            // The tip image loads asynchronously and lands in m_Tex_Tip when its callback runs.
            TipTexAsset = new MainImageAssetItem(@"NoviceGuide/", "sign_popsingle", true, true);
            TipTexAsset.Load(() =>
            {
                m_Tex_Tip.mainTexture = TipTexAsset.TexObject;
            });
            
            singTime = 3;
            m_Label_Task.text = string.Format(Localization.Get("[{0}]完成[-][{1}]{2}/{3}[-][{4}]次音符操作[-]"), "577DACFF", "2EC5C0FF", sTime, singTime, "577DACFF");
            yield return new WaitForSeconds(1.5f);
            // Runs once per spawned note: sTime is incremented whether or not the player hits, so
            // the loop spawns singTime minus the starting sTime notes.
            while (sTime < singTime)
            {
                m_Label_Task.text = string.Format(Localization.Get("[{0}]完成[-][{1}]{2}/{3}[-][{4}]次音符操作[-]"), "577DACFF", "2EC5C0FF", sTime, singTime, "577DACFF");
                m_noteSingle.ShowStar = false;
                m_noteSingle.Show();
                
                m_noteSingle.gameObject.SetActive(false);
                m_noteSingle.OnHide = (() =>
                {
                });
                // The callback reads the field sTime when it fires, which is after the increment
                // below, so a hit on the first note shows 1/3.
                m_noteSingle.OnClickDone = (() =>
                {
                    m_Label_Task.text = string.Format(Localization.Get("[{0}]完成[-][{1}]{2}/{3}[-][{4}]次音符操作[-]"), "577DACFF", "2EC5C0FF", sTime, singTime, "577DACFF");
                });
                singNum = 0;
                // The note's parent gets a random offset from GetRandomPos before the note is
                // activated.
                m_noteSingle.transform.parent.localPosition = GetRandomPos();

                m_noteSingle.gameObject.SetActive(true);
                m_noteSingle.AutoPlayAnim(() =>
                {
                    singNum = singTime;
                },()=>
                {
                    singNum = singTime;
                });
                sTime++;
                yield return new WaitForSeconds(1.3f);
                // CheckHaveDone runs 1.3 s after the spawn, then the note is hidden and a 1 s gap
                // follows before the next one.
                m_noteSingle.CheckHaveDone();
                m_noteSingle.gameObject.SetActive(false);
                yield return new WaitForSeconds(1f);
            }

            m_noteSingle.HideEffect();
            //任务2（长键）
            curStep = m_index;
            // curStep was just taken from m_index because the first task's click already moved it
            // on; ClearTex drops the previous task's tip image before the new panel opens.
            ClearTex();
            ShowPrefabTip(2);
            PlayGuideAudio(eGuideBubbleAudio.guideaudio_8,true);
            
            yield return new WaitForSeconds(2.5f);
            m_Btn_Next.SetActive(true);
            while (curStep == m_index)
            {
                yield return null;
            }
            PlayGuideAudio(eGuideBubbleAudio.guideaudio_8,false);
            
            TipTexAsset = new MainImageAssetItem(@"NoviceGuide/", "sign_poplong", true, true);
            TipTexAsset.Load(() =>
            {
                m_Tex_Tip.mainTexture = TipTexAsset.TexObject;
            });
            
            // Reset here, so this task's counter starts at 0/3.
            sTime = 0;
            singTime = 3;
            m_Label_Task.text = string.Format(Localization.Get("[{0}]完成[-][{1}]{2}/{3}[-][{4}]次音符操作[-]"), "577DACFF", "2EC5C0FF", sTime, singTime, "577DACFF");
            yield return new WaitForSeconds(2f);
            while (sTime < singTime)
            {
                m_Label_Task.text = string.Format(Localization.Get("[{0}]完成[-][{1}]{2}/{3}[-][{4}]次音符操作[-]"), "577DACFF", "2EC5C0FF", sTime, singTime, "577DACFF");
                m_noteLong.Show();
                
                m_noteLong.gameObject.SetActive(false);
                // OnHide clears isKeepHold, which ends the hold wait further down, and refreshes
                // the counter.
                m_noteLong.OnHide = (() =>
                {
                    m_noteLong.isKeepHold = false;
                    m_Label_Task.text = string.Format(Localization.Get("[{0}]完成[-][{1}]{2}/{3}[-][{4}]次音符操作[-]"), "577DACFF", "2EC5C0FF", sTime, singTime, "577DACFF");
                });
                // A failed hold hides the note.
                m_noteLong.OnFaild = (() =>
                {
                    m_noteLong.gameObject.SetActive(false);
                });

                m_noteLong.gameObject.SetActive(false);
                while (m_noteLong.gameObject.activeSelf)
                {
                    yield return null;
                }

                m_noteLong.transform.parent.localPosition = GetRandomPos();
                m_noteLong.gameObject.SetActive(true);
                m_noteLong.AutoPlayAnim(() =>
                {
                    //success
                },()=>
                {
                    //faile
                });
                sTime++;
                //音符落下
                yield return new WaitForSeconds(1.3f);
                m_noteLong.CheckHaveDone();
                // Keeps the note up while the player is holding; the loop ends once OnHide clears
                // isKeepHold.
                while (m_noteLong.isKeepHold)
                {
                    yield return null;
                }
                m_noteLong.gameObject.SetActive(false);
                yield return new WaitForSeconds(1);
            }
            m_noteLong.HideEffect();
            
            //任务3（滑动）
            curStep = m_index;
            // Same pattern as the earlier tasks: drop the old tip, show the slide demo, and wait
            // for the next click.
            ClearTex();
            ShowPrefabTip(3);
            PlayGuideAudio(eGuideBubbleAudio.guideaudio_9,true);
            
            yield return new WaitForSeconds(2.5f);
            m_Btn_Next.SetActive(true);
            while (curStep == m_index)
            {
                yield return null;
            }
            
            PlayGuideAudio(eGuideBubbleAudio.guideaudio_9,false);
            TipTexAsset = new MainImageAssetItem(@"NoviceGuide/", "sign_popslider", true, true);
            TipTexAsset.Load(() =>
            {
                m_Tex_Tip.mainTexture = TipTexAsset.TexObject;
            });
            
            // Reset here, so the slide counter starts at 0/3.
            sTime = 0;
            singTime = 3;
            m_Label_Task.text = string.Format(Localization.Get("[{0}]完成[-][{1}]{2}/{3}[-][{4}]次音符操作[-]"), "577DACFF", "2EC5C0FF", sTime, singTime, "577DACFF");
            yield return new WaitForSeconds(2f);
            while (sTime < singTime)
            {
                m_Label_Task.text = string.Format(Localization.Get("[{0}]完成[-][{1}]{2}/{3}[-][{4}]次音符操作[-]"), "577DACFF", "2EC5C0FF", sTime, singTime, "577DACFF");
                m_noteSlide.Show();
                
                m_noteSlide.gameObject.SetActive(false);
                m_noteSlide.OnHide = (() =>
                {
                });
                m_noteSlide.OnClickDone = (() =>
                {
                    m_Label_Task.text = string.Format(Localization.Get("[{0}]完成[-][{1}]{2}/{3}[-][{4}]次音符操作[-]"), "577DACFF", "2EC5C0FF", sTime, singTime, "577DACFF");
                });
                singNum = 0;
                m_noteSlide.transform.parent.localPosition = GetRandomPos();

                m_noteSlide.gameObject.SetActive(true);
                m_noteSlide.AutoPlayAnim(() =>
                {
                    singNum = singTime;
                },()=>
                {
                    //faile
                    singNum = singTime;
                });
                sTime++;
                yield return new WaitForSeconds(1.3f);
                m_noteSlide.CheckHaveDone();
                m_noteSlide.gameObject.SetActive(false);
                // A shorter 0.8 s gap separates slide notes.
                yield return new WaitForSeconds(.8f);
            }
            
            m_noteSlide.HideEffect();
            
            // Hides both panels; isBGMOver stops PlayLoopBGM from rebroadcasting once its current
            // wait ends.
            m_Obj_VideoPanel.SetActive(false);
            m_Obj_UIPanel.SetActive(false);
            isBGMOver = true;
            
            yield return null;
            
            // Sets m_index back to curStep so the wait below needs one more OnClickDialog or
            // GoNext after the dialog appears.
            m_index = curStep;
            //开始跳舞环节
            m_guideWidget.ShowDialog(Localization.Get("接下来，试着应用刚才学会的操作方式，完成一段表演吧！"), GuiderData.ActionType.Happy);
            PlayGuideAudio(eGuideBubbleAudio.guideaudio_10,true);
            while (m_index == curStep)
            {
                yield return null;
            }
            PlayGuideAudio(eGuideBubbleAudio.guideaudio_10,false);
            // Announces the end of the guide dance and sends false on the BGM message before the
            // window closes.
            Messenger.Broadcast(ClientRoom.str_EndGuideDance_New);
            Messenger<bool>.Broadcast(ClientRoom.str_StartGuideBGM,false);
            Close();
        }

        /// <summary>
        /// Set true at the end of GuideEtor and in OnHideWnd; PlayLoopBGM checks it only after each
        /// full wait.
        /// </summary>
        private bool isBGMOver;
        private IEnumerator PlayLoopBGM()
        {
            // Polls every frame until AudioManager returns a BGM source, then uses its clip length
            // as the period: with a 30 s clip the start message is rebroadcast every 30 s.
            Messenger<bool>.Broadcast(ClientRoom.str_StartGuideBGM,true);
            float lenth = 0;
            AudioSource aus = null;
            while (aus == null)
            {
                aus = AudioManager.GetAudioSource(eAudioChannel.BGM);
                yield return null;
            }
            
            lenth = aus.clip.length;
            while (!isBGMOver)
            {
                yield return new WaitForSeconds(lenth);
                if (!isBGMOver)
                {
                    Messenger<bool>.Broadcast(ClientRoom.str_StartGuideBGM,true);
                }
            }
        }

        private void PlayGuideAudio(eGuideBubbleAudio index,bool isPlay = true)
        {
            // When guide audio is switched off globally, both playing and stopping are skipped.
            if (!GameDefine.IsOpenGuideAudio)
            {
                return;
            }
            if (isPlay)
            {
                // The enum value's name is used as the clip name on the Dub channel, and stopping
                // clears that whole channel.
                AudioManager.PlayAudio(index.ToString(), eAudioChannel.Dub);
            }
            else
            {
                AudioManager.Stop(eAudioChannel.Dub);
            }
        }

        private void ShowPrefabTip(int step)
        {
            // Next stays hidden until GuideEtor re-enables it; steps 1 to 3 pick PrefabObj[step -
            // 1] and replay its Animation, and other values only switch the panels.
            m_Btn_Next.SetActive(false);
            m_Obj_VideoPanel.SetActive(true);
            m_Obj_UIPanel.SetActive(false);
            switch (step)
            {
                case 1:
                    m_Label_Title.text = Localization.Get("单键泡泡");
                    m_Label_Tip.text = Localization.Get("圆圈与泡泡重合时点击");
                    PrefabObj[0].SetActive(true);
                    PrefabObj[0].GetComponent<Animation>().Play();
                    break;
                case 2:
                    m_Label_Title.text = Localization.Get("长键泡泡");
                    m_Label_Tip.text = Localization.Get("圆圈与泡泡重合时按住，直到泡泡消失");
                    PrefabObj[1].SetActive(true);
                    PrefabObj[1].GetComponent<Animation>().Play();
                    break;
                case 3:
                    m_Label_Title.text = Localization.Get("滑键泡泡");
                    m_Label_Tip.text = Localization.Get("圆圈与泡泡重合时，顺着箭头方向滑动");
                    PrefabObj[2].SetActive(true);
                    PrefabObj[2].GetComponent<Animation>().Play();
                    break;
            }
        }
        
        private Vector3 GetRandomPos()
        {
            // Random.Range with int arguments excludes the maximum, so x is a whole number from
            // -100 to 399 and y from -200 to 199.
            float x = UnityEngine.Random.Range(-100, 400);
            float y = UnityEngine.Random.Range(-200, 200);
            return new Vector3(x, y, 0);
        }

        private void ClickNextBtn(GameObject go)
        {
            // Swaps back to the task panel and hides all three demo instances before advancing, so
            // the demo from ShowPrefabTip is gone when the notes start.
            m_Obj_VideoPanel.SetActive(false);
            m_Obj_UIPanel.SetActive(true);
            for (int i = 0; i < PrefabObj.Length; i++)
            {
                PrefabObj[i].SetActive(false);
            }
            GoNext();
        }

        private void GoNext()
        {
            // Raising m_index is what releases whichever wait GuideEtor is in.
            m_index++;
            if (m_danceEnd)
            {
                Common.AppInterface.DanceModule.FinishDance();
            }
        }
        private void ClearTex()
        {
            // With no tip loaded nothing happens; otherwise the asset is destroyed and the slot
            // cleared, so m_Tex_Tip stays empty until the next tip loads.
            if (TipTexAsset!=null)
            {
                TipTexAsset.Destroy();
                TipTexAsset = null;
                m_Tex_Tip.mainTexture = null;
            }
        }
        

        /// <summary>
        /// Teaching background shown in m_Tex_Video; loaded in OnShowWnd and destroyed in
        /// OnHideWnd.
        /// </summary>
        private MainImageAssetItem TeachTex;
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // PlayLoopBGM sees the flag only after its current wait, so it can outlive the window
            // by up to one clip length.
            isBGMOver = true;
            if (m_guideCoroutine != null)
                GameDefine.Mono.StopCoroutine(m_guideCoroutine);
            ClearTex();
            if (TeachTex!=null)
            {
                TeachTex.Destroy();
                TeachTex = null;
            }
            // Entries are destroyed and nulled, then the list is emptied so the next show starts
            // with none.
            for (int i = 0; i < effectAsset.Count; i++)
            {
                if (effectAsset[i]!= null)
                {
                    effectAsset[i].Destroy();
                    effectAsset[i] = null;
                }
            }
            effectAsset.Clear();
        }
        

    }
}
