/*
 * Builds and loops the bet-activity model show: six model assets load in pairs, and each pair's
 * callback counts its loads and builds its group once both are in. After all six, PlayCuteAnim
 * plays the opening group for 3.2 seconds, then PlayHuliWinAnim shows a result pair and, while
 * looping, starts over after 4.2 seconds. OnAnimPlay lets the server fix the result and stop the
 * loop. StopAllAnim cancels the pending invokes, and CloseBet destroys the assets when the window
 * hides.
 */
using ClientData;
using Common;
using Common.Messenger;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using JallaRa;
using JallaRa.Network.Utility;

/// <summary>
/// 梦幻岛特有内容，
/// </summary>
namespace Modules.UI
{
    public sealed partial class UI_DreamIsLandWnd : UIWndBase
    {
        /// <summary>
        /// Each group's callback builds its group once its counter reaches 2.
        /// </summary>
        private int everyTypeCount = 2;//每种类型资源的数量
        /// <summary>
        /// Three groups of two; PlayCuteAnim starts only when curSumCount reaches 6.
        /// </summary>
        private int sumCount = 6;//总资源
        private int curDajiaCount = 0;
        private int curDabaiCount;
        private int curSongziCount;
        /// <summary>
        /// Counts finished loads and is never reset. StopAllAnim treats any value below sumCount
        /// as "not all built yet" and returns early, because some Animation fields are still null then.
        /// </summary>
        private int curSumCount = 0;
        /// <summary>
        /// While true, each result schedules the next round; LoadAnim turns it back on.
        /// </summary>
        private bool isLoopPlay = true;
        /// <summary>
        /// Set only by CreateUICamera.
        /// </summary>
        private Transform m_camera;//动画灯光
        /// <summary>
        /// Result requested by OnAnimPlay; 0 lets PlayHuliWinAnim choose at random.
        /// </summary>
        private int m_result;
        /// <summary>
        /// Result of the last round. PlayCuteAnim uses it to show again the two shu models that the
        /// draw branch hid.
        /// </summary>
        private bool m_isDraw;
        private bool isLoadComplete = false;

