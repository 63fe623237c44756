/*
 * Runs a turn-based shark-tooth party game window: an off-screen camera draws the shark model into
 * a RenderTexture that the UI shows, while events from the ClientDreamIsLand singleton drive
 * selection highlights, tooth presses, turn changes and the final results. InitWndOnAwake binds
 * the buttons and caches the room and role data. OnShowWnd then builds the camera before
 * LoadShark, because the shark is parented under that camera. The shark, tooth and sparkle models
 * load asynchronously, and the sparkle copy is attached only after the shark exists. AllTeethdic,
 * keyed "1" to "18", is the shared record of teeth still in play; TheDriver removes an entry when
 * its tooth is pressed. RegisterMessage and RemoveMessage pair every subscription, and OnHideWnd
 * releases the camera, texture and assets.
 */
using System;
using System.Collections.Generic;
using ClientData; using Room;
using Common;
using Common.Messenger;
using UIAnimation;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 老虎杯
    /// </summary>
    public class UI_DILandSharkWnd : UIWndBase
    {
        #region UI脚本上组件
        [SerializeField]
        private UILabel m_GameTitle;
        [SerializeField]
        private GameObject m_BtnEnableSpeaker;
        [SerializeField]
        private GameObject m_BtnEnableMicrophone;
        [SerializeField]
        private UISprite m_SprEnableSpeaker;
        [SerializeField]
        private UISprite m_SprEnableMicrophone;

        [SerializeField]
        private GameObject m_BtnScreenshot;
        [SerializeField]
        private GameObject m_BtnClose;
        [SerializeField]
        private GameObject m_BtnHelp;
        [SerializeField]
        private UITexture m_GameOverBG;
        [SerializeField]
        private UnityEngine.GameObject m_BtnGreet;
        /// <summary>
        /// Panel opened by the greet button.
        /// </summary>
        [SerializeField]
        private UI_DreamIsLand_State statePanel;
        #endregion 

        #region 游戏中

        [Header("Game")]
        [SerializeField]
        private GameObject m_BtnAffirt;
        [SerializeField]
        private GameObject m_BtnTurn;
        /// <summary>
        /// Visible only while it is the local player's turn, as set in OnWhoseTurn and hidden at
        /// game over.
        /// </summary>
        [SerializeField]
        private GameObject m_countDown;
        [SerializeField]
        private UILabel m_lblCount;
        /// <summary>
        /// Tip shown and faded in at the start of the local turn, and hidden on other players'
        /// turns and at game over.
        /// </summary>
        [SerializeField]
        private TweenAlpha ta_Tip;
        #endregion

        #region 游戏结束
        [Header("Finish")]
        [SerializeField]
        private UIGrid FinishRoot;
        [SerializeField]
        private TweenPosition tp_Gameover;//游戏结束动画
        [SerializeField]
        private GameObject m_gradeprefab;//结算Item预制
        /// <summary>
        /// Shows the RenderTexture that the shark camera renders into.
        /// </summary>
        [SerializeField]
        private UITexture ui_Tx;
        [SerializeField]
        GameObject btn_CloseEnd;
        /// <summary>
        /// Speech bubble shown for three seconds by IEShowQiPaoLabel.
        /// </summary>
        [SerializeField]
        private GameObject m_QiPao;
        [SerializeField]
        private UILabel m_QiPaoLabel;
        /// <summary>
        /// OnShowWnd sets its depth to -3 and OnGameOver raises it to 3, so the bubble can appear
        /// on top.
        /// </summary>
        [SerializeField]
        private UISprite ImgBg;
        #endregion

        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_dreamisland_shark;
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnGreet).onClick = OnClickGreet;
            UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
            UIEventListener.Get(btn_CloseEnd).onClick = OnClickCloseAndNextTeam;
            UIEventListener.Get(m_BtnHelp).onClick = OnClickHelp;
            UIEventListener.Get(m_BtnEnableMicrophone).onClick = OnClickBtnEnableMicrophone;
            UIEventListener.Get(m_BtnEnableSpeaker).onClick = OnClickBtnEnableSpeaker;
            UIEventListener.Get(m_BtnScreenshot).onClick = OnClickBtnScreenshot;
            UIEventListener.Get(m_BtnAffirt).onClick = OnClickAffirt;
            UIEventListener.Get(m_BtnTurn).onClick = OnClickTurn;

            // The as cast yields null if the current room is another type, and room is later used
            // for the tooth and game-over sounds.
            this.room = AppInterface.RoomModule.GetRoom() as DreamIsLandRoom;
            this.data = CSingleton<ClientPlayer>.Singleton.RoleInfo;
            // The title is read from the game config entry with key 102.
            m_GameTitle.text = Config_t_partyisland_game.Singleton.GetConfig(102).f_GameName;
        }
        /// <summary>
        /// The microphone starts enabled; each click flips the value and pushes it to the voice
        /// manager.
        /// </summary>
        private bool m_EnableMicrophone = true;

        #region UI事件
        /// <summary>
        /// 互动
        /// </summary>
        /// <param name="go"></param>
        private void OnClickGreet(GameObject go)
        {
            statePanel.ShowUI();
        }
        #endregion

        /// <summary>
        /// Each += here has a matching -= in RemoveMessage. Leaving one out would keep this window
        /// receiving game events after it hides. BiteExit goes to the uint overload of
        /// OnClickClose, which hides the window directly.
        /// </summary>
        public override void RegisterMessage()
        {

            CSingleton<ClientDreamIsLand>.Singleton.ClickShark += OnClickShark;
            CSingleton<ClientDreamIsLand>.Singleton.BiteExit += OnClickClose;
            CSingleton<ClientDreamIsLand>.Singleton.BiteSelectRes += OnBiteSelect;
            CSingleton<ClientDreamIsLand>.Singleton.BiteWhoseTurn += OnWhoseTurn;
            CSingleton<ClientDreamIsLand>.Singleton.BiteEntrueRes += OnBiteEntrueRes;
            CSingleton<ClientDreamIsLand>.Singleton.BiteFinish += OnGameOver;
            CSingleton<ClientDreamIsLand>.Singleton.BiteToothInfo += NotifyTeethCount;
            CSingleton<ClientDreamIsLand>.Singleton.BiteMyTurn += OnMyTurn;
        }

        public override void RemoveMessage()
        {
            CSingleton<ClientDreamIsLand>.Singleton.ClickShark -= OnClickShark;
            CSingleton<ClientDreamIsLand>.Singleton.BiteExit -= OnClickClose;
            CSingleton<ClientDreamIsLand>.Singleton.BiteSelectRes -= OnBiteSelect;
            CSingleton<ClientDreamIsLand>.Singleton.BiteWhoseTurn -= OnWhoseTurn;
            CSingleton<ClientDreamIsLand>.Singleton.BiteEntrueRes -= OnBiteEntrueRes;
            CSingleton<ClientDreamIsLand>.Singleton.BiteFinish -= OnGameOver;
            CSingleton<ClientDreamIsLand>.Singleton.BiteToothInfo -= NotifyTeethCount;
            CSingleton<ClientDreamIsLand>.Singleton.BiteMyTurn -= OnMyTurn;
        }
        /// <summary>
        /// The speaker starts disabled; OnClickBtnEnableSpeaker flips it.
        /// </summary>
        private bool m_EnableSpeaker = false;
        #region 生命周期
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            SetActiveByRoot(true);
            // The outline shader is looked up by name only once and then reused for every
            // highlight.
            if (HighlightShader == null)
            {
                HighlightShader = Shader.Find("NewEffect/Lightmap/Unlit-SimpleOutLine");
            }
            // The finish background loads asynchronously and is assigned to m_GameOverBG when
            // loading completes.
            m_imageAsset = new Common.MainImageAssetItem("UI_BG/", "bg_dreamisland_shark_finish", false, false);
            m_imageAsset.Load(() =>
            {
                m_GameOverBG.mainTexture = m_imageAsset.TexObject;
            });
            uint RoleID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            GameObject eyuCameraObj = new GameObject("eyuCamera");
            eyuCameraObj.SetActive(false); //默认不显示关闭
            Camera eyeCamera = eyuCameraObj.AddComponent<Camera>();
            // Requires an object at the path DanceRoot/Main Camera; if GameObject.Find returns
            // null, reading .transform throws.
            eyuCameraObj.transform.SetParent(GameObject.Find("DanceRoot/Main Camera").transform);
            // The camera sits 400 units up, and with a far clip of 10 it only draws nearby
            // objects, such as the shark holder placed 4 units ahead of it.
            eyuCameraObj.transform.position = new Vector3(0, 400, 0);
            eyuCameraObj.transform.rotation = Quaternion.identity;
            eyeCamera.depth = 5;
            eyeCamera.clearFlags = CameraClearFlags.SolidColor;
            eyeCamera.fieldOfView = 30;
            eyeCamera.farClipPlane = 10;

            // Root is the shark camera's transform. The shark holder is parented to it, so
            // LoadShark must run after this assignment, and UnLoadAsset destroys this object.
            Root = eyuCameraObj.transform;
            eyuCameraObj.SetActive(true);
            // The temporary 1080x720 texture with a 24-bit depth buffer is later returned with
            // ReleaseTemporary in UnLoadAsset.
            this.rtt = RenderTexture.GetTemporary(1080, 720, 24);
            this.rtt.antiAliasing = 2;
            this.rtt.filterMode = FilterMode.Bilinear;
            this.rtt.wrapMode = TextureWrapMode.Clamp;
            eyeCamera.targetTexture = this.rtt;
            this.ui_Tx.mainTexture = eyeCamera.targetTexture;
            LoadShark();
            ImgBg.depth = -3;
            ReadQiPaoText();
            HideMicrophoe();
        }

        /// <summary>
        /// 读取气泡text
        /// </summary>
        private void ReadQiPaoText()
        {
            // Each config field is split on '|' and every piece is replaced by its localized
            // string. For example, two keys joined by one '|' give a two-entry array.
            var ss = Config_t_partyisland_gamebite.Singleton.Array[0].f_PullTxet.Split('|');
            for (int i = 0; i < ss.Length; i++)
            {
                ss[i] = Localization.Get(ss[i]);
            }
            pullText = ss;
            ss = Config_t_partyisland_gamebite.Singleton.Array[0].f_BiteTxet.Split('|');
            for (int i = 0; i < ss.Length; i++)
            {
                ss[i] = Localization.Get(ss[i]);
            }
            biteText = ss;
        }
        /// <summary>
        /// 一、加载数据和创建模型
        /// </summary>
        private void LoadShark()
        {
            // Two loads start together, and each hides the wait indicator in its own callback.
            // Only the shark callback builds the scene.
            UIMessageMgr.ShowMsgWait(true, "");
            modelAssetItem = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, "mhd_eyu");
            modelAssetItem.Load(() =>
            {
                OnILoadSharkModel();
                UIMessageMgr.ShowMsgWait(false, "");
            });
            UIMessageMgr.ShowMsgWait(true, "");
            modelAssetYachi = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, "mhd_yachi");
            modelAssetYachi.Load(() =>
            {
                UIMessageMgr.ShowMsgWait(false, "");
            });
        }

        private void OnILoadSharkModel()
        {
            // The holder sits at local (0, -0.66, 4) under the camera and is rotated so the shark
            // faces the lens. The model itself is scaled by 2.
            empty = new GameObject("Shark");
            empty.transform.SetParent(Root);
            empty.transform.localPosition = new Vector3(0, -0.66f, 4);
            empty.transform.localRotation = Quaternion.Euler(10.22f, -162.25f, 3.25f);
            m_SharkModel = UnityEngine.Object.Instantiate(modelAssetItem.Prefab, empty.transform) as GameObject;

            m_SharkAnim = m_SharkModel.GetComponent<Animation>();
            m_SharkModel.transform.localScale = new Vector3(2, 2, 2);
            m_SharkModel.SetActive(true);

            //设置鲨牙
            teeth = m_SharkModel.transform.Find("teeth");
            // The shark prefab must contain teeth children named "1" to "18", each with
            // mhd_yachi/yachi below it; otherwise Find returns null and the loop throws.
            for (int i = 1; i <= 18; i++)
            {
                Animation mhdAnim = teeth.Find(i.ToString() + "/mhd_yachi").GetComponent<Animation>();
                teeth.Find(i.ToString()).transform.tag = Common.TagName.ChairName;
                SharkModel model = new SharkModel();
                model.gameNumber = teeth.Find(i.ToString()).gameObject;
                model.Mhd_Anim = mhdAnim;
                model.YaChiObj = teeth.Find(i.ToString() + "/mhd_yachi/yachi").gameObject;
                // Keys are the same number strings that server tooth indices become through
                // ToString. Dictionary.Add throws if a key is already present.
                AllTeethdic.Add(i.ToString(), model);

            }

            //二：显示亮晶晶模型
            UIMessageMgr.ShowMsgWait(true, "");
            // The sparkle model is loaded only here, after m_SharkModel exists, because
            // OnLoadTwinkleTeeth parents the copy under it.
            modelAssetTwinkle = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, "mhd_eyu_Ani");
            modelAssetTwinkle.Load(() =>
            {
                OnLoadTwinkleTeeth();
                UIMessageMgr.ShowMsgWait(false, "");
            });
        }
        private void OnLoadTwinkleTeeth()
        {
            // The sparkle copy is placed at the shark's origin and named "teeth" like the plain
            // set.
            m_SharkTwinkleModel = UnityEngine.Object.Instantiate(modelAssetTwinkle.Prefab, m_SharkModel.transform) as GameObject;
            m_SharkTwinkleModel.transform.localPosition = Vector3.zero;
            m_SharkTwinkleModel.name = "teeth";
            // Each sparkle child is stored on the entry with the same number, so TheDriver can
            // destroy it when that tooth is pressed.
            for (int i = 1; i <= 18; i++)
            {
                var toothobj = m_SharkTwinkleModel.transform.Find(i.ToString()).gameObject;
                toothobj.transform.tag = Common.TagName.ChairName;
                AllTeethdic[i.ToString()].Twinkle = toothobj;
            }
            // The "qishi" clip starts only once the sparkle teeth are in place.
            m_SharkAnim.Play("qishi");
        }


        private Shader GetdefaultShader(GameObject obj)
        {
            // Renderer.material returns the renderer's own material instance, so the shader read
            // here is that tooth's current one.
            return obj.GetComponent<SkinnedMeshRenderer>().material.shader;
        }
        /// <summary>
        /// With isHigh false, only the shader is swapped; the color set by an earlier highlight is
        /// not touched.
        /// </summary>
        private void ChangeMaterial(GameObject tooth, Shader shader, bool isHigh = false)
        {
            tooth.GetComponent<SkinnedMeshRenderer>().material.shader = shader;
            if (isHigh)
            {
                tooth.GetComponent<SkinnedMeshRenderer>().material.color = new Color(238, 130, 0);
            }
        }

        /// <summary>
        /// The plain teeth and the sparkle copy are shown alternately: true shows the sparkle copy
        /// and hides the plain set. Unity's bool check also skips destroyed objects.
        /// </summary>
        private void isShowTwinkleModel(bool isShow)
        {
            if (teeth)
            {
                teeth.gameObject.SetActive(!isShow);
            }
            if (m_SharkTwinkleModel)
            {
                m_SharkTwinkleModel.SetActive(isShow);
            }
        }
        #endregion

        /// <summary>
        /// 点击了牙齿
        /// </summary>
        /// <param name="toothname"></param>
        private void OnClickShark(string toothname)
        {
            // CanClick is set in OnWhoseTurn and is true only during the local player's turn.
            if (!JallaRa.Network.Utility.CSingleton<ClientData.ClientDreamIsLand>.Singleton.CanClick)
            {
                return;
            }
            // Teeth that were already pressed are missing here, because TheDriver removes them, so
            // clicks on them are ignored.
            if (!AllTeethdic.ContainsKey(toothname))
            {
                Debug.Log("you had click a tooth:" + toothname + ",which is not exist in 'AllTeethdic'");
                return;
            }
            GameObject toothObj = AllTeethdic[toothname].YaChiObj.gameObject;
            // ClickToothTimes drives the selection. For example, clicking "5" sets it to 1.
            // Clicking "7" raises it to 2, moves the highlight, and resets it to 1 with toothName
            // "7". Clicking "7" again raises it to 2 and confirms. Any further click before a
            // reset reaches 3 and matches no branch.
            ClickToothTimes++;
            // The default shader is captured from the first tooth touched, before any highlight,
            // so it holds the unhighlighted shader.
            if (defaultShader == null)
            {
                defaultShader = GetdefaultShader(toothObj);
            }

            if (this.ClickToothTimes == 1)
            {
                //点击了第一个
                this.isShowTwinkleModel(false);
                this.toothName = toothname;
                m_BtnAffirt.SetActive(true);
                m_BtnTurn.SetActive(false);
                //高亮显示
                ChangeMaterial(toothObj, HighlightShader, true);
                //发送给服务器
                CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIsLandBiteSelect(toothname);
            }
            else if (this.ClickToothTimes == 2)
            {
                //点击了第二个
                if (this.toothName != toothname)
                {
                    //如果是点击了不同的牙齿

                    //取消上一次的高亮
                    ChangeMaterial(AllTeethdic[toothName].YaChiObj, defaultShader);

                    //高亮显示
                    ChangeMaterial(toothObj, HighlightShader, true);
                    this.ClickToothTimes = 1;
                    //发送给服务器
                    CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIsLandBiteSelect(toothname);
                    this.toothName = toothname;
                }
                else
                {
                    //如果是点击了相同的牙齿
                    this.toothName = toothname;
                    this.OnClickAffirt(m_BtnAffirt);
                }
            }
        }



        private void OnClickAffirt(GameObject go)
        {
            // The confirm button hides at once, and the bite is confirmed for the tooth selected
            // last.
            go.SetActive(false);
            CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIsLandBiteEnsure(toothName);
        }
        private void OnClickTurn(GameObject go)
        {
            // Reached from the Turn button and from countdown expiry. In multiplayer it stops the
            // countdown, and in all cases it resets the click counter for the next turn.
            CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIsLandBiteNext();
            go.SetActive(false);
            m_BtnAffirt.SetActive(false);
            if (!CSingleton<ClientDreamIsLand>.Singleton.isSingle)
                StopCount();
            this.ClickToothTimes = 0;
        }
        #region UI事件
        private void OnClickBtnEnableMicrophone(GameObject go)
        {
            // The sprite is swapped first, then the new state is pushed to the voice manager.
            m_EnableMicrophone = !m_EnableMicrophone;
            if (m_EnableMicrophone)
            {
                m_SprEnableMicrophone.spriteName = "Open_Microphone";
            }
            else
            {
                m_SprEnableMicrophone.spriteName = "Close_Microphone";
            }

            ZegoManager.instance.EnableMicrophone(m_EnableMicrophone);
        }

        private void OnClickBtnEnableSpeaker(GameObject go)
        {
            m_EnableSpeaker = !m_EnableSpeaker;
            if (m_EnableSpeaker)
            {
                m_SprEnableSpeaker.spriteName = "Open_Speaker";
            }
            else
            {
                m_SprEnableSpeaker.spriteName = "Close_Speaker";
            }

            ZegoManager.instance.EnableSpeaker(m_EnableSpeaker);
        }

        private void OnClickBtnScreenshot(GameObject go)
        {
            // Other UI is hidden while the screenshot window is open, and the close callback shows
            // it again.
            Messenger<bool>.Broadcast("OnChangeUIDisplayState", false);
            UI_DreamIsLand_ScreenShot.CreateUI(UIID, null, () =>
            {
                Messenger<bool>.Broadcast("OnChangeUIDisplayState", true);
            }, null);
        }

        private void OnClickClose(GameObject btn)
        {
            // 提示是否要退出房间
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("IsSureQuitRoom"), () =>
            {
                CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIsLandBiteExit();
            });
        }

        private void OnClickClose(uint id)
        {
            this.OnHideWnd();
        }
        private void OnClickCloseAndNextTeam(GameObject btn)
        {
            // UI display is restored first, and the optional close callback runs only when one is
            // set.
            Common.Messenger.Messenger<bool>.Broadcast("OnChangeUIDisplayState", true);
            if (CSingleton<ClientDreamIsLand>.Singleton.CloseGameBtn != null)
            {
                CSingleton<ClientDreamIsLand>.Singleton.CloseGameBtn();
            }
            AllPlayerInfo allPlayers = new AllPlayerInfo();
            allPlayers.allPlayers = CSingleton<ClientDreamIsLand>.Singleton.inviteTeamList;
            allPlayers.GameType = eGamesType.SharkInviting;
            // Invite slots are six minus the current team size; for example, a team of 4 leaves 2
            // slots.
            allPlayers.inviterCount = 6 - allPlayers.allPlayers.Count;
            CSingleton<ClientDreamIsLand>.Singleton.IsFirstWaiting = false;
            // MySelfIndex becomes the position of the local role ID in the team list, and keeps
            // its default if that ID is absent.
            for (int i = 0; i < allPlayers.allPlayers.Count; i++)
            {
                if (allPlayers.allPlayers[i] == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    allPlayers.MySelfIndex = i;
                }
            }
            UIManager.ShowUISync(UIFlag.ui_dream_is_land, UIFlag.ui_dreamisland_gameinvite, UIFlag.none, false, allPlayers);
            this.OnHideWnd();
        }

        private void OnClickHelp(GameObject btn)
        {
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.ui_world, false, HelpType.DreamIsLandGame2);
        }

        #endregion

        #region 游戏逻辑

        /// <summary>
        /// 鲨鱼牙被按到的反馈
        /// </summary>
        private void OnBiteSelect(int index)
        {
            // Runs for every player's view when a tooth is selected: all other remaining teeth
            // return to the default shader and only the selected one is highlighted. The index
            // must be a remaining key, or the lookup throws.
            isShowTwinkleModel(false);
            if (defaultShader == null)
            {
                // The default shader is captured here when the local player has not clicked any
                // tooth yet.
                defaultShader = GetdefaultShader(AllTeethdic[index.ToString()].YaChiObj);
            }

            foreach (var key in AllTeethdic.Keys)
            {
                if (key != index.ToString())
                {
                    ChangeMaterial(AllTeethdic[key].YaChiObj.gameObject, defaultShader);
                }
            }
            ChangeMaterial(AllTeethdic[index.ToString()].YaChiObj, HighlightShader, true);
        }
        /// <summary>
        /// 确认咬这个牙齿
        /// </summary>
        /// <param name="toothName"></param>
        private void OnBiteEntrueRes(string toothName)
        {
            // Shows a random line from the pull texts, shows the Turn button and resets the click
            // counter once the press has played.
            ShowQiPaoLabel(false);
            m_BtnTurn.SetActive(true);
            TheDriver(toothName);
            this.ClickToothTimes = 0;
        }
        /// <summary>
        /// 为了服务器通知玩家断线重连情况下，重新通知数据，本地再次播放对应数据
        /// </summary>
        /// <param name="tooth"></param>
        private void NotifyTeethCount(List<byte> tooth)
        {
            // Replays each tooth reported as already pressed. Missing keys are skipped, so a
            // repeated notification for a removed tooth does not throw.
            for (int i = 0; i < tooth.Count; i++)
            {
                var str = tooth[i].ToString();
                if (AllTeethdic.ContainsKey(str))
                {
                    TheDriver(str);
                }
            }
        }

        /// <summary>
        /// Plays the tooth's press animation, restores its shader, plays sound entry 8, destroys
        /// its sparkle copy, and removes the entry so later clicks on it are ignored.
        /// </summary>
        private void TheDriver(string toothName)
        {
            //播放动画     
            AllTeethdic[toothName].Mhd_Anim.Play();

            ChangeMaterial(AllTeethdic[toothName].YaChiObj, defaultShader);
            //音效
            room.PlayEffectAudio(room.GetAudioName(8));
            GameObject.Destroy(AllTeethdic[toothName].Twinkle);
            AllTeethdic.Remove(toothName);
        }
        /// <summary>
        /// 该谁按动鲨鱼张嘴了
        /// </summary>
        /// <param name="roleID"></param>
        private void OnWhoseTurn(uint roleID)
        {
            // A repeated notice for the player already on turn is ignored, so the countdown and
            // tip are not restarted.
            if (this.curPlayRoleID == roleID)
            {
                return;
            }
            this.curPlayRoleID = roleID;
            m_countDown.SetActive(roleID == this.data.RoleID);
            JallaRa.Network.Utility.CSingleton<ClientData.ClientDreamIsLand>.Singleton.CanClick = roleID == this.data.RoleID;
            if (roleID == this.data.RoleID)
            {
                OnMyTurn();
            }
            else
            {
                OnOthersTurn();
            }
            // If no highlight has happened yet, defaultShader is still null and there is nothing
            // to reset.
            if (defaultShader == null)
            {
                return;
            }
            foreach (var key in AllTeethdic.Values)
            {
                ChangeMaterial(key.YaChiObj.gameObject, defaultShader);
            }
        }
        /// <summary>
        /// 播放倒计时，点确定，下一位 三个秒的倒计时
        /// </summary>
        private void OnMyTurn()
        {
            // Starts the countdown and plays the tip fade for the local player.
            isShowTwinkleModel(true);
            StartCount();
            ta_Tip.gameObject.SetActive(true);
            ta_Tip.PlayForward();
        }
        private void OnOthersTurn()
        {
            isShowTwinkleModel(true);
            m_BtnAffirt.SetActive(false);
            m_BtnTurn.SetActive(false);
            ta_Tip.gameObject.SetActive(false);
        }
        #region 倒计时
        /// <summary>
        /// 开始计时
        /// </summary>
        private void StartCount()
        {
            // The countdown is measured against server time, and RefreshCountDown runs immediately
            // and then every 0.5 seconds.
            startTime = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.CurDtServerTime;
            InvokeRepeating("RefreshCountDown", 0f, 0.5f);
        }
        private void StopCount()
        {
            // The IsInvoking check means StopCount is harmless when no countdown is running.
            if (IsInvoking("RefreshCountDown"))
            {
                CancelInvoke("RefreshCountDown");
            }
        }
        /// <summary>
        /// Public, so a value set on the component replaces the 30-second default.
        /// </summary>
        public float TimeCount = 30f;
        private void RefreshCountDown()
        {
            // Elapsed server seconds are compared with TimeCount. For example, 12.3 seconds gives
            // (int)17.7, so 17 is shown.
            this.costumTime = (JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.CurDtServerTime - startTime).TotalSeconds;
            if (this.costumTime < this.TimeCount)
            {
                var countDown = (int)(TimeCount - this.costumTime);
                this.m_lblCount.text = countDown.ToString();
            }
            else
            {
                // In single mode, expiry restarts the timer instead of passing the turn.
                if (JallaRa.Network.Utility.CSingleton<ClientData.ClientDreamIsLand>.Singleton.isSingle)
                {
                    this.startTime = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.CurDtServerTime;
                    return;
                }
                OnClickTurn(m_BtnTurn);
            }
        }
        #endregion
        /// <summary>
        /// 朝向调整
        /// </summary>
        private void RotateBack()
        {
            if (!m_SharkModel)
            {
                return;
            }
            // Acos of the dot product gives the angle in degrees between the shark's forward
            // vector and its direction to the parent. The y sign of the cross product chooses
            // which way to rotate. For example, perpendicular vectors give 90 degrees.
            var dirVec = m_SharkModel.transform.parent.position - m_SharkModel.transform.position;
            var dot = Mathf.Acos(Vector3.Dot(dirVec.normalized, m_SharkModel.transform.forward)) * Mathf.Rad2Deg;
            Debug.Log(dot);
            if (Vector3.Cross(dirVec, m_SharkModel.transform.forward).y < 0)
            {
                m_SharkModel.transform.Rotate(-Vector3.up, -dot);
            }
            else
            {
                m_SharkModel.transform.Rotate(Vector3.up, -dot);
            }
        }
        /// <summary>
        /// 显示气泡文本
        /// </summary>
        /// <param name="isBeiYao">true 是表示被咬到的文本/false表示就自己咬出来的文本</param>
        private void ShowQiPaoLabel(bool isBeiYao)
        {
            if (isBeiYao)
            {
                // The integer Random.Range excludes its upper bound, so any index from 0 to
                // Length-1 can be picked.
                m_QiPaoLabel.text = biteText[UnityEngine.Random.Range(0, biteText.Length)];
            }
            else
            {
                m_QiPaoLabel.text = pullText[UnityEngine.Random.Range(0, pullText.Length)];
            }
            // Stopping the named coroutine before starting it again restarts the three-second
            // display on every call.
            StopCoroutine("IEShowQiPaoLabel");
            StartCoroutine("IEShowQiPaoLabel");
        }
        private System.Collections.IEnumerator IEShowQiPaoLabel()
        {
            m_QiPao.SetActive(true);
            yield return new WaitForSeconds(3f);
            m_QiPao.SetActive(false);
        }
        /// <summary>
        /// 游戏结束
        /// </summary>
        private void OnGameOver(List<DreamIslandBiteFinish> list)
        {
            // Shows a bite line, plays the "yaoren" clip and sound entry 7, and hides all turn
            // controls.
            ShowQiPaoLabel(true);
            m_SharkAnim.Play("yaoren");

            m_BtnTurn.SetActive(false);
            //音效
            room.PlayEffectAudio(room.GetAudioName(7));

            ta_Tip.gameObject.SetActive(false);
            m_countDown.SetActive(false);
            // 切换界面状态
            for (int i = 0; i < list.Count; i++)
            {
                // finishPlayerList[i] matches the item just added only while the list held nothing
                // before this call.
                var go = GameObject.Instantiate<GameObject>(m_gradeprefab, FinishRoot.transform);
                go.SetActive(true);
                finishPlayerList.Add(go.GetComponent<CellSharkGradeInfo>());
                finishPlayerList[i].Show(i,list[i]);
            }
            // The grid is repositioned once after all items exist, and then the result panel
            // tweens into place.
            FinishRoot.Reposition();
            //居中
            tp_Gameover.PlayForward();
            //设置layer以显示气泡
            ImgBg.depth = 3;
        }
        List<CellSharkGradeInfo> finishPlayerList = new List<CellSharkGradeInfo>();
        Dictionary<string, SharkModel> AllTeethdic = new Dictionary<string, SharkModel>();
        /// <summary>
        /// 离开
        /// </summary>
        public override void OnHideWnd()
        {
            // UnLoadAsset releases the models, the camera and the texture before the window
            // closes.
            base.OnHideWnd();
            //释放相关资源 
            UnLoadAsset();
            Close();
        }
        private void UnLoadAsset()
        {
            // Each asset field is set to null after Destroy, so a second call skips what was
            // already released.
            if (m_imageAsset != null)
            {
                m_imageAsset.Destroy();
                m_imageAsset = null;
            }
            if (modelAssetItem != null)
            {
                modelAssetItem.Destroy();
                modelAssetItem = null;
                GameObject.Destroy(m_SharkModel);
            }
            if (modelAssetYachi != null)
            {
                modelAssetYachi.Destroy();
                modelAssetYachi = null;
            }
            if (modelAssetTwinkle != null)
            {
                modelAssetTwinkle.Destroy();
                modelAssetTwinkle = null;
                GameObject.Destroy(m_SharkTwinkleModel);
            }
            if (Root != null)
            {
                //直接释放了，让他自己释放
                Root.GetComponent<Camera>().targetTexture = null;
                GameObject.Destroy(Root.gameObject);
            }
            if (this.rtt != null)
            {
                RenderTexture.ReleaseTemporary(this.rtt);
                this.rtt = null;
            }
            // The shark holder is also a child of Root, so it is destroyed along with it; this
            // call targets it directly as well.
            GameObject.Destroy(empty);
        }
        /// <summary>
        /// 根据zego打开情况，隐藏话筒和扬声器按钮
        /// </summary>
        private void HideMicrophoe()
        {
            // Both voice buttons are hidden when the voice manager reports that voice should be
            // closed.
            if (ZegoManager.instance.CheckNeedCloseZego())
            {
                m_BtnEnableMicrophone.gameObject.SetActive(false);
                m_BtnEnableSpeaker.gameObject.SetActive(false);              
            }
        }
        #endregion
        #region 属性
        /// <summary>
        /// Returns null until the shark model has finished loading.
        /// </summary>
        public GameObject SharkModel
        {
            get { return m_SharkModel; }
        }
        #endregion
        #region 参数
        /// <summary>
        /// 点击第几次牙齿
        /// </summary>
        private int ClickToothTimes = 0;
        /// <summary>
        /// 高光
        /// </summary>
        private Shader HighlightShader;
        /// <summary>
        /// 默认光
        /// </summary>
        private Shader defaultShader;
        /// <summary>
        /// 现在在玩的玩家的角色ID
        /// </summary>
        private uint curPlayRoleID = 0;

        /// <summary>
        /// 鲨鱼动画
        /// </summary>
        private Animation m_SharkAnim;
        //第一次按牙的名字
        private string toothName;
        /// <summary>
        /// Holder under Root that sets the shark's position and rotation in front of the camera.
        /// </summary>
        private GameObject empty;
        //鲨鱼牙齿模型转换
        private Transform teeth;
        /// <summary>
        /// 鲨鱼图片资源管理类
        /// </summary>
        private Common.MainImageAssetItem m_imageAsset;
        /// <summary>
        /// 鲨鱼模型资源管理类
        /// </summary>
        private Common.ModelAssetItem modelAssetItem;
        /// <summary>
        /// 牙齿模型资源管理类
        /// </summary>
        private Common.ModelAssetItem modelAssetYachi;
        /// <summary>
        /// 亮晶晶的模型
        /// </summary>
        private Common.ModelAssetItem modelAssetTwinkle;
        private GameObject m_SharkModel;
        private GameObject m_SharkTwinkleModel;
        private Transform Root;
        private DreamIsLandRoom room;
        private RenderTexture rtt;
        private string[] pullText;
        private string[] biteText;

        private ClientData.RoleInfoData data;
        private DateTime startTime;
        private double costumTime;

        #endregion
    }
}
