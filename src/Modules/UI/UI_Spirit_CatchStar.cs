/*
 * Runs a timed star-catching minigame window. On awake it reads chapter and monster config to get
 * the game length, the delays between star spawns and a per-hit value. Once shown and ready, a
 * fixed-step timer drives the progress bar while a coroutine spawns stars at random positions.
 * Each star item spins, scales in and reports its click back to the window, which counts the catch
 * and plays a flying effect and a sound. When the timer reaches the game length, a final effect
 * flies toward a point projected from the room scene, and after a delay the catch count goes to
 * the result callback and the window closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using ClientData;
using Common;
using Common.Messenger;
using Room;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Spirit_Game_CatchStar : UIWndBase
    {
        /// <summary>
        /// Spawn delays in seconds, one taken per spawned star; once it is empty, no more stars
        /// appear even if game time remains.
        /// </summary>
        Queue<float> starPerTimes = new Queue<float>();

        [SerializeField]
        private UIPanel panel;

        [SerializeField]
        private UIProgressBar progressBar;

        [SerializeField]
        private UILabel m_Label_CatchCount;

        [SerializeField]
        private GameObject m_Obj_ProgressBarThrum;

        [SerializeField]
        private GameObject m_Obj_OwnStar;

        [SerializeField]
        private GameObject m_Root_Center;

        [SerializeField]
        private GameObject m_Star_Item;

        [SerializeField]
        private GameObject m_Obj_StarEndPos;

        [SerializeField]
        private GameObject m_Obj_BoomPos;

        private SpiritBattleRoom room;
        
        Common.EffectAssetItem effAsset1;
        Common.EffectAssetItem effAsset2;
        
        bool isGameing = false;
        float GameTime;
        uint perHitReduce;

        float score = 0f;
        /// <summary>
        /// Passed as a byte to the result callback; incrementing past 255 wraps to 0 in unchecked
        /// code.
        /// </summary>
        byte catchCount = 0;
        Action<byte> endGameRes;
        
        /// <summary>
        /// The callback travels as the window's extra data and is read back in OnShowWnd.
        /// </summary>
        public static void Create(Action<byte> res)
        {
            UIManager.ShowUISync(UIFlag.ui_spirit_new, UIFlag.ui_battle_game_catchstar, UIFlag.none, false, res);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_battle_game_catchstar;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            var spriteTeamInfo = CSingleton<ClientSpirit>.Singleton.spriteTeamInfo;
            var chapterData = Config_t_spirit_fight_chapter.Singleton.GetConfig(spriteTeamInfo.m_set.m_nChapterID);
            var monsterData = Config_t_spirit_fight_monster.Singleton.GetConfig(chapterData.f_SpiritID);

            // Config time is scaled by 0.1 and then 7 seconds are taken off, e.g. 150 gives 15 - 4
            // - 3 = 8 seconds; a result of zero or less ends the game on the first fixed step.
            GameTime = monsterData.f_SpiritShowTimeEffects * 0.1f - 4 - 3f;
            starPerTimes.Clear();
            // Delays are pipe-separated milliseconds, e.g. "500|800" gives 0.5 and 0.8 seconds;
            // empty entries are dropped and float.Parse throws on non-numeric text.
            var singleTime = monsterData.f_SpiritShowTimeStarTime.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < singleTime.Length; i++)
            {
                starPerTimes.Enqueue(float.Parse(singleTime[i], CultureInfo.InvariantCulture) / 1000f);
            }
            perHitReduce = monsterData.f_SpiritShowTimeQTE;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            
            // The as cast yields null for any other type, and CloseWnd checks for null before
            // invoking.
            endGameRes = wndData.ExData as Action<byte>;
            
            // Null when the current room is not a SpiritBattleRoom; EndGame has a separate branch
            // for that case.
            room = Common.AppInterface.RoomModule.GetRoom() as SpiritBattleRoom;
            InitEffectAsset();

            m_Label_CatchCount.text = string.Format("X{0}", catchCount);
        }

        public override void OnReadShow()
        {
            base.OnReadShow();
            // Tells listeners a depth one above this panel; CloseWnd broadcasts 2 when the game
            // ends.
            Messenger<int>.Broadcast("Str_SpriteShowAutoSpeedWnd", panel.depth + 1);
            
            StartGame();
        }

        void InitEffectAsset()
        {
            // The null checks make each effect load only once per window instance.
            if (effAsset1 == null)
            {
                effAsset1 = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI, "uifx_shoujixinxin_003");
                effAsset1.Load(() =>
                {
                    UnityEngine.Object.Instantiate(effAsset1.Prefab as GameObject, m_Obj_ProgressBarThrum.transform);
                });
            }

            if (effAsset2 == null)
            {
                effAsset2 = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI, "uifx_shoujixinxin_004");
                effAsset2.Load(() =>
                {
                    // boomObj stays null until this load finishes, which is why OnClickStar checks
                    // it.
                    boomObj = UnityEngine.Object.Instantiate(effAsset2.Prefab as GameObject, m_Obj_OwnStar.transform);
                });
            }
        }

        void StartGame()
        {
            timer = 0f;
            isGameing = true;
            StartCoroutine(CreateStar());
        }
        
        
        /// <summary>
        /// FixedUpdate advances the timer by the fixed step. isGameing is cleared before EndGame,
        /// so EndGame runs once, and the coroutine and click handler stop reacting.
        /// </summary>
        void FixedUpdate()
        {
            if (isGameing)
            {
                timer += Time.fixedDeltaTime;
                progressBar.value = timer / GameTime;
                if (timer >= GameTime)
                {
                    isGameing = false;
                    EndGame();
                }
            }
        }

        void EndGame()
        {
            // The temporary child of the room root marks skillfxLocPos in world space. It is
            // projected to the screen by the main camera, then back into UI space by the UI
            // camera, to place m_Obj_BoomPos, with z zeroed for the effect.
            GameObject temp = new GameObject("Temp");
            if (room != null)
            {
                temp.transform.parent = room.RoomRoot;
                temp.transform.localPosition = room.skillfxLocPos;
                Vector3 vec = Camera.main.WorldToScreenPoint(temp.transform.position);
                vec = UICamera.currentCamera.ScreenToWorldPoint(vec);
                m_Obj_BoomPos.transform.position = vec;
                Vector3 end = new Vector3(m_Obj_BoomPos.transform.localPosition.x, m_Obj_BoomPos.transform.localPosition.y, 0);
                // First effect flies from the star end point to the projected point over 1 second,
                // then the second effect plays there before the delayed close.
                room.battleEffectCtrl.PlayEffect("uifx_shoujixinxin_001", m_Root_Center.transform, m_Obj_StarEndPos.transform.localPosition, end, 1, () =>
                {
                    room.battleEffectCtrl.PlayEffect("uifx_shoujixinxin_002", m_Root_Center.transform, end, () =>
                    {
                        if (temp)
                        {
                            GameObject.Destroy(temp);
                        }

                        // Invoke finds the method by its name string, so renaming CloseWnd breaks
                        // this call.
                        Invoke("CloseWnd", 0.5f);
                    }, 0.5f);
                });
            }
            else
            {
                if (temp)
                {
                    GameObject.Destroy(temp);
                }

                Invoke("CloseWnd", 0.5f);
            }
        }

        void CloseWnd()
        {
            if (endGameRes != null)
            {
                endGameRes.Invoke(catchCount);
            }
            Messenger<int>.Broadcast("Str_SpriteShowAutoSpeedWnd", 2);
            Close();
        }

        IEnumerator CreateStar()
        {
            // The first star appears immediately and each delay is the gap after its own star. For
            // example, "500|800" spawns stars at 0 and 0.5 seconds, waits 0.8 seconds, then stops
            // on the empty queue. isGameing is rechecked only after each wait.
            while (isGameing)
            {
                float targetTime = 0f;
                if (starPerTimes.Count > 0)
                {
                    targetTime = starPerTimes.Dequeue();
                    GameObject star = GameObject.Instantiate(m_Star_Item, m_Root_Center.transform);
                    star.transform.localPosition = GetStartPos();
                    star.SetActive(true);
                    star.GetComponent<UI_Spirit_Game_StarItem>().Init(this);
                    yield return new WaitForSeconds(targetTime);
                }
                else
                {
                    yield break;
                }
            }
        }

        Vector3 GetStartPos()
        {
            // Random point in a screen-sized rectangle centred on the origin, kept 100 units in
            // from each edge.
            float x = UnityEngine.Random.Range(-Screen.width / 2f + 100, Screen.width / 2f - 100);
            float y = UnityEngine.Random.Range(-Screen.height / 2f + 100, Screen.height / 2f - 100);
            return new Vector3(x, y, 0);
        }

        public void OnClickStar(UI_Spirit_Game_StarItem go)
        {
            if (!isGameing)
            {
                return;
            }
            // Unity's overloaded equality also treats destroyed objects as null here.
            if (go.gameObject == null)
            {
                return;
            }

            // The count goes up at once, but the label shows it only when the fly effect finishes.
            catchCount++;
            room.battleEffectCtrl.PlayEffect("uifx_shoujixinxin_001", m_Root_Center.transform, go.transform.localPosition, m_Obj_StarEndPos.transform.localPosition, 0.8f, () =>
            {
                if (boomObj)
                {
                    // Turning the burst object off and on restarts its effect on each catch.
                    boomObj.SetActive(false);
                    boomObj.SetActive(true);
                }
                
                m_Label_CatchCount.text = string.Format("X{0}", catchCount);
            });

            // Catches 1 to 6 each get their own sound; the seventh and later reuse the first.
            switch (catchCount)
            {
                case 1:
                    room.battleSound.Play(SpriteBattle.BattleSound.SoundType.CatchStar001);
                    break;
                case 2:
                    room.battleSound.Play(SpriteBattle.BattleSound.SoundType.CatchStar002);
                    break;
                case 3:
                    room.battleSound.Play(SpriteBattle.BattleSound.SoundType.CatchStar003);
                    break;
                case 4:
                    room.battleSound.Play(SpriteBattle.BattleSound.SoundType.CatchStar004);
                    break;
                case 5:
                    room.battleSound.Play(SpriteBattle.BattleSound.SoundType.CatchStar005);
                    break;
                case 6:
                    room.battleSound.Play(SpriteBattle.BattleSound.SoundType.CatchStar006);
                    break;
                default:
                    room.battleSound.Play(SpriteBattle.BattleSound.SoundType.CatchStar001);
                    break;
            }
        }

        GameObject boomObj;
        /// <summary>
        /// Releases both loaded effect assets and clears effects spawned by name through the room's
        /// effect controller.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (effAsset1 != null)
            {
                effAsset1.Destroy();
            }
            if (effAsset2 != null)
            {
                effAsset2.Destroy();
            }
            room.battleEffectCtrl.ClearEffectObj("uifx_shoujixinxin_001");
            room.battleEffectCtrl.ClearEffectObj("uifx_shoujixinxin_002");
        }

        /// <summary>
        /// Seconds elapsed since StartGame, compared against GameTime.
        /// </summary>
        private float timer = 0;
    }

    /// <summary>
    /// Star item, cloned from m_Star_Item, which spins until clicked and then forwards the click to
    /// its window.
    /// </summary>
    public class UI_Spirit_Game_StarItem : MonoBehaviour
    {
        UI_Spirit_Game_CatchStar uiwnd;
        /// <summary>
        /// Degrees per second of rotation around the z axis.
        /// </summary>
        float roateSpeed = 60;
        void Start()
        {
            UIEventListener.Get(this.gameObject).onClick = OnClickStar;
            // Starts at a fifth of full size and tweens to full scale over 0.5 seconds.
            transform.localScale = new Vector3(0.2f, 0.2f, 0);
            TweenScale.Begin(this.gameObject, 0.5f, Vector3.one);
        }

        void Update()
        {
            transform.localEulerAngles += new Vector3(0, 0, roateSpeed * Time.deltaTime);
        }

        /// <summary>
        /// Hides the star after reporting, so it can be clicked only once; it is not destroyed.
        /// </summary>
        void OnClickStar(GameObject go)
        {
            uiwnd.OnClickStar(this);
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// CreateStar calls this right after activation, before Start runs, so the window is set
        /// before any click can arrive.
        /// </summary>
        public void Init(UI_Spirit_Game_CatchStar ui)
        {
            uiwnd = ui;
        }
    }
}