        void CreateCuteModelsRoot()
        {
            // Needs a scene object named DanceRoot; a new root is added under it on every show.
            Transform DanceRoot = GameObject.Find("DanceRoot").transform;
            m_ModelRoot = new GameObject("mhd_Model").transform;
            m_ModelRoot.SetParent(DanceRoot);
            m_ModelRoot.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Opens the bet window straight away when the island was entered from the marquee.
        /// </summary>
        private void isMarqueeEnterBet()
        {
            if (CSingleton<ClientDreamIsLand>.Singleton.isMarqueeEnter)
            {
                OnClickBet(btn_Bet);
            }
        }

        /// <summary>
        /// Called from OnHideWnd: stops the loop, then destroys all assets and models.
        /// </summary>
        void CloseBet()
        {
            StopAllAnim();
            UnLoadAnimAsset();
        }

        /// <summary>
        /// Opening the bet window stops the model loop; a later LoadAnim or OnAnimPlay restarts it.
        /// </summary>
        void OnClickBet(GameObject btn)
        {
            UIManager.ShowUISync(UIFlag.ui_dream_is_land, UIFlag.ui_dreamisland_bet, UIFlag.none, false, true);
            StopAllAnim();
        }

        /// <summary>
        /// The bet entry shows if the server time lies inside any BeginTime to ShowTime span, or
        /// always when there is no config. The button grid is repositioned only if both bet and
        /// fireworks show.
        /// </summary>
        void CheckBetAndFireworkBothShow(bool isOpen)
        {
            bool isDisplay = false;
            var betconfig = Config_t_partyisland_bet_activity.Singleton.Array;
            if (betconfig != null)
            {
                DateTime dateTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
                for (int i = 0; i < betconfig.Length; i++)
                {

                    if (dateTime >= Convert.ToDateTime(betconfig[i].f_BeginTime) && dateTime <= Convert.ToDateTime(betconfig[i].f_ShowTime))
                    {
                        isDisplay = true;
                        break;
                    }
                }
            }
            else
            {
                isDisplay = true;
            }
            btn_Bet.SetActive(isDisplay);
            // Passing false hides the models but keeps them loaded, so the next true only
            // reactivates them and restarts the round.
            LoadAnim(isDisplay);
            btnListGrid.repositionNow = isDisplay && isOpen;
        }

        //加载动画
        void LoadAnim(bool isOpen)
        {
            // false stops the loop and hides every model while keeping them loaded.
            if (!isOpen)
            {
                StopAllAnim();
                ModelShowOff();
                return;
            }
            isLoopPlay = true;
            // True only when all six models are built and have been hidden; since no load callback
            // will fire then, the loop is restarted directly below. The count test runs first, so
            // the model is never read before it exists.
            bool resume = curSumCount == sumCount && !m_dabai_dajiaModel.activeSelf;

            // A missing model starts its load; a destroyed model also compares equal to null, so
            // it is reloaded. The two dajia loads report to OnLoadDajiaModel, dabai_ying and
            // xiaohuli_shu to OnLoadDabaiModel, and xiaohuli_ying and dabai_shu to
            // OnLoadXiaohuliModel.
            if (m_dabai_dajiaModel == null)
            {
                m_dabai_dajiaAsset = LoadSingleAsset("mhdBet_Dabai_dajia", () =>
                {
                    OnLoadDajiaModel();
                });
            }
            else
            {
                m_dabai_dajiaModel.SetActive(true);
            }

            if (m_xiaohuli_dajiaModel == null)
            {
                m_xiaohuli_dajiaAsset = LoadSingleAsset("mhdBet_Xiaohuli_dajia", () =>
                {
                    OnLoadDajiaModel();
                });
            }
            else
            {
                m_xiaohuli_dajiaModel.SetActive(true);
            }

            if (m_dabai_yingModel == null)
            {
                m_dabai_yingAsset = LoadSingleAsset("mhdBet_Dabai_ying", () =>
                {
                    OnLoadDabaiModel();
                });
            }
            else
            {
                m_dabai_yingModel.SetActive(true);
            }

            if (m_xiaohuli_shuModel == null)
            {
                m_xiaohuli_shuAsset = LoadSingleAsset("mhdBet_Xiaohuli_shu", () =>
                {
                    OnLoadDabaiModel();
                });
            }
            else
            {
                m_xiaohuli_shuModel.SetActive(true);
            }

            if (m_xiaohuli_yingModel == null)
            {
                m_xiaohuli_yingAsset = LoadSingleAsset("mhdBet_Xiaohuli_ying", () =>
                {
                    OnLoadXiaohuliModel();
                });
            }
            else
            {
                m_xiaohuli_yingModel.SetActive(true);
            }

            if (m_dabai_shuModel == null)
            {
                m_dabai_shuAsset = LoadSingleAsset("mhdBet_Dabai_shu", () =>
                {
                    OnLoadXiaohuliModel();
                });
            }
            else
            {
                m_dabai_shuModel.SetActive(true);
            }

            if (resume)
            {
                PlayCuteAnim();
            }
        }

        /// <summary>
        /// Each load shows the wait indicator, and its completion runs the callback before hiding
        /// it.
        /// </summary>
        ModelAssetItem LoadSingleAsset(string name, Action callback)
        {
            UIMessageMgr.ShowMsgWait(true);
            var assetItem = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, name);
            assetItem.Load(() =>
            {
                callback.Invoke();
                UIMessageMgr.ShowMsgWait(false);
            });
            return assetItem;
        }

        /// <summary>
        /// Builds an inactive camera under the model root that renders only the Feedback layer,
        /// with depth 10 and a far plane of 10.
        /// </summary>
        void CreateUICamera()
        {
            GameObject cameraGo = new GameObject("eyuCamera");
            cameraGo.SetActive(false);
            Camera camera = cameraGo.AddComponent<Camera>();
            cameraGo.transform.SetParent(m_ModelRoot);
            cameraGo.transform.localPosition = new Vector3(-23.0f, -0.4f, 3.5f);
            cameraGo.transform.localRotation = Quaternion.Euler(0, -90, 0);
            camera.depth = 10;
            camera.clearFlags = CameraClearFlags.Skybox;
            camera.cullingMask = 1 << (int)CameraLayer.Feedback;
            camera.fieldOfView = 60;
            camera.farClipPlane = 10;

            m_camera = cameraGo.transform;
        }

