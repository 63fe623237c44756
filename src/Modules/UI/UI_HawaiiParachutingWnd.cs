/*
 * Runs the parachuting minigame: the player model drifts left and right below a plane, collects
 * coins, then lands and reports the total to the server. OnShowWnd starts four asynchronous loads
 * and enters a single-player action state. The fourth OnLoadComplete builds the scene and lays out
 * the coins, but movement waits for BeginGame. Update moves and tilts the model, collects coins in
 * range and launches tweens that fly them to the label. OnPlayOver starts the landing coroutine,
 * which sends the coin total; the server's reply message opens the result window and hides this
 * one, and OnHideWnd frees the assets and leaves the action state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;
using NewPlayer;
using JallaRa.Network.Utility;
using ClientData;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_HawaiiParachutingWnd : UIWndBase
    {
        [SerializeField] UITexture          txBG;
        [SerializeField] GameObject         btnLeft;
        [SerializeField] GameObject         btnRight;
        [SerializeField] UILabel            lblCoinCount;

        [SerializeField] GameObject         playerRoot;
        [SerializeField] GameObject         feijiRoot;

        [SerializeField] Transform          coinGroupRoot;

        [SerializeField] GameObject         uiRoot;

        [SerializeField] Transform          transLimitLeft;
        [SerializeField] Transform          transLimitRight;
        

        /// <summary>
        /// Every coin of the chosen layouts, filled by InitCoin.
        /// </summary>
        private List<CoinData> coinList = new List<CoinData>();
        /// <summary>
        /// None starts at 1, so Left is 2 and Right is 3; this class only compares the named
        /// values.
        /// </summary>
        private enum MoveDir
        {
            None = 1,
            Left,
            Right,
        }
        private MoveDir playerDir = MoveDir.None;
        /// <summary>
        /// Horizontal speed in local units per second; at 180, holding a button for half a second
        /// moves the player 90 units, stopped at the limit markers.
        /// </summary>
        private float moveSpeed = 180;


        private MainImageAssetItem      bgAsset;
        private Player                  playerModel;
        private ModelAssetItem          feijiAsset;
        private ModelAssetItem          packAsset;

        private GameObject              objFeiji;
        private GameObject              objPack;

        private int                     getCoin = 0;
        private float                   limitPosLeft = 0;
        private float                   limitPosRight = 0;
        
        private int                     loadCount = 0;
        private int                     totalCount = 0;

        private bool                    isBegin = false;
        private bool                    isEnd = false;
        /// <summary>
        /// Interpolation factor for the tilt Lerps; it is reset to 0 whenever the direction
        /// changes, so the tilt eases toward the new target.
        /// </summary>
        private float                   rTime = 0;
        /// <summary>
        /// currentCoin counts coins when they are touched and flyCoin counts them when their fly
        /// tween ends; the label uses flyCoin, while the sum sent to the server uses currentCoin.
        /// </summary>
        private int                     currentCoin = 0;

        /// <summary>
        /// Tweens in the order they started; all of them last 0.5 s, so each finish callback
        /// dequeues the oldest one.
        /// </summary>
        private Queue<TweenPosition>    flyQueue = new Queue<TweenPosition>();
        private Vector3                 playerPos = Vector3.zero;
        private Quaternion              playerRot = Quaternion.identity;

        /// <summary>
        /// First child of this window, looked up on first use in Update; coin and player positions
        /// are compared in its local space, and flying coins are parented to it.
        /// </summary>
        private Transform               root = null;
        private int                     flyCoin = 0;

        public static void CreateUI()
        {
            UIManager.ShowUISync(UIFlag.ui_travel_world, UIFlag.ui_hawaii_parachuting);
        }
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_hawaii_parachuting;
        }
        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            UIEventListener.Get(btnLeft).onPress = OnPressLeft;
            UIEventListener.Get(btnRight).onPress = OnPressRight;
            SafeArea.AddComponent(transform.Find("Panel/Root/Anchor_TR"),ESafeArea.Left);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // The finish reply arrives as a message, not as a callback; the listener is removed in
            // RemoveMessage.
            Messenger<ushort>.AddListener("Str_ParachutingFinishRes", OnParachutingFinishRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<ushort>.RemoveListener("Str_ParachutingFinishRes", OnParachutingFinishRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // ReadyShow stays false until all four loads have reported to OnLoadComplete.
            ReadyShow = false;
            // Four loads: background, plane, parachute and player model, each of which calls
            // OnLoadComplete once.
            totalCount = 4;
            loadCount = 0;
            bgAsset = new MainImageAssetItem("UI_BG/", "BG_Parachuting");
            bgAsset.Load(OnLoadComplete);

            feijiAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, "Hawaii_Feiji");
            feijiAsset.Load(OnLoadComplete);

            packAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, "Hawaii_Parachute");
            packAsset.Load(OnLoadComplete);

            List<string> anims = new List<string>();
            anims.Add("xiaweiyi_tiaosan_01");
            anims.Add("xiaweiyi_tiaosan_02");
            anims.Add("xiaweiyi_tiaosan_03");
            playerModel = new Player(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, anims);
            playerModel.BeginLoad(OnLoadComplete, putOnItems: CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedClothByID());

            // Paired with SendExitCurActionStateForSingle in OnHideWnd.
            CSingleton<ClientRoom>.Singleton.SendEnterCurActionStateForSingle(eActionRefuseState.HawaiiSkydiving);
        }
        private void OnLoadComplete()
        {
            loadCount += 1;
            // Only the call that brings the count up to totalCount builds the scene; earlier calls
            // just count.
            if (loadCount == totalCount)
            {
                ReadyShow = true;

                txBG.mainTexture = bgAsset.TexObject;

                objFeiji = Instantiate(feijiAsset.Prefab) as GameObject;
                objFeiji.transform.parent = feijiRoot.transform;
                objFeiji.transform.localScale = Vector3.one;
                objFeiji.transform.localPosition = Vector3.zero;
                objFeiji.transform.localRotation = Quaternion.identity;
                NGUITools.SetLayer(objFeiji, (int)CameraLayer.UIModel);

                playerModel.transform.parent = playerRoot.transform;
                playerModel.transform.localPosition = Vector3.zero;
                playerModel.transform.localScale = Vector3.one;
                playerModel.transform.localRotation = Quaternion.identity;
                playerModel.CharacterCrossAnim("xiaweiyi_tiaosan_01");
                playerModel.SwitchOptimize(CSingleton<ClientSetting>.Singleton.IsOpenClothOptimize);
                NGUITools.SetLayer(playerModel.gameObject, (int)CameraLayer.UIModel);

                objPack = Instantiate(packAsset.Prefab) as GameObject;
                // The parachute is parented to the player model rather than to playerRoot, so it
                // follows the model's tilt in Update.
                objPack.transform.parent = playerModel.transform;
                objPack.transform.localScale = Vector3.one;
                objPack.transform.localPosition = Vector3.zero;
                objPack.transform.localRotation = Quaternion.identity;
                Animation anim = objPack.GetComponent<Animation>();
                anim.CrossFade("shanbao_01");
                NGUITools.SetLayer(objPack, (int)CameraLayer.UIModel);

                AppInterface.GUIModule.GetUIModelLight(0.75f);
                
                InitCoin();
            }
        }

        private void InitCoin()
        {
            getCoin = 0;
            lblCoinCount.text = getCoin.ToString();
            for (int i = 0; i < coinGroupRoot.childCount; i++)
            {
                Transform group = coinGroupRoot.GetChild(i);
                int c = group.childCount;
                // Random.Range with ints excludes the upper bound, so for a group with 3 layouts r
                // is 0, 1 or 2, and exactly one layout is activated.
                int r = Random.Range(0, c);
                for (int j = 0; j < c; j++)
                {
                    if (j == r)
                    {
                        Transform parent = group.GetChild(j);
                        parent.gameObject.SetActive(true);

                        foreach (Transform child in parent)
                        {
                            // Each direct child of the chosen layout becomes one coin.
                            coinList.Add(new CoinData(child));
                        }
                    }
                    else
                    {
                        group.GetChild(j).gameObject.SetActive(false);
                    }
                }
            }

            // Movement limits are the local X values of the two markers; Update clamps the player
            // root between them.
            limitPosLeft = transLimitLeft.localPosition.x;
            limitPosRight = transLimitRight.localPosition.x;
            Debug.Log("Coin count: " + coinList.Count.ToString());
        }

        public void BeginGame()
        {
            // Until this runs, button presses and the movement in Update are ignored.
            isBegin = true;
            uiRoot.SetActive(true);
            playerDir = MoveDir.None;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (bgAsset != null)
            {
                bgAsset.Destroy();
                bgAsset = null;
                txBG.mainTexture = null;
            }
            if (feijiAsset != null)
            {
                feijiAsset.Destroy();
                feijiAsset = null;
            }
            if (packAsset != null)
            {
                packAsset.Destroy();
                packAsset = null;
            }

            if (playerModel != null)
            {
                playerModel.Destroy();
                playerModel = null;
            }

            CSingleton<ClientRoom>.Singleton.SendExitCurActionStateForSingle();
        }


        private void OnPressLeft(GameObject go, bool press)
        {
            if (isBegin)
            {
                if (press)
                {
                    playerDir = MoveDir.Left;
                    rTime = 0;
                }
                else
                {
                    // Releasing a button clears the direction only if it is still the active one,
                    // so releasing left while right is held keeps the player moving right.
                    if (playerDir == MoveDir.Left)
                    {
                        playerDir = MoveDir.None;
                        rTime = 0;
                    }
                }
            }
        }
        private void OnPressRight(GameObject go, bool press)
        {
            if (isBegin)
            {
                if (press)
                {
                    playerDir = MoveDir.Right;
                    rTime = 0;
                }
                else
                {
                    if (playerDir == MoveDir.Right)
                    {
                        playerDir = MoveDir.None;
                        rTime = 0;
                    }
                }
            }
        }

        void Update()
        {
            if (isBegin)
            {
                playerPos = playerRoot.transform.localPosition;
                playerRot = playerModel.transform.localRotation;

                if (playerDir == MoveDir.Left)
                {
                    // rTime grows at twice real time while moving, so the Lerp factor reaches 1
                    // after half a second, where Lerp clamps it; each frame lerps from the current
                    // rotation toward the target.
                    rTime += Time.deltaTime * 2;
                    playerPos.x -= Time.deltaTime * moveSpeed;
                    // The clamp keeps the player at or to the right of limitPosLeft.
                    playerPos.x = Mathf.Max(playerPos.x, limitPosLeft);
                    playerRot = Quaternion.Lerp(playerRot, Quaternion.Euler(0, 20, 10), rTime);
                }
                else if (playerDir == MoveDir.Right)
                {
                    rTime += Time.deltaTime * 2;
                    playerPos.x += Time.deltaTime * moveSpeed;
                    playerPos.x = Mathf.Min(playerPos.x, limitPosRight);
                    playerRot = Quaternion.Lerp(playerRot, Quaternion.Euler(0, -20, -10), rTime);
                }
                else
                {
                    // Without input the model eases back upright at half the rate used while
                    // moving.
                    rTime += Time.deltaTime;
                    playerRot = Quaternion.Lerp(playerRot, Quaternion.identity, rTime);
                }

                playerRoot.transform.localPosition = playerPos;
                playerModel.transform.localRotation = playerRot;

                if (root == null)
                {
                    root = transform.GetChild(0);
                }
                // The test point is 100 units above the player root's origin, with z zeroed; a
                // coin whose position in root space is less than 65 units from it is collected.
                playerPos.y += 100;
                playerPos.z = 0;
                for (int i = 0; i < coinList.Count; i++)
                {
                    if (!coinList[i].isGet)
                    {
                        if (Vector3.Distance(playerPos, root.InverseTransformPoint(coinList[i].trans.position)) < 65)
                        {
                            CreateFlyCoin(coinList[i].obj);
                            // isGet stops a coin from being collected twice; the original is
                            // hidden while a clone flies to the label.
                            coinList[i].isGet = true;
                            coinList[i].obj.SetActive(false);
                        }
                    }
                }
            }

            if (isEnd)
            {
                // Landing: the model's tilt eases back upright, the root turns toward 180 degrees
                // on Y, and the root sinks 20 units per second; PlayerLanding resets rTime to 0
                // before this starts.
                playerPos = playerRoot.transform.localPosition;
                playerRot = playerModel.transform.localRotation;
                rTime += Time.deltaTime*2;
                playerRot = Quaternion.Lerp(playerRot, Quaternion.identity, rTime);
                playerPos.y -= Time.deltaTime * 20;

                playerRoot.transform.localRotation = Quaternion.Lerp(playerRoot.transform.localRotation, Quaternion.Euler(0,180,0), rTime);
                playerRoot.transform.localPosition = playerPos;
                playerModel.transform.localRotation = playerRot;
            }
        }

        private void CreateFlyCoin(GameObject go)
        {
            // The clone is copied from the coin, parented to root and placed at the coin's world
            // position before tweening.
            GameObject fly = NGUITools.AddChild(root.gameObject, go);
            fly.SetActive(true);
            fly.transform.position = go.transform.position; 

            // The target is the label's position in root space shifted 25 units left; the move and
            // the shrink to 0.6 both take 0.5 s.
            TweenPosition tp = TweenPosition.Begin(fly, 0.5f, root.InverseTransformPoint(lblCoinCount.cachedTransform.position) - new Vector3(25f, 0, 0));
            TweenScale.Begin(fly, 0.5f, Vector3.one*0.6f);
            EventDelegate.Set(tp.onFinished, OnFlyFinish);
            flyQueue.Enqueue(tp);
            currentCoin += 1;
        }
        private void OnFlyFinish()
        {
            if (flyQueue.Count > 0)
            {
                TweenPosition tp = flyQueue.Dequeue();
                // A finished TweenPosition has disabled itself; if the dequeued tween is still
                // enabled, its clone is left visible and only a log is written.
                if (!tp.enabled)
                {
                    tp.gameObject.SetActive(false);
                }
                else
                {
                    Debug.Log("FlyCoin Finish error!!!");
                }
                ++flyCoin;
                // Example: with a multiple of 2, the label shows 6 when the third coin finishes
                // flying.
                lblCoinCount.text = (flyCoin * Config_t_world_constant.Singleton.Array[0].f_Parachute_CoinMultiple).ToString();
            }
        }

        public void OnPlayOver()
        {
            StartCoroutine(PlayerLanding());
        }

        IEnumerator PlayerLanding()
        {
            rTime = 0;
            isEnd = true;
            AnimationState state = playerModel.CharacterCrossAnim("xiaweiyi_tiaosan_02");
            Animation anim = objPack.GetComponent<Animation>();
            anim.CrossFade("shanbao_02");
            // Waits 0.2 s less than the second jump clip, so the third clip starts before the
            // second one ends.
            yield return new WaitForSeconds(state.length-0.2f);

            playerModel.CharacterCrossAnim("xiaweiyi_tiaosan_03");
            anim.CrossFade("shanbao_03");
            yield return new WaitForSeconds(1.5f);

            // The sum uses currentCoin, so coins still in flight are counted; the product is cast
            // to ushort, which keeps only its low 16 bits.
            CSingleton<ClientWorld>.Singleton.SendMsgParachutingFinish((ushort)(currentCoin * Config_t_world_constant.Singleton.Array[0].f_Parachute_CoinMultiple));
        }

        private void OnParachutingFinishRes(ushort count)
        {
            // The result window shows the server's count, not the local sum.
            UI_HawaiiParachutingResult.CreateUI(count);
            UIManager.HideUIWnd(UIID);
        }

        /// <summary>
        /// Per-coin state: the transform used for hit tests, its GameObject for hiding and cloning,
        /// and whether the coin has been collected.
        /// </summary>
        class CoinData
        {
            public Transform trans;
            public GameObject obj;
            public bool isGet;

            public CoinData(Transform t)
            {
                trans = t;
                obj = trans.gameObject;
                isGet = false;
            }
        }
    }
}
