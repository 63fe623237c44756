/*
 * Runs a blessing scene in which each player or baby view that joins becomes a dancer before an
 * altar god. The first join spawns the god model, and the local player's own join starts a loop of
 * random dance tracks. Update, which the owner must call every frame, makes the god cast on a
 * timer: after the cast effect hides, an orb drops from above each dancer's head onto it and a hit
 * effect flashes. LoadAsset must finish before any dancer is added, because AddEffect clones the
 * orb and hit templates it creates. Coroutines run on GameDefine.Mono, and the god is removed once
 * no dancers remain.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using System.Collections.Generic;
using NewPlayer;
using JallaRa.Network.Utility;

namespace Room
{
    public class GodBlessController
    {
        /// <summary>
        /// Parent of the hidden orb and hit template objects that AddEffect clones.
        /// </summary>
        public Transform danceRoot;
        /// <summary>
        /// Null while no god exists; ShowGod creates one only in that state, so at most one god is
        /// alive at a time.
        /// </summary>
        public Player CurrBlessGod = null;
        Dance.RoomDancerController dancerCtrl;
        System.Action loadComplete;
        Transform godTransform;

        /// <summary>
        /// Far point that every dancer turns toward when added, so all dancers face roughly the
        /// same way.
        /// </summary>
        Vector3 lookAtTarget = new Vector3(-1000f, 0.6f, 6.88f);

        /// <summary>
        /// Seconds between god casts; Update fires a cast once godCounter reaches this value.
        /// </summary>
        float godPlayAnimInterval = 10f;
        EffectAssetItem shiFaEffect;
        EffectAssetItem qiuEffect;
        EffectAssetItem hitEffect;
        EffectAssetItem godDisEffect;
        GameObject shiEffectObj;
        GameObject qiuEffectObj;
        /// <summary>
        /// One orb clone per dancer, keyed by role id; dicEffHit holds the matching hit clones.
        /// </summary>
        Dictionary<uint, GameObject> dicEffQiu = new Dictionary<uint, GameObject>();
        GameObject hitEffectObj;
        Dictionary<uint, GameObject> dicEffHit = new Dictionary<uint, GameObject>();
        GameObject godDisEffectObj;
        /// <summary>
        /// Length of the god's cast clip, or -1 until the god model has loaded.
        /// </summary>
        float durationBlessAni = -1f;
        /// <summary>
        /// loadCount is compared with needLoadCount to detect when all effect loads have finished.
        /// </summary>
        int loadCount = 0;
        int needLoadCount = 0;
        /// <summary>
        /// godCounter counts up to the next cast, and godAniCounter counts down the time left in
        /// the current cast clip.
        /// </summary>
        float godCounter = 0f;
        float godAniCounter = 0f;

        /// <summary>
        /// Seconds the cast effect stays visible before the orb sequence starts; Update puts it
        /// back to 2.5 after each use.
        /// </summary>
        float godEffectHideInterVal = 2.5f;
        bool isShowingGodEffect;
        /// <summary>
        /// True while ShowBlessQiuEffect is running.
        /// </summary>
        bool showingQiuEffect;

        /// <summary>
        /// The root parents the effect templates, and the god anchor gives the god its position and
        /// parent.
        /// </summary>
        public GodBlessController(Transform root, Transform god)
        {
            this.danceRoot = root;
            this.godTransform = god;
            dancerCtrl = new Dance.RoomDancerController();// 跳舞人员控制器
        }

        /// <summary>
        /// Starts four effect loads, each reporting to LoadAssetComplete. needLoadCount must equal
        /// the number of Load calls, or the callback never fires.
        /// </summary>
        public void LoadAsset(System.Action callback)
        {
            loadComplete = callback;
            loadCount = 0;
            needLoadCount = 4;

            shiFaEffect = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_God, "clothfx_50323_shifa");
            shiFaEffect.Load(LoadAssetComplete);

            godDisEffect = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Big");
            godDisEffect.Load(LoadAssetComplete);

            qiuEffect = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_God, "clothfx_50323_qiu");
            qiuEffect.Load(LoadAssetComplete);

            hitEffect = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_God, "clothfx_50323_qiu_hit");
            hitEffect.Load(LoadAssetComplete);

        }

        /// <summary>
        /// Counts finished loads. On the fourth, it builds the orb and hit templates as inactive
        /// objects that AddEffect can clone. The cast and vanish effects are built later, on the
        /// god model.
        /// </summary>
        void LoadAssetComplete()
        {
            ++loadCount;
            if (loadCount == needLoadCount)
            {
                qiuEffectObj = GameObject.Instantiate(qiuEffect.Prefab, danceRoot) as GameObject;
                qiuEffectObj.SetActive(false);
                hitEffectObj = GameObject.Instantiate(hitEffect.Prefab, danceRoot) as GameObject;
                hitEffectObj.SetActive(false);

                if (loadComplete != null)
                {
                    loadComplete();
                }
            }
        }
        /// <summary>
        /// Looks up the model for the current bless god id. If no config exists, no god is made and
        /// Update skips the god logic. The model loads asynchronously.
        /// </summary>
        void ShowGod() {
            if (CurrBlessGod == null) {
                Item_t_god music = Config_t_god.Singleton.GetConfig(CSingleton<ClientDanceRegiment>.Singleton.currBlessGodId);
                if (music != null) {
                    CurrBlessGod = new Player(music.f_ModeResource, Sex_Type.SEX_BABY, new List<string>(), false);
                    CurrBlessGod.BeginLoad(OnLoadGodModelComplete);
                }
            }
        }

        /// <summary>
        /// Places the loaded god at the anchor at 1.8 scale and records the cast clip length. It
        /// creates the cast and vanish effects only if they are missing, so a surviving god keeps
        /// its effects. If the local player is already dancing, the camera switches to the god.
        /// </summary>
        void OnLoadGodModelComplete() {
            Transform t = CurrBlessGod.transform;
            var temp = godTransform.position;
            t.parent = godTransform;
            t.position = temp;
            t.localRotation = Quaternion.identity;
            t.localScale = new Vector3(1.8f, 1.8f, 1.8f);
            Vector3 dir = (lookAtTarget - t.position).normalized;
            t.LookAt(dir);

            durationBlessAni = CurrBlessGod.CharacterAim.GetClip("shifa").length;
            PlayGodIdle();

            CommonFunc.SetLayer(CurrBlessGod.gameObject, (int)CameraLayer.Default);
            if (shiEffectObj == null)
            {
                shiEffectObj = GameObject.Instantiate(shiFaEffect.Prefab, CurrBlessGod.transform) as GameObject;
                shiEffectObj.SetActive(false);
            }

            if (godDisEffectObj == null)
            {
                godDisEffectObj = GameObject.Instantiate(godDisEffect.Prefab, CurrBlessGod.transform) as GameObject;
                godDisEffectObj.SetActive(false);
            }

            if (dancerCtrl.GetDancer(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID) != null) {
                Messenger<bool, GameObject, float>.Broadcast("ChangeRoomCameraState", true, CurrBlessGod.gameObject, 19f);
            }
        }

        /// <summary>
        /// Guards against a missing god or missing animation component, because Update calls this
        /// on every frame in which the cast countdown has run out.
        /// </summary>
        void PlayGodIdle() {
            if (CurrBlessGod != null && null != CurrBlessGod.CharacterAim) {
                CurrBlessGod.CharacterAim.Play("idle");
            }
        }

        /// <summary>
        /// Resets the cast timers first so a god spawned later starts a fresh cycle, then plays the
        /// vanish effect for one second before destroying it, unless a dancer has joined meanwhile.
        /// </summary>
        System.Collections.IEnumerator DestroyGod() {
            godPlayAnimInterval = 10f;
            godCounter = 0f;
            durationBlessAni = -1f;
            godAniCounter = 0f;
            godEffectHideInterVal = 2.5f;
            isShowingGodEffect = false;
            if (null != godDisEffectObj) {
                godDisEffectObj.SetActive(true);
            }
            // The one-second wait lets the vanish effect play. A dancer who joins during the wait
            // finds CurrBlessGod still set, so no second god is spawned.
            yield return new WaitForSeconds(1f);
            if (dancerCtrl.listDancers.Count > 0) {
                if (null != godDisEffectObj) {
                    godDisEffectObj.SetActive(false);
                }
                // The god stays, so its cast length comes back (a god still loading sets it itself).
                if (CurrBlessGod != null && CurrBlessGod.IsLoadComplete) {
                    durationBlessAni = CurrBlessGod.CharacterAim.GetClip("shifa").length;
                }
                yield break;
            }
            // Nulling the effect fields lets the next god's load callback create fresh effects.
            GameObject.Destroy(godDisEffectObj);
            GameObject.Destroy(shiEffectObj);
            godDisEffectObj = shiEffectObj = null;
            if (CurrBlessGod != null) {
                CurrBlessGod.Destroy();
                CurrBlessGod = null;
            }
        }

        /// <summary>
        /// Clones the templates once per role id. The orb goes under the dancer's root, 5 units
        /// above the head bone at scale 2; the hit effect goes on the head bone at scale 6. The
        /// dancer must already be registered, or nothing is added.
        /// </summary>
        void AddEffect(uint roleID)
        {
            Dance.RoomDancer dancer = dancerCtrl.GetDancer(roleID);
            if (dancer != null)
            {
                if (!dicEffQiu.ContainsKey(roleID))
                {
                    GameObject tempQiu = GameObject.Instantiate(qiuEffectObj, dancer.dancer.transform);
                    tempQiu.SetActive(false);
                    tempQiu.transform.localScale = new Vector3(2f, 2f, 2f);
                    tempQiu.transform.position = dancer.BipHead.position + new Vector3(0f, 5f, 0f);
                    dicEffQiu[roleID] = tempQiu;
                }

                if (!dicEffHit.ContainsKey(roleID)) {
                    GameObject tempHit = GameObject.Instantiate(hitEffectObj, dancer.BipHead);
                    tempHit.SetActive(false);
                    tempHit.transform.localScale = new Vector3(6f, 6f, 6f);
                    tempHit.transform.localPosition = Vector3.zero;
                    dicEffHit[roleID] = tempHit;
                }
            }
        }

        /// <summary>
        /// Destroys and forgets both effects for the role; role ids with no effects are skipped.
        /// </summary>
        void RemoveEffect(uint roleID) {
            if (dicEffQiu.ContainsKey(roleID))
            {
                GameObject.Destroy(dicEffQiu[roleID]);
                dicEffQiu.Remove(roleID);
            }
            if (dicEffHit.ContainsKey(roleID))
            {
                GameObject.Destroy(dicEffHit[roleID]);
                dicEffHit.Remove(roleID);
            }
        }

        System.Collections.IEnumerator ShowBlessQiuEffect()
        {
            using (new UsingHelper(() => {
                showingQiuEffect = true;
                }, () => {
                    showingQiuEffect = false;
                }))
            {
                // Each dancer's orb is reset to 5 units above its head and shown. This expects
                // every listed dancer to have an orb entry from AddEffect.
                for (int i = 0; i < dancerCtrl.listDancers.Count; i++)
                {
                    dicEffQiu[dancerCtrl.listDancers[i].RoleID].transform.position = dancerCtrl.GetDancer(dancerCtrl.listDancers[i].RoleID).BipHead.position + new Vector3(0f, 5f, 0f);
                    dicEffQiu[dancerCtrl.listDancers[i].RoleID].SetActive(true);
                }
                while (true)
                {
                    // Every 0.01 s step moves each orb 0.1 units toward its own head. Only the
                    // first dancer's orb is tested to stop the loop. Starting 5 units up, it takes
                    // (5 - 0.5) / 0.1 = 45 steps to come within 0.5. With no dancers the loop ends
                    // at once.
                    if (dancerCtrl.listDancers.Count > 0 && Vector3.Distance(dicEffQiu[dancerCtrl.listDancers[0].RoleID].transform.position, dancerCtrl.listDancers[0].BipHead.position) > 0.5f)
                    {
                        for (int i = 0; i < dancerCtrl.listDancers.Count; i++)
                        {
                            Vector3 dir = (dancerCtrl.listDancers[i].BipHead.position - dicEffQiu[dancerCtrl.listDancers[i].RoleID].transform.position).normalized;
                            dicEffQiu[dancerCtrl.listDancers[i].RoleID].transform.Translate(dir * 0.1f, Space.World);
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    else
                    {
                        break;
                    }
                }
                // Impact phase: all orbs hide and all hit effects show for 0.35 seconds.
                foreach (var i in dicEffQiu)
                {
                    i.Value.SetActive(false);
                }
                foreach (var i in dicEffHit)
                {
                    i.Value.SetActive(true);
                }
                yield return new WaitForSeconds(0.35f);
                foreach (var i in dicEffHit)
                {
                    i.Value.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Stores a random track id on the regiment singleton and starts dancing. CompleteDanceBGM
        /// restarts this with a new random track, so dancing loops until EndDance.
        /// </summary>
        void BeginDance()
        {
            CSingleton<ClientDanceRegiment>.Singleton.currBlessMusicId = Config_t_music.Singleton.RandomMusic();
            dancerCtrl.BeginDance(CSingleton<ClientDanceRegiment>.Singleton.currBlessMusicId, CompleteDanceBGM, () => 
            {
                dancerCtrl.PlayDancingMusic();
            });
        }

        void CompleteDanceBGM()
        {
            BeginDance();
        }

        void EndDance()
        {
            dancerCtrl.EndDance();
        }

        /// <summary>
        /// The dancer is registered before AddEffect, because AddEffect looks the dancer up. Only
        /// the local player's own join starts the music and moves the camera to them.
        /// </summary>
        public void AddPlayer(RoomPlayer player)
        {
            ShowGod();

            dancerCtrl.AddDancer(player.roleId, player);
            player.player.transform.LookAt(lookAtTarget);
            dancerCtrl.GetDancer(player.roleId).dancer.PlayIntervalAnim("cifu", 10f);

            AddEffect(player.roleId);

            if (player.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                BeginDance();//播放音乐，开始跳舞序列
                             //相机镜头改变至看到祭坛
                Messenger<bool, GameObject, float>.Broadcast("ChangeRoomCameraState", true, player.player.gameObject, 5f);
            }
        }

        /// <summary>
        /// Same flow as the player overload, but keyed by the owner's id, using the child clip, and
        /// with the camera aimed at the baby object.
        /// </summary>
        public void AddPlayer(RoomBabyInfo babyInfo)
        {
            ShowGod();
            dancerCtrl.AddDancer(babyInfo.ownerID, babyInfo);
            babyInfo.owner.player.transform.LookAt(lookAtTarget);
            dancerCtrl.GetDancer(babyInfo.ownerID).dancer.PlayIntervalAnim("Child_cifu", 10f);

            AddEffect(babyInfo.ownerID);

            if (babyInfo.ownerID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                BeginDance();//播放音乐，开始跳舞序列
                             //相机镜头改变至看到祭坛
                Messenger<bool, GameObject, float>.Broadcast("ChangeRoomCameraState", true, babyInfo.baby.gameObject, 5f);
            }
        }
        
        /// <summary>
        /// The camera reset is broadcast before RemoveOneDancer, because its check needs the local
        /// player still registered.
        /// </summary>
        public void RemovePlayer(uint roleID)
        {
            
            if (roleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID && dancerCtrl.GetDancer(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID) != null) {
                Messenger<bool, GameObject, float>.Broadcast("ChangeRoomCameraState", true, null, 19f);
            }
           
            RemoveEffect(roleID);
            dancerCtrl.RemoveOneDancer(roleID);

            // When the local player leaves, the music stops and each remaining dancer restarts its
            // bless clip, with the child clip for baby views.
            if (roleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                EndDance();
                for (int i = 0; i < dancerCtrl.listDancers.Count; i++)
                {
                    if (dancerCtrl.listDancers[i].IsBabyView) {
                        dancerCtrl.listDancers[i].dancer.PlayIntervalAnim("Child_cifu", 10f);
                    } else {
                        dancerCtrl.listDancers[i].dancer.PlayIntervalAnim("cifu", 10f);
                    }
                }
            }

            // The last dancer out starts the god's vanish sequence.
            if (dancerCtrl.listDancers.Count == 0)
            {
                GameDefine.Mono.StartCoroutine(DestroyGod());
            }
        }

        /// <summary>
        /// Re-registers a dancer who leaves baby view as a player, so the adult clip plays and the
        /// effects are re-parented to the player's head. Roles that are not dancers are ignored.
        /// </summary>
        public void OnExitBabyView(uint roleID, RoomPlayer player) {
            if (dancerCtrl.GetDancer(roleID) != null) {
                RemoveEffect(roleID);
                dancerCtrl.RemoveOneDancer(roleID);
                dancerCtrl.AddDancer(roleID, player);
                player.player.transform.LookAt(lookAtTarget);
                dancerCtrl.GetDancer(player.roleId).dancer.PlayIntervalAnim("cifu", 10f);

                AddEffect(player.roleId);
            }
        }

        public bool IsDancer(uint roleID)
        {
            if (dancerCtrl != null && dancerCtrl.GetDancer(roleID) != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Destroys the per-dancer effects but keeps the templates, so blessing can start again
        /// without reloading. The null checks skip objects already destroyed. The camera check runs
        /// before CleanData because it needs the local dancer.
        /// </summary>
        public void EndBless()
        {
            foreach (var i in dicEffQiu)
            {
                if (i.Value != null)
                {
                    GameObject.Destroy(i.Value);
                }
            }
            dicEffQiu.Clear();
            foreach (var i in dicEffHit)
            {
                if (i.Value != null)
                {
                    GameObject.Destroy(i.Value);
                }
            }
            dicEffHit.Clear();
            if (dancerCtrl.GetDancer(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID) != null) {
                Messenger<bool, GameObject, float>.Broadcast("ChangeRoomCameraState", false, null, 19f);
            }
            dancerCtrl.CleanData();
            GameDefine.Mono.StartCoroutine(DestroyGod());
        }
        
        /// <summary>
        /// The god logic runs only while a god exists. Example: with a 3-second cast clip, a cast
        /// fires when godCounter reaches 10 s, the cast effect hides and the orbs start at 12.5 s,
        /// and idle resumes at about 13 s.
        /// </summary>
        public void Update()
        {
            if (dancerCtrl != null)
            {
                dancerCtrl.Update();
            }
            if (CurrBlessGod != null) {
                godCounter += Time.deltaTime;
                if (godCounter >= godPlayAnimInterval) {
                    godCounter = 0f;
                    CurrBlessGod.CharacterAim.Play("shifa");
                    if (null != shiEffectObj){
                        shiEffectObj.SetActive(true);
                        isShowingGodEffect = true;
                    }
                    godAniCounter = durationBlessAni;
                }
                // The cast effect's countdown; when it ends, the effect hides and
                // ShowBlessQiuEffect starts.
                if (isShowingGodEffect) {
                    godEffectHideInterVal -= Time.deltaTime;
                    if (godEffectHideInterVal <= 0f) {
                        godEffectHideInterVal = 2.5f;
                        shiEffectObj.SetActive(false);
                        isShowingGodEffect = false;
                        GameDefine.Mono.StartCoroutine(ShowBlessQiuEffect());
                    }
                }
                // Once the cast clip time runs out, the god returns to idle. Before the model
                // loads, durationBlessAni is -1, so idle is requested right away.
                godAniCounter -= Time.deltaTime;
                if (godAniCounter < 0) {
                    godAniCounter = 0f;
                    PlayGodIdle();
                }
            }
        }

        /// <summary>
        /// Full teardown: clears the regiment's bless data, the dancers and all effect instances,
        /// unloads the four effect assets and destroys the god at once, without the vanish delay.
        /// LoadAsset must run again before reuse.
        /// </summary>
        public void Destroy() {
            CSingleton<ClientDanceRegiment>.Singleton.ClearBlessData();
            foreach (var i in dicEffQiu)
            {
                if (i.Value != null)
                {
                    GameObject.Destroy(i.Value);
                }
            }
            dicEffQiu.Clear();
            foreach (var i in dicEffHit)
            {
                if (i.Value != null)
                {
                    GameObject.Destroy(i.Value);
                }
            }
            dicEffHit.Clear();
            if (dancerCtrl != null)
            {
                dancerCtrl.Destroy();
            }
            if (qiuEffectObj != null)
            {
                GameObject.Destroy(qiuEffectObj);
                qiuEffectObj = null;
            }
            if (hitEffectObj != null)
            {
                GameObject.Destroy(hitEffectObj);
                hitEffectObj = null;
            }
            if (shiEffectObj != null)
            {
                GameObject.Destroy(shiEffectObj);
                shiEffectObj = null;
            }
            if (godDisEffectObj != null) {
                GameObject.Destroy(godDisEffectObj);
                godDisEffectObj = null;
            }

            if (shiFaEffect != null)
            {
                shiFaEffect.Destroy();
                shiFaEffect = null;
            }

            if (qiuEffect != null)
            {
                qiuEffect.Destroy();
                qiuEffect = null;
            }

            if (hitEffect != null)
            {
                hitEffect.Destroy();
                hitEffect = null;
            }

            if (godDisEffect != null) {
                godDisEffect.Destroy();
                godDisEffect = null;
            }

            if (CurrBlessGod != null) {
                CurrBlessGod.Destroy();
                CurrBlessGod = null;
            }
        }
    }
}