        /// <summary>
        /// On the second dajia load, creates the group, instantiates both models, tags their
        /// colliders as chairs, hides the group and adds a light. It starts the loop if this was
        /// the last of the six loads.
        /// </summary>
        void OnLoadDajiaModel()
        {
            curSumCount++;
            curDajiaCount++;
            if (curDajiaCount == everyTypeCount)
            {
                m_dajia = new GameObject("dajia");
                m_dajia.transform.SetParent(m_ModelRoot);

                m_dajia.transform.localPosition = new Vector3(-25.87f, -0.92f, 4.26f);

                m_dabai_dajiaModel = Instantiate(m_dabai_dajiaAsset.Prefab, m_dajia.transform) as GameObject;
                m_dabai_dajiaAnim = m_dabai_dajiaModel.GetComponent<Animation>();

                m_xiaohuli_dajiaModel = Instantiate(m_xiaohuli_dajiaAsset.Prefab, m_dajia.transform) as GameObject;
                m_xiaohuli_dajiaAnim = m_xiaohuli_dajiaModel.GetComponent<Animation>();

                m_dabai_dajiaModel.transform.Find("Collider").transform.tag = TagName.ChairName;
                m_xiaohuli_dajiaModel.transform.Find("Collider").transform.tag = TagName.ChairName;
                m_dajia.SetActive(false);
                CreateCamera();
                if (sumCount == curSumCount)
                {
                    PlayCuteAnim();
                }
            }


        }

        /// <summary>
        /// Second load of this pair builds the dabai group: dabai_ying plus xiaohuli_shu, which is
        /// turned 180°, moved by 1 on z and scaled 1.5.
        /// </summary>
        void OnLoadDabaiModel()
        {
            curSumCount++;
            curDabaiCount++;
            if (curDabaiCount == everyTypeCount)
            {
                m_dabai = new GameObject("dabai");
                m_dabai.transform.SetParent(m_ModelRoot);

                m_dabai.transform.localPosition = new Vector3(-26.0f, -0.91f, 3.0f);

                m_dabai_yingModel = Instantiate(m_dabai_yingAsset.Prefab, m_dabai.transform) as GameObject;
                m_dabai_yingAnim = m_dabai_yingModel.GetComponent<Animation>();

                m_xiaohuli_shuModel = Instantiate(m_xiaohuli_shuAsset.Prefab, m_dabai.transform) as GameObject;
                m_xiaohuli_shuAnim = m_xiaohuli_shuModel.GetComponent<Animation>();

                m_xiaohuli_shuModel.transform.localPosition = new Vector3(0.0f, 0.0f, 1.0f);
                m_xiaohuli_shuModel.transform.localRotation = Quaternion.Euler(0, 180.0f, 0);
                m_xiaohuli_shuModel.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

                m_xiaohuli_shuModel.transform.Find("Collider").transform.tag = TagName.ChairName;
                m_dabai_yingModel.transform.Find("Collider").transform.tag = TagName.ChairName;
                m_dabai.SetActive(false);

                if (sumCount == curSumCount)
                {
                    PlayCuteAnim();
                }
            }
        }

