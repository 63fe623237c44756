/*
 * Runs one tutorial step at a time. StartStep takes a NoviceGuideConfig.Step, waits for a reward
 * pop-up or a configured delay, then shows a dialog, a pointing finger, an effect or a
 * free-floating finger, depending on the step's GuideType. For a target inside the UI, the real
 * object is hidden and a clone is placed on this window's panel above a full-screen mask, so only
 * the clone takes the click. World-map and dance-room targets get an invisible button and a
 * highlighted cut-out in the background shader instead. m_currentStep, m_targetUIObj and
 * m_cloneUIObj hold the active step's state, and ClearAll resets it. The four click handlers that
 * end a step each call ClearAll before asking NoviceGuide for the next step.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using System;
using System.Collections.Generic;
using Common;
using UIAnimation.Tween;
using System.Collections;

namespace Modules.UI
{
    public class UI_NoviceGuideWnd : MonoBehaviour
    {
        /// <summary>
        /// Side length, in NGUI units, of the invisible click button and highlight frame placed
        /// over a world-map building.
        /// </summary>
        private const int WorldBuildingSize = 250;
        [SerializeField] private UIPanel m_panel;
        [SerializeField] private UITexture m_textureBackground;
        [SerializeField] private GameObject m_objFullScreenCollider;
        [SerializeField] private GameObject m_fingerRightClick;
        [SerializeField] private GameObject m_fingerLeftClick;
        [SerializeField] private UISprite m_frameOfTarget;
        [SerializeField] private UISprite m_spriteNearButton;
        [SerializeField] private UILabel m_labelNearButton;
        [SerializeField] private GameObject[] m_triangles;
        [SerializeField] private UIWidget m_buttonWorldMapBuilding;
        [SerializeField] private BackAndForthWindow m_objDialog;
        [SerializeField] private UILabel m_labelContent;
        [SerializeField] private UILabel m_labelDialogAndGoods;
        [SerializeField] private UIGrid m_gridGoods;
        [SerializeField] private GameObject m_buttonFullScreen;
        [SerializeField] private UITexture m_textureGuider;
        [SerializeField] private GameObject BtnSkip;

        /// <summary>
        /// Step being shown. ClearAll sets it to null, so Update and TriggeredSucceed treat the
        /// window as idle between steps.
        /// </summary>
        private NoviceGuideConfig.Step m_currentStep;
        /// <summary>
        /// The real object the step points at. UI steps deactivate it while its clone is shown, and
        /// ClearAll reactivates it. Click handlers null it only after ClearAll has run.
        /// </summary>
        private GameObject m_targetUIObj;
        /// <summary>
        /// Copy of a UI target parented to m_panel. It is destroyed by ClearAll or replaced by the
        /// next CloneTargetUI call.
        /// </summary>
        private GameObject m_cloneUIObj;
        private GuiderManager m_guider;
        /// <summary>
        /// Object switched on by a TextAndEffect step. The next StartStepDelay switches it off
        /// again.
        /// </summary>
        private GameObject lastEffectObj;
        /// <summary>
        /// Target paths that need an extra wait, in seconds, before the step appears. UI camera
        /// input is off during that wait.
        /// </summary>
        private Dictionary<string, float> m_DelaySteps = new Dictionary<string, float>
        {
            { "UI Root/Camera/ui_starlight_theatre/Panel_17/Albums/Anchor_RightCenter/Albums/Bottom/Gift/ButtonWatchGift", 0.36f },
        };
        /// <summary>
        /// Toggles this object and the panel together, so the panel's active state follows the
        /// window's.
        /// </summary>
        public bool Show
        {
            set
            {
                gameObject.SetActive(value);
                m_panel.gameObject.SetActive(value);
            }
        }
        /// <summary>
        /// Prefixes an NGUI colour tag that makes the text black, and turns literal backslash-n
        /// sequences from the localized text into real line breaks.
        /// </summary>
        private string StepContent { get { return string.Format("{0}{1}", "[000000FF]", Localization.Get(m_currentStep.Content)).Replace("\\n", "\n"); } }

        /// <summary>
        /// Switches on the full-screen collider and the darkened background together. The collider
        /// blocks clicks to everything under the window, and the background carries the highlight
        /// cut-out.
        /// </summary>
        private bool Lock
        {
            set
            {
                m_objFullScreenCollider.SetActive(value);
                m_textureBackground.gameObject.SetActive(value);
            }
        }

        /// <summary>
        /// Reports whether the current step is actually on screen. Text steps and free-finger steps
        /// count at once. Finger steps count only if a finger got activated, which fails when the
        /// target path was not found. A null step gives false, and any type not listed throws.
        /// </summary>
        public bool TriggeredSucceed
        {
            get
            {
                if (m_currentStep == null)
                {
                    return false;
                }
                switch (m_currentStep.GuideType)
                {
                    case NoviceGuideConfig.GuideType.OnlyText:
                    case NoviceGuideConfig.GuideType.TextAndRewards:
                        return true;
                    case NoviceGuideConfig.GuideType.OnlyFinger:
                    case NoviceGuideConfig.GuideType.TextAndFinger:
                        return m_fingerLeftClick.activeSelf || m_fingerRightClick.activeSelf;
                    case NoviceGuideConfig.GuideType.FreeFinger:
                        return true;
                    default:
                        throw new InvalidOperationException("Unknown guide type: " + m_currentStep.GuideType);
                }
            }
        }

        /// <summary>
        /// Starts hidden, wires the full-screen and skip buttons, and builds the guider before any
        /// step can arrive.
        /// </summary>
        private void Awake()
        {
            Show = false;
            UIEventListener.Get(m_buttonFullScreen).onClick = OnClickFullScreenButton;
            UIEventListener.Get(BtnSkip).onClick = OnClickSkip;
            CreateGuider();
        }

        /// <summary>
        /// Takes the shared GuiderManager, sets its style and shows its texture on m_textureGuider.
        /// Update calls this again whenever the guider reports it is no longer valid.
        /// </summary>
        private void CreateGuider()
        {
            m_guider = GuiderManager.Instance;
            m_guider.SetStyle(GuiderManager.Style.OnlyDabai) ;
            m_textureGuider.mainTexture = m_guider.Texture;
        }

        /// <summary>
        /// Deactivating the window clears the step and restores any hidden target, so a real button
        /// is never left switched off.
        /// </summary>
        private void OnDisable()
        {
            ClearAll();
        }

        public void Destroy()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Besides clearing, releases the guider. Update can no longer recreate it after that,
        /// because the object is gone.
        /// </summary>
        private void OnDestroy()
        {
            ClearAll();
            if (m_guider != null)
            {
                m_guider.Dispose();
                m_guider = null;
            }
        }
        /// <summary>
        /// FreeFinger steps leave input unlocked and drop the panel to depth 1. Every other type
        /// locks input and raises the panel to depth 2000, so the mask and clone draw above normal
        /// UI.
        /// </summary>
        public void StartStep(NoviceGuideConfig.Step data)
        {
            bool isLock = data.GuideType != NoviceGuideConfig.GuideType.FreeFinger;
            Lock = isLock;
            if (isLock)
            {
                m_panel.depth = 2000;
            }
            else
            {
                m_panel.depth = 1;
            }
            // ClearAll nulls m_currentStep, so the new step must be assigned after it and not
            // before. Lock is set beforehand and is unaffected by ClearAll.
            ClearAll();
            m_currentStep = data;
            // The coroutine runs on GameDefine.Mono rather than on this component, because this
            // object can still be inactive here (Show stays false until StartStepDelay), and Unity
            // cannot run a coroutine on an inactive object.
            GameDefine.Mono.StartCoroutine(WaitLoadItemReward());
        }

        /// <summary>
        /// Waits until the screen is ready before showing the step. It first applies any per-target
        /// delay from m_DelaySteps. In BubbleGuide mode it then polls each frame until the reward
        /// window's mask has been clicked. Otherwise it waits a fixed 0.4 seconds. UI camera input
        /// is disabled during the timed waits so the player cannot click ahead.
        /// </summary>
        private IEnumerator WaitLoadItemReward()
        {
            // Assumes the NGUI root camera exists at this path. The same UICamera is switched off
            // and back on around each timed wait.
            GameObject go = GameObject.Find("UI Root/Camera");
            var uicamera = go.GetComponent<UICamera>();
            float delaySeconds;
            if (m_DelaySteps.TryGetValue(m_currentStep.TargetUI, out delaySeconds))
            {
                uicamera.enabled = false;
                yield return new WaitForSeconds(delaySeconds);
                uicamera.enabled = true;
            }
            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.DanceGuideMode_New == Dance.eDanceGameMode.BubbleGuide)
            {
                // 大气泡指引的奖励，点击立刻领取，不看动画，所以提前到下一个步骤
                while (!UI_ItemRewardWnd.IsClickMask)
                {
                    // Yielding any non-null value such as 1 resumes on the next frame, so this
                    // loop checks the flag once per frame.
                    yield return 1;
                }
            }
            else
            {
                uicamera.enabled = false;
                yield return new WaitForSeconds(0.4f);
                uicamera.enabled = true;
            }
            StartStepDelay();
        }

        /// <summary>
        /// Makes the window visible, sets up the shared dialog, full-screen button and pointer
        /// triangles from the step's flags, then dispatches on GuideType to build the step-specific
        /// parts.
        /// </summary>
        private void StartStepDelay() 
        {
            Show = true;
            // TextAndEffect counts as a text step here, so it gets the dialog and full-screen
            // button even though the switch below handles it separately.
            bool hasText = m_currentStep.GuideType == NoviceGuideConfig.GuideType.OnlyText || m_currentStep.GuideType == NoviceGuideConfig.GuideType.TextAndRewards || m_currentStep.GuideType == NoviceGuideConfig.GuideType.TextAndEffect;
            bool isTextAndFinger = m_currentStep.GuideType == NoviceGuideConfig.GuideType.TextAndFinger;
            bool isTextAndFingerTop = isTextAndFinger && m_currentStep.ContentPos == NoviceGuideConfig.ContentPos.Top;
            bool isTextAndFingerBottom = isTextAndFinger && m_currentStep.ContentPos == NoviceGuideConfig.ContentPos.Bottom;
            bool isTextAndFingerLeft = isTextAndFinger && m_currentStep.ContentPos == NoviceGuideConfig.ContentPos.Left;
            bool isTextAndFingerRight = isTextAndFinger && m_currentStep.ContentPos == NoviceGuideConfig.ContentPos.Right;
            // Voice-over plays only when guide audio is enabled globally and the step names a
            // clip.
            if (GameDefine.IsOpenGuideAudio && !string.IsNullOrEmpty(m_currentStep.GuideAudio))
            {
                AudioManager.PlayAudio(m_currentStep.GuideAudio, eAudioChannel.Dub, null, -1f);
            }
            if (hasText)
            {
                m_objDialog.Show();
            }
            else
            {
                m_objDialog.Hide();
            }
            m_buttonFullScreen.SetActive(hasText);
            // Triangle array order is Bottom, Top, Right, Left (indices 0 to 3). At most one is
            // active, and only for TextAndFinger steps.
            m_triangles[1].SetActive(isTextAndFingerTop);
            m_triangles[0].SetActive(isTextAndFingerBottom);
            m_triangles[3].SetActive(isTextAndFingerLeft);
            m_triangles[2].SetActive(isTextAndFingerRight);
            // Turns off the effect from an earlier TextAndEffect step before the new step possibly
            // switches another one on.
            if (lastEffectObj != null)
            {
                lastEffectObj.gameObject.SetActive(false);
            }
            switch (m_currentStep.GuideType)
            {
                case NoviceGuideConfig.GuideType.OnlyText:
                case NoviceGuideConfig.GuideType.TextAndRewards:
                    ShowDialog();
                    break;
                case NoviceGuideConfig.GuideType.TextAndEffect:
                    ShowDialog();
                    ShowEffect();
                    break;
                case NoviceGuideConfig.GuideType.OnlyFinger:
                    ShowFinger(null);
                    break;
                case NoviceGuideConfig.GuideType.TextAndFinger:
                    ShowFingerAndText();
                    break;
                case NoviceGuideConfig.GuideType.FreeFinger:
                    ShowFreeFingerInWorldMap(m_currentStep.TargetUI);
                    break;
                default:
                    throw new InvalidOperationException("Unknown guide type: " + m_currentStep.GuideType);
            }
        }

        /// <summary>
        /// Used for FreeFinger steps. It places the right-click finger over a world-map building
        /// and asks the map to scroll that building to the centre. Update then keeps the finger
        /// following the building each frame while the map scrolls. A missing target only logs, and
        /// Update retries the lookup every frame.
        /// </summary>
        private void ShowFreeFingerInWorldMap(string targetUI) 
        {
            GameObject targetObj = GameObject.Find(targetUI);
            if (!targetObj)
            {
                UnityEngine.Debug.LogError("!targetObj: " + targetUI + "  " + m_currentStep);
                return;
            }
            m_targetUIObj = targetObj;
            var pos = CalcWorldMapBuildingUIPos(targetObj);
            m_fingerRightClick.transform.localPosition = pos;
            m_fingerRightClick.SetActive(true);

            var building = targetObj.GetComponent<BoxCollider>();
            Common.AppInterface.GUIModule.WorldMapCtrl.View.MoveBuildingToCenter(building, null);
        }

        /// <summary>
        /// Projects the building through the world-map camera to screen space, then converts that
        /// to NGUI local coordinates for placing UI widgets.
        /// </summary>
        private Vector3 CalcWorldMapBuildingUIPos(GameObject buildingObj) 
        {
            var buildingScreenPos = Common.AppInterface.GUIModule.WorldMapCtrl.View.Camera.WorldToScreenPoint(buildingObj.transform.position);
            var pos = GameHelper.TransformScreenPosToNGUIPos(buildingScreenPos);
            return pos;
        }

        /// <summary>
        /// Picks the boy or girl reward string by the player's sex. With rewards, it fills the
        /// dialog-with-goods label and a grid of non-clickable item icons scaled to 0.7. Without
        /// rewards, it fills the plain content label. An empty string or an empty parsed list both
        /// count as no rewards.
        /// </summary>
        private void ShowDialog()
        {
            List<GameHelper.RewardItem> rewards = null;
            bool isBoySex = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy;
            string toShowRewards = isBoySex ? m_currentStep.ToShowBoyRewards : m_currentStep.ToShowGirlRewards;
            if (!string.IsNullOrEmpty(toShowRewards))
            {
                rewards = GameHelper.ParseRewards(toShowRewards);
            }
            bool hasRewards = rewards != null && rewards.Count > 0;
            m_labelContent.gameObject.SetActive(!hasRewards);
            m_labelDialogAndGoods.gameObject.SetActive(hasRewards);

            // Old reward icons from a previous step are removed before new ones are added.
            foreach (Transform child in m_gridGoods.transform)
            {
                Destroy(child.gameObject);
            }
            if (hasRewards)
            {
                m_labelDialogAndGoods.text = StepContent;
                for (int i = 0; i < rewards.Count; i++)
                {
                    GoodsItemCtrl goodsItemCtrl = GoodsItemCtrl.Create(m_gridGoods.gameObject);
                    goodsItemCtrl.Show(rewards[i], false, false, true);
                    goodsItemCtrl.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
                    // The icons' colliders are disabled so they cannot take clicks.
                    goodsItemCtrl.GetComponent<BoxCollider>().enabled = false;
                }
                m_gridGoods.Reposition();
            }
            else
            {
                m_labelContent.text = StepContent;
            }
            // The dialog cannot be dismissed until PlayGuiderAction re-enables this button 0.4
            // seconds later.
            m_buttonFullScreen.SetActive(false);
            Invoke("PlayGuiderAction", 0.4f); // 等待和大白相关的动画时间
            m_guider.TryOpenLight();
        }

        private void PlayGuiderAction()
        {
            m_guider.PlayDabaiAction(m_currentStep.GuiderAction);
            m_buttonFullScreen.SetActive(true);
        }

        private void ShowFingerAndText()
        {
            ShowFinger(ResetText);
        }

        /// <summary>
        /// Places the text bubble against the side of the highlight frame named by ContentPos. For
        /// Top, with the frame at y = 100, frame height 140 and bubble height 60: newY = 100 + 70 +
        /// 30 = 200, so the two edges touch. ShowFingerInUI sets the frame's size and position
        /// before calling this.
        /// </summary>
        private void ResetText()
        {
            // 由于不同分辨率的适配，下面的计算不能放在StartStep函数里计算
            m_spriteNearButton.gameObject.SetActive(true);
            m_labelNearButton.text = StepContent;
            Vector3 targetPosition = m_frameOfTarget.transform.localPosition;
            Vector2 frameSize = new Vector2(m_frameOfTarget.width, m_frameOfTarget.height);
            float newX;
            float newY;
            switch (m_currentStep.ContentPos)
            {
                case NoviceGuideConfig.ContentPos.Top:
                    newX = targetPosition.x;
                    newY = targetPosition.y + frameSize.y / 2f + m_spriteNearButton.height / 2f;
                    break;
                case NoviceGuideConfig.ContentPos.Bottom:
                    newX = targetPosition.x;
                    newY = targetPosition.y - frameSize.y / 2f - m_spriteNearButton.height / 2f;
                    break;
                case NoviceGuideConfig.ContentPos.Left:
                    newX = targetPosition.x - frameSize.x / 2f - m_spriteNearButton.width / 2f;
                    newY = targetPosition.y;
                    break;
                case NoviceGuideConfig.ContentPos.Right:
                    newX = targetPosition.x + frameSize.x / 2f + m_spriteNearButton.width / 2f;
                    newY = targetPosition.y;
                    break;
                default:
                    throw new InvalidOperationException("Unknown content pos: " + m_currentStep.ContentPos);
            }
            m_spriteNearButton.transform.localPosition = new Vector3(newX, newY);
        }

        /// <summary>
        /// Chooses the left- or right-click finger from FingerType. FingerType.None logs an error
        /// and advances straight to the next step without showing anything. onFinished is passed
        /// through and runs once the finger and frame are placed.
        /// </summary>
        private void ShowFinger(Action onFinished)
        {
            switch (m_currentStep.FingerType)
            {
                case NoviceGuideConfig.FingerType.None:
                    Debug.LogError("m_stepData.GuideType is only finger, but FingerType is none");
                    GoToNextStep();
                    break;
                case NoviceGuideConfig.FingerType.LeftClick:
                    ShowFinger(m_fingerLeftClick, m_currentStep.TargetUI, onFinished);
                    break;
                case NoviceGuideConfig.FingerType.RightClick:
                    ShowFinger(m_fingerRightClick, m_currentStep.TargetUI, onFinished);
                    break;
                default:
                    throw new InvalidOperationException("Unknown finger type: " + m_currentStep.FingerType);
            }
        }

        /// <summary>
        /// 显示动效，只有一种动效，就不用填动效id
        /// </summary>
        private void ShowEffect() 
        {
            lastEffectObj = GameObject.Find(m_currentStep.TargetUI);
            if (lastEffectObj != null) 
            {
                lastEffectObj.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The first segment of the target path decides how the target is located and framed. Any
        /// other prefix only logs, leaving no finger active.
        /// </summary>
        private void ShowFinger(GameObject finger, string targetUI, Action onFinished)
        {
            if (targetUI.StartsWith("UI Root/Camera"))
            {
                ShowFingerInUI(finger, targetUI, onFinished);
            }
            else if (targetUI.StartsWith("WorldMap2(Clone)"))
            {
                ShowFingerInWorldMap(finger, targetUI, onFinished);
            }
            else if (targetUI.StartsWith("DanceRoot"))
            {
                ShowFingerInDanceRoom(finger, targetUI, onFinished);
            }
            else
            {
                Debug.LogError("Unknown target ui: " + m_currentStep.TargetUI);
            }
        }

        /// <summary>
        /// Hides the real target and shows a clone on the locked panel at the same world position,
        /// so the real button cannot be pressed. The finger and frame sit on the clone's collider
        /// centre. The frame is FrameSize when set, or else the collider size, plus 40 padding: a
        /// 200 by 80 collider gives a 240 by 120 frame. onFinished runs before returning.
        /// </summary>
        private void ShowFingerInUI(GameObject finger, string targetUI, Action onFinished)
        {
            GameObject targetUIObj = GameObject.Find(targetUI);
            if (!targetUIObj)
            {
                Debug.LogError("!targetUIObj： " + m_currentStep);
                return;
            }
            m_targetUIObj = targetUIObj;

            targetUIObj.SetActive(false); // 实际的按钮会隐藏，克隆按钮来显示

            GameObject cloneUI = CloneTargetUI(targetUIObj);

            if (m_currentStep.StrengthenHightlight)
            {
                StrengthHighlight(cloneUI, targetUIObj);
            }

            // The world-map click button belongs to other target kinds and must not overlap a UI
            // clone.
            m_buttonWorldMapBuilding.gameObject.SetActive(false);
            var dragScroll = cloneUI.GetComponent<UIDragScrollView>(); // 把UIDragScrollView挂在克隆的对象上会导致点击后停止，保险起见，先去掉
            if (dragScroll)
            {
                Destroy(dragScroll);
            }
            // Runs after the clone exists but before the finger is placed, because it can move the
            // clone.
            InitTargetUIGameObject(cloneUI, targetUIObj);
            BoxCollider targetUIBox = cloneUI.GetComponent<BoxCollider>();
            // The collider centre is in the clone's local space. The clone's own local position is
            // added to get the point in panel space.
            Vector3 targetUIPos = cloneUI.transform.localPosition + targetUIBox.center;
            finger.transform.localPosition = targetUIPos;
            finger.SetActive(true);

            m_frameOfTarget.gameObject.SetActive(true);
            m_frameOfTarget.transform.localPosition = targetUIPos;
            int frameX;
            int frameY;
            if (m_currentStep.FrameSize.HasValue)
            {
                frameX = (int)m_currentStep.FrameSize.Value.x;
                frameY = (int)m_currentStep.FrameSize.Value.y;
            }
            else
            {
                frameX = (int)targetUIBox.size.x;
                frameY = (int)targetUIBox.size.y;
            }
            m_frameOfTarget.width = frameX + 40;
            m_frameOfTarget.height = frameY + 40;

            if (onFinished != null)
            {
                onFinished();
            }
        }

        /// <summary>
        /// If the clone carries a move tween, the tween is stopped and the original is snapped to
        /// the tween's end position. The clone is then moved to the original's world position. The
        /// order matters: the original has to be moved first, so the clone copies its final spot
        /// and not a mid-tween one.
        /// </summary>
        private void InitTargetUIGameObject(GameObject cloneUI, GameObject oldUI)
        {
            TweenTransformMoveTo tweenTransformMoveTo = cloneUI.GetComponent<TweenTransformMoveTo>();
            if (tweenTransformMoveTo)
            {
                tweenTransformMoveTo.enabled = false;
                oldUI.transform.localPosition = tweenTransformMoveTo.ToPosition;
                cloneUI.transform.position = oldUI.transform.position;
            }
        }

        /// <summary>
        /// Applies only when the source's parent has a UI_Tag_Cell. It turns all clone labels white
        /// and swaps sprite names ending in "_1" to their "_2" variants, e.g. "btn_1" becomes
        /// "btn_2". Only the clone changes, not the source.
        /// </summary>
        private void StrengthHighlight(GameObject cloneUI, GameObject srcUI)
        {
            if (cloneUI && srcUI && srcUI.transform.parent && srcUI.transform.parent.GetComponent<UI_Tag_Cell>())
            {
                UILabel[] labels = cloneUI.GetComponentsInChildren<UILabel>();
                UISprite[] sprites = cloneUI.GetComponentsInChildren<UISprite>();

                for (int i = 0; i < labels.Length; i++)
                {
                    labels[i].color = Color.white;
                }

                for (int i = 0; i < sprites.Length; i++)
                {
                    if (sprites[i].spriteName.EndsWith("_1"))
                    {
                        sprites[i].spriteName = sprites[i].spriteName.Replace("_1", "_2");
                    }
                }
            }
        }

        private GameObject CloneTargetUI(GameObject targetUIObj)
        {
            if (m_cloneUIObj)
            {
                Destroy(m_cloneUIObj);
            }
            // Keeps the target's world position but parents the clone to this panel, so it draws
            // at the panel's raised depth.
            GameObject cloneUI = Instantiate(targetUIObj, targetUIObj.transform.position, Quaternion.identity, m_panel.transform);
            m_cloneUIObj = cloneUI;
            cloneUI.SetActive(true);
            cloneUI.transform.localScale = Vector3.one;
            if (m_currentStep.AutoExecuteTime > 0)
            {
                Invoke("ClickCloneUI", m_currentStep.AutoExecuteTime);
            }
            else
            {
                UIEventListener.Get(cloneUI).onClick = OnClickCloneUI; // 不占用原来的点击
            }
            // 各种按钮UI不联动
            foreach (Collider collider in cloneUI.GetComponentsInChildren<Collider>())
            {
                collider.enabled = collider.gameObject == cloneUI;
            }
            UIWidget rootWidget = cloneUI.GetComponent<UIWidget>();
            if (rootWidget)
            {
                rootWidget.alpha = 1;
            }
            UIWidget[] widgets = cloneUI.GetComponentsInChildren<UIWidget>();
            // minDepth starts at 0, so only negative depths trigger a shift. For depths -3, 0 and
            // 5, minDepth is -3 and they become 0, 3 and 8. Relative order is kept.
            int minDepth = 0;
            for (int i = 0; i < widgets.Length; i++)
            {
                UIWidget widget = widgets[i];
                if (widget.depth < minDepth)
                {
                    minDepth = widget.depth;
                }
            }
            if (minDepth < 0)
            {
                for (int i = 0; i < widgets.Length; i++)
                {
                    widgets[i].depth -= minDepth;
                }
            }

            return cloneUI;
        }

        /// <summary>
        /// Scrolls the map to the building first. Everything else runs in the completion callback,
        /// because the screen position is only final once the map has stopped. An invisible button
        /// of WorldBuildingSize is laid over the building, and its click runs
        /// OnClickWorldMapBuilding.
        /// </summary>
        private void ShowFingerInWorldMap(GameObject finger, string targetUI, Action onFinished)
        {
            GameObject targetObj = GameObject.Find(targetUI);
            if (!targetObj)
            {
                Debug.LogError("!targetObj： " + m_currentStep);
                return;
            }
            m_targetUIObj = targetObj;
            var building = targetObj.GetComponent<BoxCollider>();
            Common.AppInterface.GUIModule.WorldMapCtrl.View.MoveBuildingToCenter(building, () => 
            {
                Vector3 screenPos = Common.AppInterface.GUIModule.WorldMapCtrl.View.Camera.WorldToScreenPoint(targetObj.transform.position);
                Vector2 nguiSize = GameHelper.NGUISize;
                Vector3 nguiPos = GameHelper.TransformScreenPosToNGUIPos(screenPos);
                finger.transform.localPosition = nguiPos;
                finger.SetActive(true);
                UIEventListener.Get(m_buttonWorldMapBuilding.gameObject).onClick = OnClickWorldMapBuilding;
                m_buttonWorldMapBuilding.gameObject.SetActive(true);
                m_buttonWorldMapBuilding.transform.localPosition = nguiPos;
                // 先使用默认尺寸
                m_buttonWorldMapBuilding.width = WorldBuildingSize;
                m_buttonWorldMapBuilding.height = WorldBuildingSize;

                m_frameOfTarget.gameObject.SetActive(true);
                m_frameOfTarget.transform.localPosition = nguiPos;
                m_frameOfTarget.width = WorldBuildingSize;
                m_frameOfTarget.height = WorldBuildingSize;

                float alighV = 20; // 为了避免高亮上的虚边被遮挡， Max和Min都加一个值alighV
                // The packed area holds the horizontal minimum and maximum in x and y, and the
                // vertical minimum and maximum in z and w, as fractions of the screen. Example
                // with screenPos.x = 960 on a 1920 screen, width 250 and nguiSize.x 1280: x = 0.5
                // + (-125 + 20) / 1280 ≈ 0.418 and y ≈ 0.582.
                Vector4 uiArea = new Vector4(screenPos.x / Screen.width + (-(m_frameOfTarget.width) / 2f + alighV) / nguiSize.x,
                    screenPos.x / Screen.width + ((m_frameOfTarget.width) / 2f - alighV) / nguiSize.x,
                    screenPos.y / Screen.height + (-(m_frameOfTarget.height) / 2f + alighV) / nguiSize.y,
                    screenPos.y / Screen.height + ((m_frameOfTarget.height) / 2f - alighV) / nguiSize.y);
                TryHighLightPartialBackground(uiArea);
                if (onFinished != null)
                {
                    onFinished();
                }
            });
        }

        /// <summary>
        /// Like the world-map case, but it runs at once through Camera.main with a 200-unit button,
        /// and the click goes to OnClickSpirit.
        /// </summary>
        private void ShowFingerInDanceRoom(GameObject finger, string targetUI, Action onFinished)
        {
            GameObject targetObj = GameObject.Find(targetUI);
            if (!targetObj)
            {
                Debug.LogError("!targetObj" + m_currentStep);
                return;
            }
            m_targetUIObj = targetObj;

            var cam = Camera.main;
            var position = cam.WorldToViewportPoint(targetObj.transform.position);
            // Clamping the viewport point to 0 to 1 keeps the finger on the screen edge when the
            // target is off-screen or behind the camera.
            position.x = Mathf.Clamp01(position.x);
            position.y = Mathf.Clamp01(position.y);
            Vector3 screenPos = cam.ViewportToScreenPoint(position);
            Vector2 nguiSize = GameHelper.NGUISize;
            Vector3 nguiPos = GameHelper.TransformScreenPosToNGUIPos(screenPos);
            finger.transform.localPosition = nguiPos;
            finger.SetActive(true);
            var worldBuildingSize = 200;

            UIEventListener.Get(m_buttonWorldMapBuilding.gameObject).onClick = OnClickSpirit;
            m_buttonWorldMapBuilding.gameObject.SetActive(true);
            m_buttonWorldMapBuilding.transform.localPosition = nguiPos;
            // 先使用默认尺寸
            m_buttonWorldMapBuilding.width = worldBuildingSize;
            m_buttonWorldMapBuilding.height = worldBuildingSize;

            m_frameOfTarget.gameObject.SetActive(true);
            m_frameOfTarget.transform.localPosition = nguiPos;
            m_frameOfTarget.width = worldBuildingSize;
            m_frameOfTarget.height = worldBuildingSize;

            float alighV = 20; // 为了避免高亮上的虚边被遮挡， Max和Min都加一个值alighV
            Vector4 uiArea = new Vector4(screenPos.x / Screen.width + (-(m_frameOfTarget.width) / 2f + alighV) / nguiSize.x,
                screenPos.x / Screen.width + ((m_frameOfTarget.width) / 2f - alighV) / nguiSize.x,
                screenPos.y / Screen.height + (-(m_frameOfTarget.height) / 2f + alighV) / nguiSize.y,
                screenPos.y / Screen.height + ((m_frameOfTarget.height) / 2f - alighV) / nguiSize.y);
            TryHighLightPartialBackground(uiArea);
            if (onFinished != null)
            {
                onFinished();
            }
        }

        /// <summary>
        /// For FreeFinger steps, shows the finger only while the world map is open. It looks the
        /// target up again if it is missing, and moves the finger to follow the building every
        /// frame. It also rebuilds the guider whenever it reports invalid.
        /// </summary>
        private void Update()
        {
            if (m_currentStep != null && m_currentStep.GuideType == NoviceGuideConfig.GuideType.FreeFinger)
            {
                bool showingWorldMap = Common.AppInterface.GUIModule.WorldMapCtrl.Showing;
                m_fingerRightClick.SetActive(showingWorldMap);
                if (showingWorldMap)
                {
                    if (!m_targetUIObj)
                    {
                        ShowFreeFingerInWorldMap(m_currentStep.TargetUI);
                    }
                    if (m_targetUIObj)
                    {
                        var pos = CalcWorldMapBuildingUIPos(m_targetUIObj);
                        m_fingerRightClick.transform.localPosition = pos;
                    }
                }
            }

            if (!m_guider.IsValid)
            {
                CreateGuider();
            }
        }

        /// <summary>
        /// 设置高亮区域，嵌入式指引需要
        /// </summary>
        /// <param name="uiArea">左下角和右上角的UV，xy设置左下坐标，zw设置右上坐标</param>
        private void TryHighLightPartialBackground(Vector4 uiArea)
        {
            // NGUI renders a widget through its draw call's dynamic material, so the area is
            // written both to the source material and to that copy, when each exists.
            if (m_textureBackground)
            {
                if (m_textureBackground.material)
                {
                    m_textureBackground.material.SetVector("_HightLightArea", uiArea);
                }
                if (m_textureBackground.drawCall && m_textureBackground.drawCall.dynamicMaterial)
                {
                    m_textureBackground.drawCall.dynamicMaterial.SetVector("_HightLightArea", uiArea);
                }
            }
        }

        private void OnClickCloneUI(GameObject obj)
        {
            ClickCloneUI();
        }

        /// <summary>
        /// ClearAll runs first, which reactivates the original target before its toggle or click
        /// handler is invoked on it. The same path is used by a player click and by the
        /// AutoExecuteTime Invoke.
        /// </summary>
        private void ClickCloneUI()
        {
            ClearAll();
            TriggerEvent();
            m_targetUIObj = null;
            GoToNextStep();
        }

        /// <summary>
        /// Forwards the click to the world map as a click on the building's collider, unless the
        /// step suppresses trigger events. Either way, the guide moves on.
        /// </summary>
        private void OnClickWorldMapBuilding(GameObject obj)
        {
            ClearAll();
            if (CheckCanTriggerEvent())
            {
                Collider collider = m_targetUIObj.GetComponent<Collider>();
                Common.AppInterface.GUIModule.WorldMapCtrl.View.ClickMap(collider);
            }
            m_targetUIObj = null;
            GoToNextStep();
        }

        /// <summary>
        /// Only a SpiritCityGuideRoom receives the click. In any other room, the step just
        /// advances.
        /// </summary>
        private void OnClickSpirit(GameObject obj)
        {
            ClearAll();
            if (Common.AppInterface.RoomModule.GetRoom() is Room.SpiritCityGuideRoom guideRoom)
            {
                guideRoom.ClickSpirit();
            }
            m_targetUIObj = null;
            GoToNextStep();
        }

        /// <summary>
        /// Despite its name, the local holds the original target and not the clone. A UICheckBox is
        /// switched on with notification; otherwise the existing onClick delegate, if any, is
        /// called with the target.
        /// </summary>
        private void TriggerEvent()
        {
            if (!CheckCanTriggerEvent())
            {
                return;
            }
            GameObject cloneUI = m_targetUIObj;
            UICheckBox toggle = cloneUI.GetComponent<UICheckBox>();
            if (toggle)
            {
                toggle.Set(true, true);
            }
            else
            {
                UIEventListener.VoidDelegate del = UIEventListener.Get(cloneUI).onClick;
                if (del != null)
                {
                    del(cloneUI);
                }
            }
        }

        /// <summary>
        /// Reads the step NoviceGuide currently reports. SkipBtnEvent equal to 1 means the click
        /// only advances the guide without firing the real control.
        /// </summary>
        private bool CheckCanTriggerEvent()
        {
            if (NoviceGuide.Instance.NoviceGuideStep().SkipBtnEvent == 1)
            {
                // 跳过该指引的触发事件
                return false;
            }
            return true;
        }

        /// <summary>
        /// Resets the window to idle: clears the step, reactivates the hidden target, hides every
        /// indicator, destroys the clone and zeroes the highlight area. It does not null
        /// m_targetUIObj, so callers that use the target afterwards do so before nulling it.
        /// </summary>
        private void ClearAll()
        {
            m_currentStep = null;
            if (m_targetUIObj)
            {
                m_targetUIObj.SetActive(true);
            }
            m_buttonWorldMapBuilding.gameObject.SetActive(false);
            m_fingerLeftClick.SetActive(false);
            m_fingerRightClick.SetActive(false);
            m_frameOfTarget.gameObject.SetActive(false);
            m_spriteNearButton.gameObject.SetActive(false);
            m_objDialog.Hide();
            m_buttonFullScreen.SetActive(false);
            if (m_cloneUIObj)
            {
                Destroy(m_cloneUIObj);
            }
            // Vector3.zero converts implicitly to a zero Vector4 for the highlight area.
            TryHighLightPartialBackground(Vector3.zero);
        }

        /// <summary>
        /// Ends any text step when its full-screen button is clicked.
        /// </summary>
        private void OnClickFullScreenButton(GameObject obj)
        {
            ClearAll();
            GoToNextStep();
        }

        /// <summary>
        /// 跳过剧情
        /// </summary>
        /// <param name="go"></param>
        private void OnClickSkip(GameObject go)
        {
            // Skipping is handled entirely by NoviceGuide. This window does not clear itself here.
            NoviceGuide.Instance.OnSkipClickHandler();
        }

        /// <summary>
        /// NoviceGuide decides whether there is a next step and calls StartStep again if so.
        /// </summary>
        private void GoToNextStep()
        {
            NoviceGuide.Instance.TryTriggerNextStep();
        }
    }
}
