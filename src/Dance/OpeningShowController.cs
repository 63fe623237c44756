/*
 * Runs a dance round's opening show: a spotlight on each dancer in turn, an optional dress vote,
 * then the vote result, before the song starts. Init registers message listeners and starts
 * AsyncLoad. With fewer than two dancers AsyncLoad turns the vote off; otherwise it builds the
 * show list and calls BeginVote to load the light effects. When every effect has loaded,
 * OnLoadEffFinish places the lights and starts ShowingModel, which sweeps the camera across the
 * dancers and sets isBeginVote when it is done. AsyncLoad meanwhile opens the UI and runs the
 * novice guide if flagged, then waits on the vote flags and StartDancing before showing the
 * result, while Close removes the listeners and effects.
 */
using Common;
using Common.Messenger;
using static GameDefine;
using Modules.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dance
{
    public class OpeningShowController
    {
        /// <summary>
        /// Scene root that AsyncLoad searches for the camera; Close releases lights and assets only
        /// when it is set.
        /// </summary>
        private Transform danceRoot;

        /// <summary>
        /// Light assets keyed by VIP animation f_Index, or by 0 for the one shared light in couple
        /// mode; players that share a config share one entry.
        /// </summary>
        private Dictionary<uint, EffectAssetItem> lightAssets = new Dictionary<uint, EffectAssetItem>();
        /// <summary>
        /// One light per shown player, or one per pair in couple mode, indexed the same way as the
        /// loops in ShowingModel.
        /// </summary>
        private GameObject[] lightObjs;

        private EffectAssetItem lightMaskAsset;
        private GameObject objLightMask;

        private Camera camera;

        private System.Action onFinish;

        private List<OpeningShowPlayer> showPlayers = new List<OpeningShowPlayer>();

        /// <summary>
        /// Camera position, rotation and field of view saved before the sweep and put back exactly
        /// once the closing tween ends.
        /// </summary>
        private Vector3 orignPos;
        private Vector3 orignEuler;
        private float orignFOV;

        private bool isOpenVote;
        /// <summary>
        /// Set by Init or StartDancing; AsyncLoad waits on it before the countdown or the vote
        /// result.
        /// </summary>
        private bool isBeginDancing;
        /// <summary>
        /// Set at the end of ShowingModel once the camera is back; AsyncLoad waits on it before
        /// broadcasting the vote countdown.
        /// </summary>
        private bool isBeginVote;
        private bool isEndVote;
		private bool isCoupleDance;
        /// <summary>
        /// Set by the guide-end message; AsyncLoad waits on it before clearing the novice flag.
        /// </summary>
        private bool isEndGuideDance_New;
        private List<DancerController> dancers = new List<DancerController>();

        /// <summary>
        /// Counts finished effect loads; OnLoadEffFinish goes on only when this reaches
        /// MaxEffectCount.
        /// </summary>
        private int loadEffectCount;
        private int MaxEffectCount;

        /// <summary>
        /// True while a camera tween runs; OnTweenFinish clears it and ShowingModel polls it every
        /// frame.
        /// </summary>
        private bool cameraMove;

        /// <summary>
        /// Listeners added here are removed only in Close, so each Init needs a matching Close.
        /// Loading starts at once on the shared Mono coroutine runner.
        /// </summary>
        public void Init(bool bOpenVote, Transform danceRoot, List<DancerController> dancers, bool bBeginDancing, System.Action callback)
        {
			isCoupleDance = AppInterface.DanceModule.DanceLogic.IsCoupleDance;
            Messenger.AddListener(MessengerEventDef.DanceInfoPanelAnimOver, OnDanceInfoPanelShowOver);
            Messenger.AddListener(MessengerEventDef.DanceVoteTimeCountDownClose, OnDanceVoteCountDownClose);
            Messenger.AddListener(ClientData.ClientRoom.str_EndGuideDance_New, OnEndGuideDance_New);

			isOpenVote = bOpenVote;
            this.danceRoot = danceRoot;
            this.dancers = dancers;
            this.onFinish = callback;
            this.isBeginDancing = bBeginDancing;
            this.isBeginVote = false;
            this.isEndVote = false;

            Mono.StartCoroutine(AsyncLoad());
        }
        IEnumerator AsyncLoad()
        {
            // A vote needs at least two dancers; with fewer, the show goes straight to the single
            // countdown branch.
            if (dancers.Count < 2)
            {
                isOpenVote = false;
            }
            if (isOpenVote)
            {
				camera = danceRoot.Find("Main Camera").gameObject.GetComponent<Camera>();
				orignPos = camera.transform.position;
				orignEuler = camera.transform.eulerAngles;
				orignFOV = camera.fieldOfView;

				showPlayers.Clear();
                for (int i = 0, max = dancers.Count; i < max; ++i)
				{
                    var player = new OpeningShowPlayer();
                    player.character = dancers[i];
                    player.roomPlayerData = dancers[i].playerData;
					showPlayers.Add(player);
				}

                // Solo shows are ordered left to right by world x so the camera sweeps one way;
                // couple shows keep dancer order, because pairs are read as consecutive indices (0
                // and 1, 2 and 3).
                if (!isCoupleDance)
                {
                    showPlayers.Sort((a, b) => { return a.character.ModelTrans.position.x.CompareTo(b.character.ModelTrans.position.x); });
                }
                
                // Effect loading starts here, before the UI loads, so the spotlight sequence can
                // run alongside the UI and guide steps below.
                BeginVote();
            }

            // One MoveNext per frame spreads the UI load over several frames.
            var itor = UIManager.ShowUIAsync(UIFlag.ui_dance, UIFlag.ui_dress_select);
            while (itor.MoveNext())
            {
                yield return null;
            }

            // The novice guide has to end, signalled by the guide-end message, before the vote or
            // dance waits begin; the track guide also opens its track UI first.
            if (ClientData.ClientRoom.Singleton.IsNewGuid)
            {
                // The guide UI enumerator is created here but is stepped only after the track UI,
                // if any, has finished loading.
                var  task = UIManager.ShowUIAsync(UIFlag.ui_novice_guide, NewGuideDanceMode());
                if (ClientData.ClientRoom.Singleton.DanceGuideMode_New == eDanceGameMode.TrackGuide)
                {
                    var trackItor = UIManager.ShowUIAsync(UIFlag.ui_dance_track, UIFlag.ui_dance_track_guide);
                    while (trackItor.MoveNext())
                    {
                        yield return null;
                    }
                }

                while (task.MoveNext())
                {
                    yield return null;
                }

                while (!isEndGuideDance_New)
                {
                    yield return null;
                }

                ClientData.ClientRoom.Singleton.IsNewGuid = false;
            }

            if (isOpenVote)
            {
                while (!isBeginVote)
                {
                    yield return null;
                }
				Messenger.Broadcast(MessengerEventDef.ShowDanceTimeCountDownVote);
                // The result needs both the vote countdown to close and StartDancing to be called,
                // in either order.
                while (!isEndVote || !isBeginDancing)
                {
                    yield return null;
                }
                // Waits for the nested coroutine, so AsyncLoad ends only after the result clips
                // and the 2.4 second pause.
                yield return Mono.StartCoroutine(ShowDressSelectResult());
            }
            else
            {
                while (!isBeginDancing)
                {
                    yield return null;
                }
				Messenger.Broadcast(MessengerEventDef.ShowDanceTimeCountDownSingle);
            }
        }

        private void OnEndGuideDance_New()
        {
            isEndGuideDance_New = true;
        }

        /// <summary>
        /// Maps the novice guide mode to its guide UI; any other mode gives UIFlag.none.
        /// </summary>
        private UIFlag NewGuideDanceMode()
        {
            UIFlag guideDanceMode = UIFlag.none;
            if (ClientData.ClientRoom.Singleton.DanceGuideMode_New == eDanceGameMode.BubbleGuide)
            {
                guideDanceMode = UIFlag.ui_dance_bubble_guide_new;
            }
            else if(ClientData.ClientRoom.Singleton.DanceGuideMode_New == eDanceGameMode.AuditionGuide)
            {
                guideDanceMode = UIFlag.ui_dance_audition_guide;
            }
            else if (ClientData.ClientRoom.Singleton.DanceGuideMode_New == eDanceGameMode.DynamicGuide)
            {
                guideDanceMode = UIFlag.ui_dance_dynamic_guide;
            }
            else if (ClientData.ClientRoom.Singleton.DanceGuideMode_New == eDanceGameMode.TrackGuide)
            {
                guideDanceMode = UIFlag.ui_track_dance_guide;
            }

            return guideDanceMode;
        }
        /// <summary>
        /// Each light is hidden and destroyed, and the shown player with the same index goes back
        /// to idle; in couple mode that covers the first half of the list only.
        /// </summary>
        public void Close()
        {
            Messenger.RemoveListener(MessengerEventDef.DanceInfoPanelAnimOver, OnDanceInfoPanelShowOver);
            Messenger.RemoveListener(MessengerEventDef.DanceVoteTimeCountDownClose, OnDanceVoteCountDownClose);
            Messenger.RemoveListener(ClientData.ClientRoom.str_EndGuideDance_New, OnEndGuideDance_New);
            if (danceRoot != null)
            {
                if (lightObjs != null)
                {
                    int length = lightObjs.Length;
                    for (int i = 0; i < length; i++)
                    {
                        lightObjs[i].SetActive(false);
                        showPlayers[i].character.DancerCtrl.PlayDanceIdleAnim();
                        GameObject.Destroy(lightObjs[i]);
                    }
                }
                foreach (var item in lightAssets)
		    	{
			    	item.Value.Destroy();
    			}
				lightAssets = null;

                if (lightMaskAsset != null)
                {
                    GameObject.Destroy(objLightMask);
                    lightMaskAsset.Destroy();
                    lightMaskAsset = null;
                }
            }
        }

        /// <summary>
        /// Picks the VIP animation row for a player's spotlight: the first VIP card, in list order,
        /// whose id equals a Video-type row's f_Index wins; failing that, the first Video-type row
        /// in the table; null when the table has none. For cards [7, 3] where only 3 has a row, row
        /// 3 is returned.
        /// </summary>
        private static Item_t_vip_animation GetSelectBeautyActionConfig(OpeningShowPlayer showPlayer)
        {
            //直接取VIP卡
            ushort[] vipCardIds = showPlayer.roomPlayerData.listVIPCards;

            Item_t_vip_animation vipActionConfig = null;
            for (int i = 0; i < vipCardIds.Length; ++i)
            {                
                var vipCardId = vipCardIds[i];
                vipActionConfig = System.Array.Find(Config_t_vip_animation.Singleton.Array, v => v.f_Type == (int)eVIPBeautyAction.Video && v.f_Index == vipCardId);
                if (vipActionConfig != null)
                {
                    break;
                }
            }

            if (vipActionConfig == null)
            {
                vipActionConfig = System.Array.Find(Config_t_vip_animation.Singleton.Array, v => v.f_Type == (int)eVIPBeautyAction.Video);
            }

            return vipActionConfig;
        }

        /// <summary>
        /// Builds the set of assets to load: one shared light for couples, otherwise one asset per
        /// distinct config index, with no entry for a player without a config. The light mask is
        /// loaded in every case.
        /// </summary>
        private void BeginVote()
        {
			if (isCoupleDance)
			{
		    	var itemEff = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "qlfx_light");
				lightAssets.Add(0, itemEff);
			}
			else
			{
                for (int i = 0, max = showPlayers.Count; i < max; ++i)
				{                   
                    var beautyConfig = GetSelectBeautyActionConfig(showPlayers[i]);
                    EffectAssetItem itemEff;
                    // TryGetValue skips an index already queued, so three players sharing one
                    // config load it once.
                    if (beautyConfig != null && !lightAssets.TryGetValue(beautyConfig.f_Index, out itemEff))
						{
							itemEff = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, beautyConfig.f_Resource);
							lightAssets.Add(beautyConfig.f_Index, itemEff);
						}
				}
			}
            lightMaskAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "Open_light_Mask");
            // Set before the Load calls, so a load that finishes at once compares against the
            // full count.
            MaxEffectCount = lightAssets.Count + 1;
            foreach (var item in lightAssets)
            {
                item.Value.Load(OnLoadEffFinish);
            }
            lightMaskAsset.Load(OnLoadEffFinish);
        }
		/// <summary>
		/// Every load completion calls this; with two light assets plus the mask, MaxEffectCount is
		/// 3 and only the third call goes on.
		/// </summary>
		private void OnLoadEffFinish()
		{
		    ++loadEffectCount;
		    if (loadEffectCount < MaxEffectCount)
		    {
		    	return;
		    }

            if (isCoupleDance)
			{
				// Integer division: five couple players give two lights, and the fifth player gets
				// none.
				lightObjs = new GameObject[showPlayers.Count / 2];

				for (int i = 0, max = lightObjs.Length; i < max; ++i)
				{
					EffectAssetItem itemEff;
					if (lightAssets.TryGetValue(0, out itemEff))
					{                     
						var lightObj = UnityEngine.Object.Instantiate(itemEff.Prefab) as GameObject;
                        lightObj.transform.parent = showPlayers[i * 2].character.ModelTrans.parent;
                        // The light sits at the midpoint of the pair, under the first partner's
                        // parent.
                        lightObj.transform.position = Vector3.Lerp(showPlayers[i * 2].character.ModelTrans.position, showPlayers[i * 2 + 1].character.ModelTrans.position, 0.5f);
						lightObj.transform.localRotation = Quaternion.identity;
						lightObj.transform.localScale = Vector3.one;
						lightObj.SetActive(false);
						lightObjs[i] = lightObj;
					}
				}
			}
			else
			{
				lightObjs = new GameObject[showPlayers.Count];

                for (int i = 0, max = showPlayers.Count; i < max; ++i)
				{                    
                    var showPlayer = showPlayers[i];
                    var beautyConfig = GetSelectBeautyActionConfig(showPlayer);
					EffectAssetItem itemEff;
					// Repeats the config lookup from BeginVote so the key matches the loaded
					// asset; a player with no config leaves a null slot in lightObjs.
					if (beautyConfig != null && lightAssets.TryGetValue(beautyConfig.f_Index, out itemEff))
					{
						var lightObj = UnityEngine.Object.Instantiate(itemEff.Prefab) as GameObject;
                        lightObj.transform.parent = showPlayer.character.ModelTrans.parent;
                        lightObj.transform.position = showPlayer.character.ModelTrans.position;
						lightObj.transform.localRotation = Quaternion.identity;
						lightObj.transform.localScale = Vector3.one;
                        lightObj.SetActive(false);
                        lightObjs[i] = lightObj;
					}
				}			
			}

            // ShowingModel first waits one second, so objLightMask, created just below, is set
            // before the coroutine uses it.
            Mono.StartCoroutine(ShowingModel());
			objLightMask = UnityEngine.Object.Instantiate(lightMaskAsset.Prefab) as GameObject;
			objLightMask.transform.parent = camera.transform;
			// The mask sits 0.2 units ahead of the camera on its local z and stays hidden until
			// ShowingModel turns it on.
			objLightMask.transform.localPosition = Vector3.zero + new Vector3(0, 0, 0.2f);
			objLightMask.transform.localRotation = Quaternion.identity;
			objLightMask.transform.localScale = Vector3.one;
			objLightMask.SetActive(false);
		}

        /// <summary>
        /// Moves the camera to each light in turn: a 0.5 second tween, the light sound, an entry
        /// clip, the light on, then a 2 second hold. Three solo dancers take about 1 + 3 × 2.5 +
        /// 0.5 = 9 seconds. It ends by restoring the camera and offering the dress vote.
        /// </summary>
        private IEnumerator ShowingModel()
        {
            yield return new WaitForSeconds(1f);
            objLightMask.SetActive(true);
			if (isCoupleDance)
			{
				for (int i = 0, j = lightObjs.Length; i < j; ++i)
				{
					Vector3 eularPos = orignPos;
					eularPos.x = ((showPlayers[i * 2].character.ModelTrans.position + showPlayers[i * 2 + 1].character.ModelTrans.position) * 0.5f).x;
					// Only x follows the pair; y keeps the saved height and z is fixed at 3 (2 for
					// solo dancers).
					eularPos.z = 3;
					TweenPosition tp = TweenPosition.Begin(camera.gameObject, 0.5f, eularPos);
					tp.worldSpace = true;
					tp.from = tp.value;
					tp.SetOnFinished(OnTweenFinish);
					cameraMove = true;
					// Waits frame by frame until OnTweenFinish clears the flag.
					while (cameraMove)
					{
						yield return null;
					}
                    AudioManager.PlayAudio("openingshow_light", eAudioChannel.Sound_UI);
					showPlayers[i * 2].character.PlayDanceOnceAnim("qinglv_xm_l_01");
					showPlayers[i * 2 + 1].character.PlayDanceOnceAnim("qinglv_xm_r_01");
					lightObjs[i].SetActive(true);
					yield return new WaitForSeconds(2f);
				}

			}
			else
			{
				for (int i = 0, j = lightObjs.Length; i < j; ++i)
				{
					Vector3 eularPos = orignPos;
                    eularPos.x = showPlayers[i].character.ModelTrans.position.x;
					eularPos.z = 2;
                    if(showPlayers[i].character.IsBabyModel)
                    {
                        // Baby models get a fixed camera height of 0.8.
                        eularPos.y = 0.8f;
                    }
					TweenPosition tp = TweenPosition.Begin(camera.gameObject, 0.5f, eularPos);
					tp.worldSpace = true;
					tp.from = tp.value;
					tp.SetOnFinished(OnTweenFinish);
					cameraMove = true;
					while (cameraMove)
					{
						yield return null;
					}
					AudioManager.PlayAudio("openingshow_light", eAudioChannel.Sound_UI);
					ClientData.RoomPlayerData pd = showPlayers[i].roomPlayerData;
					Item_t_vip_animation vipAction = null;                    
					// Same card-then-default lookup as GetSelectBeautyActionConfig, but matched
					// against eVIPMemberAction.Video.
					for (int iVip = 0; iVip < pd.listVIPCards.Length; ++iVip)
					{
						var vipCardId = pd.listVIPCards[iVip];
						vipAction = System.Array.Find(Config_t_vip_animation.Singleton.Array, v => v.f_Type == (int)eVIPMemberAction.Video && v.f_Index == vipCardId);
						if (vipAction != null)
						{
							break;
						}
					}

					if (vipAction == null)//没有vip的话使用默认出场
					{
						vipAction = System.Array.Find(Config_t_vip_animation.Singleton.Array, v => v.f_Type == (int)eVIPMemberAction.Video);
					}
                    //出场播放舞步
                    if (showPlayers[i].character.IsBabyModel)
                    {
                        showPlayers[i].character.PlayDanceOnceAnim("Child_xuanmei");
                    }
                    else
                    {
					    showPlayers[i].character.PlayDanceOnceAnim(vipAction.f_Resource);
                    }
					lightObjs[i].SetActive(true);
					yield return new WaitForSeconds(2f);
				}
			}
			TweenPosition orignTp = TweenPosition.Begin(camera.gameObject, 0.5f, orignPos);
			orignTp.worldSpace = true;
			orignTp.SetOnFinished(OnTweenFinish);
			cameraMove = true;
			while (cameraMove)
			{
				yield return null;
			}
			// Snaps the camera back to the saved pose and field of view, then removes the tween
			// component.
			camera.transform.position = orignPos;
			camera.transform.eulerAngles = orignEuler;
			camera.fieldOfView = orignFOV;
			GameObject.Destroy(orignTp);

			// Seat positions come from dancers in their original order, not the sorted show order.
			List<int> dressIndex = new List<int>();
			for (int i = 0; i < dancers.Count; ++i)
			{
				dressIndex.Add(dancers[i].playerData.rolePos);
			}
			// Lets AsyncLoad go on to the vote countdown.
			isBeginVote = true;
			Messenger<List<int>>.Broadcast(MessengerEventDef.ShowDressSelectButton, dressIndex);
        }
		private void OnTweenFinish()
		{
			cameraMove = false;
		}
		private void OnDanceVoteCountDownClose()
		{
			isEndVote = true;
		}
		private IEnumerator ShowDressSelectResult()
		{
            if (isCoupleDance)
            {         
                // Adds up votes per team colour for players found in DicVoteCount; the larger
                // total wins and a tie gives None. With blue 5 and red 3, blue players get the
                // qinglv_shengli clips and red players the qinglv_shibai clips; on a tie everyone
                // gets the shengli clips.
                JallaRa.ERoomTeamColor team = JallaRa.ERoomTeamColor.ERoomTeamColor_None;
                int blueCount = 0, redCount = 0;
                for (int i = 0, max = showPlayers.Count; i < max; ++i)
                {
                    uint id = showPlayers[i].roleID;
                    if (ClientData.ClientRoom.Singleton.DicVoteCount.ContainsKey(id))
                    {
                        if (showPlayers[i].roomPlayerData.TeamColor == JallaRa.ERoomTeamColor.ERoomTeamColor_Blue)
                        {
                            blueCount += ClientData.ClientRoom.Singleton.DicVoteCount[id];
                        }
                        else if (showPlayers[i].roomPlayerData.TeamColor == JallaRa.ERoomTeamColor.ERoomTeamColor_Red)
                        {
                            redCount += ClientData.ClientRoom.Singleton.DicVoteCount[id];
                        }                      
                    }
                }
                if (blueCount > redCount)
                {
                    team = JallaRa.ERoomTeamColor.ERoomTeamColor_Blue;
                }
                else if (redCount > blueCount)
                {
                    team = JallaRa.ERoomTeamColor.ERoomTeamColor_Red;
                }
                else
                {
                    team = JallaRa.ERoomTeamColor.ERoomTeamColor_None;
                }
                for (int i = 0, max = showPlayers.Count; i < max; ++i)
                {
                    if (showPlayers[i].roomPlayerData.TeamColor == team || team == JallaRa.ERoomTeamColor.ERoomTeamColor_None)
                    {
                        // Even indices take the _L clip and odd indices the _R clip, following the
                        // pair order.
                        if (i % 2 == 0)
                        {
                            showPlayers[i].character.PlayDanceOnceAnim("qinglv_shengli_L");
                        }
                        else
                        {
                            showPlayers[i].character.PlayDanceOnceAnim("qinglv_shengli_R");
                        }                  
                    }
                    else
                    {
                        if (i % 2 == 0)
                        {
                            showPlayers[i].character.PlayDanceOnceAnim("qinglv_shibai_L");
                        }
                        else
                        {
                            showPlayers[i].character.PlayDanceOnceAnim("qinglv_shibai_R");
                        }                      
                    }  
                }               
            }
            else
            {
                // Starts at -1 so that a top count of 0 still becomes the maximum.
                int maxCount = -1;
                for (int i = 0, max = showPlayers.Count; i < max; ++i)
                {
                    uint id = showPlayers[i].roleID;
                    if (ClientData.ClientRoom.Singleton.DicVoteCount.ContainsKey(id) && ClientData.ClientRoom.Singleton.DicVoteCount[id] > maxCount)
                    {
                        maxCount = ClientData.ClientRoom.Singleton.DicVoteCount[id];
                    }
                }
                for (int i = 0, max = showPlayers.Count; i < max; ++i)
                {
                    uint id = showPlayers[i].roleID;
                    // Every player tied at the top count plays xm_shengli, so counts {3, 3, 1}
                    // give two. When the top count is 0, or no player is in DicVoteCount, all play
                    // zhuhe.
                    if (ClientData.ClientRoom.Singleton.DicVoteCount.ContainsKey(id) && ClientData.ClientRoom.Singleton.DicVoteCount[id] == maxCount && maxCount != 0)
                    {
                        showPlayers[i].character.PlayDanceOnceAnim("xm_shengli");
					}
					else
					{
						showPlayers[i].character.PlayDanceOnceAnim("zhuhe");
					}
				}				
			}

            // Gives the result clips 2.4 seconds before the song info panel is requested.
            yield return new WaitForSeconds(2.4f);

			Messenger.Broadcast(Common.Messenger.MessengerEventDef.ShowSongInfoPanel);
		}
        public void StartDancing()
        {
            isBeginDancing = true;
        }
        /// <summary>
        /// The finish callback runs when the info panel animation message arrives, not when the
        /// show coroutine ends.
        /// </summary>
        private void OnDanceInfoPanelShowOver()
        {
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }
    /// <summary>
    /// Pairs a dancer with its room data; roleID and pos read through roomPlayerData on every
    /// access.
    /// </summary>
    public class OpeningShowPlayer
    {
        public DancerController character;
        public int hot;
        public ClientData.RoomPlayerData roomPlayerData;

        public uint roleID { get { return roomPlayerData.roleId; } }
        public int pos { get { return roomPlayerData.rolePos; } }
    }
}