        /// <summary>
        /// Second load of this pair builds the xiaohuli group: xiaohuli_ying, turned, moved and
        /// scaled like its counterpart, plus dabai_shu.
        /// </summary>
        void OnLoadXiaohuliModel()
        {
            curSumCount++;
            curSongziCount++;
            if (curSongziCount == everyTypeCount)
            {
                m_xiaohuli = new GameObject("xiaohuli");
                m_xiaohuli.transform.SetParent(m_ModelRoot);

                m_xiaohuli.transform.localPosition = new Vector3(-26.0f, -0.91f, 3.0f);

                m_xiaohuli_yingModel = Instantiate(m_xiaohuli_yingAsset.Prefab, m_xiaohuli.transform) as GameObject;
                m_xiaohuli_yingAnim = m_xiaohuli_yingModel.GetComponent<Animation>();

                m_xiaohuli_yingModel.transform.localPosition = new Vector3(0.0f, 0.0f, 1.0f);
                m_xiaohuli_yingModel.transform.localRotation = Quaternion.Euler(0, 180.0f, 0);
                m_xiaohuli_yingModel.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

                m_dabai_shuModel = Instantiate(m_dabai_shuAsset.Prefab, m_xiaohuli.transform) as GameObject;
                m_dabai_shuAnim = m_dabai_shuModel.GetComponent<Animation>();

                m_dabai_shuModel.transform.Find("Collider").transform.tag = TagName.ChairName;
                m_xiaohuli_yingModel.transform.Find("Collider").transform.tag = TagName.ChairName;
                m_xiaohuli.SetActive(false);

                if (sumCount == curSumCount)
                {
                    PlayCuteAnim();
                }
            }
        }

        /// <summary>
        /// The server can fix the result (res &gt; 0) and stop the loop; the new round starts at
        /// once.
        /// </summary>
        private void OnAnimPlay(bool isLoopPlay, int res = 0)
        {
            this.isLoopPlay = isLoopPlay;
            m_result = res;
            PlayCuteAnim();
        }

        /// <summary>
        /// Needs all six models built, since it calls the Animation fields directly. It stops any
        /// earlier round before playing the dajia clips.
        /// </summary>
        void PlayCuteAnim()
        {
            isLoadComplete = true;
            if (m_isDraw)
            {
                m_dabai_shuModel.SetActive(true);
                m_xiaohuli_shuModel.SetActive(true);
            }

            StopAllAnim();
            m_dabai_dajiaAnim.Play();
            m_xiaohuli_dajiaAnim.Play();
            m_dajia.SetActive(true);
            // Invoked by name, so StopAllAnim can cancel it by the same string.
            Invoke("PlayResultAnim", 3.2f);
        }

        void PlayResultAnim()
        {
            m_dabai_dajiaAnim.Stop();
            m_xiaohuli_dajiaAnim.Stop();
            m_dajia.SetActive(false);
            PlayHuliWinAnim();
        }

        void PlayHuliWinAnim()
        {
            // Random.Range with ints excludes the top value, so t is 1, 2 or 3.
            var t = m_result > 0 ? m_result : UnityEngine.Random.Range(1, 4);
            bool isDabaiWin = t == 3;
            m_isDraw = t == 2;
            //1.黑狐狸，2.平局，3.白狐狸
            if (m_isDraw)
            {
                // For a draw, both groups show with their shu models hidden, and only the ying
                // clips play.
                m_dabai_shuModel.SetActive(false);
                m_xiaohuli_shuModel.SetActive(false);
                m_xiaohuli.SetActive(true);
                m_dabai.SetActive(true);
                m_xiaohuli_yingAnim.Play();
                m_dabai_yingAnim.Play();
            }
            else
            {
                // With t 3 the xiaohuli group plays dabai_shu and xiaohuli_ying; with t 1 the
                // dabai group plays dabai_ying and xiaohuli_shu.
                m_xiaohuli.SetActive(isDabaiWin);
                m_dabai.SetActive(!isDabaiWin);
                if (isDabaiWin)
                {
                    m_dabai_shuAnim.Play();
                    m_xiaohuli_yingAnim.Play();
                }
                else
                {
                    m_dabai_yingAnim.Play();
                    m_xiaohuli_shuAnim.Play();
                }
            }

            if (isLoopPlay)
            {
                Invoke("PlayCuteAnim", 4.2f);
            }
        }

