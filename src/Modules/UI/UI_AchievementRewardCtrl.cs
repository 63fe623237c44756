/*
 * Achievement-point reward panel. Each time it is enabled, it builds one AchievementRewardData per
 * reward config, classifies each as Received, Processing or Completed from ClientHonor's score
 * state, and sorts them. It then spawns a list through SuperScrollListWrapper, whose refresh
 * callback fills each row. A reward response that arrives while the panel is enabled rebuilds the
 * data and refreshes all rows in place. Update sets the arrow sprites from the scroll view's x
 * position; the arrows start scrolling coroutines that a click or drag on the container stops. The
 * claim-all button sends one request when ClientHonor reports a claimable reward.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData; using GameMsg_S2C_GetAchievementRewardRes = JallaRa.GameMsg_S2C_GetAchievementRewardRes;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;


namespace Modules.UI
{
    public class UI_AchievementRewardCtrl : MonoBehaviour
    {
        private int maxSize = 5;
        [SerializeField] private GameObject closeBtn;
        [SerializeField]private GameObject ALLButton;
        [SerializeField] private UI_AchievementRewardItemCtrl item;
        [SerializeField] private UIGrid grid;
        [SerializeField] private SuperScrollListWrapper wrapper;
        private GameObject mObj;
        
        /// <summary>
        /// Sorted data that the wrapper's row indices refer to; InitData clears and rebuilds it.
        /// </summary>
        private List<AchievementRewardData> rewardDataList = new List<AchievementRewardData>();

        [SerializeField] private GameObject btn_ArrowLeft;

        [SerializeField] private GameObject btn_ArrowRight;

        [SerializeField] private UIScrollView scrollView;

        [SerializeField] private BoxCollider container;

        [SerializeField] private UITextureEx bg;

        /// <summary>
        /// Scroll x recorded when an arrow is clicked. It sets the step size of the coroutine that
        /// the click starts.
        /// </summary>
        private float originalPositionX;


        /// <summary>
        /// Every row passed to OnItemRefresh is appended, so a row refreshed several times appears
        /// several times.
        /// </summary>
        private List<UI_AchievementRewardItemCtrl> allRewardItem = new List<UI_AchievementRewardItemCtrl>();

        private GameObject CacheGameObject
        {
            get
            {
                if (null == mObj)
                {
                    mObj = gameObject;
                }

                return mObj;
            }
        }

        private void Awake()
        {
            UIEventListener.Get(closeBtn).onClick = OnClickCloseBtn;
            UIEventListener.Get(btn_ArrowLeft).onClick = OnClickLeftArrow;
            UIEventListener.Get(btn_ArrowRight).onClick = OnClickRightArrow;
            UIEventListener.Get(container.gameObject).onClick = OnClickContainer;
            UIEventListener.Get(container.gameObject).onDrag = OnDragContainer;
            UIEventListener.Get(ALLButton).onClick = OnClickALLCloseBtn;
        }

        private void Start()
        {
            bg.SetMainTexture("CommonTex", "panel_bg_new");
        }

        /// <summary>
        /// The data is rebuilt each time the panel becomes active. OnDisable detaches the listener,
        /// so an inactive panel ignores responses.
        /// </summary>
        private void OnEnable()
        {
            Messenger<GameMsg_S2C_GetAchievementRewardRes>.AddListener("GetAchievementRewardRes",
                GetAchievementRewardRes);
            InitUI();
        }

        private void OnDisable()
        {
            Messenger<GameMsg_S2C_GetAchievementRewardRes>.RemoveListener("GetAchievementRewardRes",
                GetAchievementRewardRes);
        }

        private void GetAchievementRewardRes(GameMsg_S2C_GetAchievementRewardRes arg1)
        {
            // The rows are not respawned here. The rebuilt list has one entry per config as
            // before, and RefreshAllItems redraws the existing rows from it.
            InitData();
            wrapper.RefreshAllItems();
        }

        private void InitUI()
        {
            InitData();
            wrapper.SetRefreshCallback(OnItemRefresh);
            wrapper.SpawnNewList(item.gameObject, rewardDataList.Count, 0);
        }

        private void InitData()
        {
            rewardDataList.Clear();
            // This ClientHonor call runs first; the checks below then read its _scoreList and
            // newTotalScore.
            CSingleton<ClientHonor>.Singleton.NextGetAchievementRewardPoints();
            foreach (var kv in Config_t_achievement_reward.Singleton.configDic)
            {
                AchievementRewardData temp = new AchievementRewardData();
                temp.config = kv.Value;
                // Precedence: a threshold already in _scoreList is Received; otherwise one above
                // newTotalScore is Processing; anything else is Completed and claimable. Example:
                // with total 120 and claimed list {50}, thresholds 50, 100 and 150 become
                // Received, Completed and Processing.
                if (CSingleton<ClientHonor>.Singleton._scoreList.Contains(temp.config.f_Points))
                {
                    temp.status = EAchievementRewardStatus.Received;
                }
                else if (CSingleton < ClientHonor>.Singleton.newTotalScore < temp.config.f_Points)
                {
                    temp.status = EAchievementRewardStatus.Processing;
                }
                else
                {
                    temp.status = EAchievementRewardStatus.Completed;
                }

                rewardDataList.Add(temp);
            }

            // Orders by the status enum's underlying value, then by ascending threshold within the
            // same status.
            rewardDataList.Sort((a, b) =>
            {
                if (a.status != b.status)
                    return a.status.CompareTo(b.status);
                return a.config.f_Points.CompareTo(b.config.f_Points);
            });
        }

        private void Update()
        {
            // -1.3 is the x bound used as the left end. At or to the right of it, the left arrow
            // is grey and rotated 180 degrees; otherwise it is blue and unrotated.
            if (scrollView.transform.localPosition.x >= -1.3)
            {
                btn_ArrowLeft.GetComponent<UISprite>().spriteName = "arrow_grey";
                btn_ArrowLeft.transform.localRotation = Quaternion.Euler(0, 0, 180);
            }
            else
            {
                btn_ArrowLeft.GetComponent<UISprite>().spriteName = "arrow_blue";
                btn_ArrowLeft.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }

            // -14585 is the matching right-end bound. The right arrow stays blue and rotated 180
            // degrees while x is above it.
            if (scrollView.transform.localPosition.x > -14585f)
            {
                btn_ArrowRight.GetComponent<UISprite>().spriteName = "arrow_blue";
                btn_ArrowRight.transform.localRotation = Quaternion.Euler(0, 0, 180);
            }
            else
            {
                btn_ArrowRight.GetComponent<UISprite>().spriteName = "arrow_grey";
                btn_ArrowRight.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
        }

        private void OnItemRefresh(GameObject go, int index)
        {
            var achievementRowCtrl = go.GetComponent<UI_AchievementRewardItemCtrl>();
            // SetIndex returns the same control, so ShowUI can be chained on it.
            achievementRowCtrl.SetIndex(index).ShowUI(rewardDataList[index]);
            allRewardItem.Add(achievementRowCtrl);
        }

        private void OnClickCloseBtn(GameObject go)
        {
            CacheGameObject.SetActive(false);
        }

        private void OnClickContainer(GameObject go)
        {
            // A tap or drag on the container cancels any arrow-driven scroll coroutine.
            StopAllCoroutines();
        }

        private void OnDragContainer(GameObject go, Vector2 vector2)
        {
            StopAllCoroutines();
        }


        private void OnClickLeftArrow(GameObject go)
        {
            // The sprite name written by Update also acts as the enabled flag, so clicking a grey
            // arrow does nothing.
            if (btn_ArrowLeft.GetComponent<UISprite>().spriteName == "arrow_blue")
            {
                originalPositionX = scrollView.transform.localPosition.x;
                StartCoroutine("BackToTop");
            }

        }

        private void OnClickRightArrow(GameObject go)
        {
            if (btn_ArrowRight.GetComponent<UISprite>().spriteName == "arrow_blue")
            {
                originalPositionX = scrollView.transform.localPosition.x;
                StartCoroutine("ToTheEnd");
            }
        }

        private IEnumerator BackToTop()
        {
            // Each frame passes (start − (−1.3)) / 50 × deltaTime to Scroll. Example: starting at
            // −501.3, that is −10 × deltaTime per frame. The loop ends once x reaches −1.3.
            while (scrollView.transform.localPosition.x < -1.3)
            {
                scrollView.Scroll((originalPositionX - (-1.3f))/50f*Time.deltaTime);
                yield return null;
            }
        }
        private IEnumerator ToTheEnd()
        {
            // Same scheme toward −14585: the start's distance from that bound, divided by 50 and
            // scaled by deltaTime, is passed to Scroll each frame.
            while (scrollView.transform.localPosition.x > -14585f)
            {
                scrollView.Scroll((originalPositionX - (-14585))/50f*Time.deltaTime);
                yield return null;
            }
        }


        /// <summary>
        /// Only ClientHonor is consulted here. The list refresh comes later through
        /// GetAchievementRewardRes, if the panel is still enabled then.
        /// </summary>
        private static void OnClickALLCloseBtn(GameObject go)
        {
            if (CSingleton<ClientHonor>.Singleton.CanGetAchievementReward)
            {
                CSingleton<ClientHonor>.Singleton.SendMsgGetAchievementRewardALL();
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("当前没有奖励可以领取"),null,null);
            }
        }

        /// <summary>
        /// If the panel was inactive, activating it runs OnEnable, which rebuilds the list.
        /// </summary>
        public void ShowUI()
        {
            CacheGameObject.SetActive(true);
        }
    }
}