        /// <summary>
        /// Until all loads have finished some Animation fields are not set, so this returns
        /// early.
        /// </summary>
        void StopAllAnim()
        {
            // Besides stopping the clips and hiding the groups, it cancels both pending invokes so
            // a stopped loop cannot start again.
            if (curSumCount < sumCount)
            {
                return;
            }

            m_dabai_dajiaAnim.Stop();
            m_xiaohuli_dajiaAnim.Stop();
            m_dajia.SetActive(false);

            m_dabai_yingAnim.Stop();
            m_xiaohuli_shuAnim.Stop();
            m_dabai.SetActive(false);

            m_dabai_shuAnim.Stop();
            m_xiaohuli_yingAnim.Stop();
            m_xiaohuli.SetActive(false);
            if (IsInvoking("PlayResultAnim"))
            {
                CancelInvoke("PlayResultAnim");
            }
            if (IsInvoking("PlayCuteAnim"))
            {
                CancelInvoke("PlayCuteAnim");
            }
        }

        /// <summary>
        /// Adds a directional light on the Feedback layer at 0.6 intensity under the model root; it
        /// is created each time the dajia group is built.
        /// </summary>
        void CreateCamera()
        {
            GameObject go = new GameObject("Directional Light");
            Light light = go.AddComponent<Light>();
            light.cullingMask = 1 << (int)CameraLayer.Feedback;
            light.intensity = 0.6f;
            light.type = LightType.Directional;
            go.transform.SetParent(m_ModelRoot);
        }

        /// <summary>
        /// Destroys each loaded asset and its model and clears the asset field. DestroyImmediate
        /// removes the model at once, while Destroy waits until the end of the frame; the group
        /// roots are kept.
        /// </summary>
        void UnLoadAnimAsset()
        {
            StopAllAnim();
            if (m_dabai_dajiaAsset != null)
            {
                m_dabai_dajiaAsset.Destroy();
                m_dabai_dajiaAsset = null;
                DestroyImmediate(m_dabai_dajiaModel);
            }
            if (m_dabai_shuAsset != null)
            {
                m_dabai_shuAsset.Destroy();
                m_dabai_shuAsset = null;
                DestroyImmediate(m_dabai_shuModel);
            }
            if (m_dabai_yingAsset != null)
            {
                m_dabai_yingAsset.Destroy();
                m_dabai_yingAsset = null;
                Destroy(m_dabai_yingModel);
            }

            if (m_xiaohuli_dajiaAsset != null)
            {
                m_xiaohuli_dajiaAsset.Destroy();
                m_xiaohuli_dajiaAsset = null;
                Destroy(m_xiaohuli_dajiaModel);
            }
            if (m_xiaohuli_shuAsset != null)
            {
                m_xiaohuli_shuAsset.Destroy();
                m_xiaohuli_shuAsset = null;
                Destroy(m_xiaohuli_shuModel);
            }
            if (m_xiaohuli_yingAsset != null)
            {
                m_xiaohuli_yingAsset.Destroy();
                m_xiaohuli_yingAsset = null;
                Destroy(m_xiaohuli_yingModel);
            }
        }

        /// <summary>
        /// Hides every group and model that exists; Unity's bool check skips fields that were never
        /// built or are destroyed.
        /// </summary>
        void ModelShowOff()
        {
            //自己手动干掉
            if (m_xiaohuli)
            {
                m_xiaohuli.SetActive(false);
            }
            if (m_xiaohuli_shuModel)
            {
                m_xiaohuli_shuModel.SetActive(false);
            }

            if (m_xiaohuli_yingModel)
            {
                m_xiaohuli_yingModel.SetActive(false);
            }

            if (m_dabai)
            {
                m_dabai.SetActive(false);
            }
            if (m_dabai_yingModel)
            {
                m_dabai_yingModel.SetActive(false);
            }
            if (m_dabai_shuModel)
            {
                m_dabai_shuModel.SetActive(false);
            }

            if (m_dajia)
            {
                m_dajia.SetActive(false);
            }
            if (m_dabai_dajiaModel)
            {
                m_dabai_dajiaModel.SetActive(false);
            }

            if (m_xiaohuli_dajiaModel)
            {
                m_xiaohuli_dajiaModel.SetActive(false);
            }


        }
    }

}
