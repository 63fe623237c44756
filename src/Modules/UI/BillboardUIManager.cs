/*
 * Pools head-up billboard widgets that follow a transform on screen, all placed under the NGUI
 * panel at "UI Root/BillboardPanel". The constructor creates two parent nodes. The first is shown
 * or hidden by the client's top-UI setting and by the "OnChangeTopUIOpenState" message. The second
 * is hidden only through SetParentRootActive. Prefab templates load asynchronously, and each one
 * is stored in its field when its load finishes, so a Get call made before that load completes
 * passes a null prefab to Instantiate. Each Get reuses a queued instance or clones the template,
 * then aims its FollowPos at the target and camera, and each Recycle hides the widget and queues
 * it again.
 */
using UnityEngine;
using Modules;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using ClientData;
using Modules.UI;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class BillboardUIManager
    {
        /// <summary>
        /// Parent of most billboards and of the loaded prefab templates; its active state follows
        /// isOpen.
        /// </summary>
        Transform childParent;
        /// <summary>
        /// Parent for platform billboards, which ignore the top-UI setting and are hidden only
        /// through SetParentRootActive.
        /// </summary>
        Transform notHideUIParent;
        
        /// <summary>
        /// Templates are assigned by load callbacks and stay null until their load completes; they
        /// sit inactive under childParent.
        /// </summary>
        GameObject prefabWeddingTop;
        GameObject prefabSpiritBubble;
        GameObject prefabSpiritTop;
        GameObject prefabCharacterTop;
        GameObject prefabBabyTop;
        GameObject prefabModelTop;
		GameObject prefabChairTop;

        /// <summary>
        /// Mirrors the client top-UI setting and decides whether SetParentRootActive may touch
        /// childParent.
        /// </summary>
        bool isOpen = false;

        public GameObject PrefabWeddingTop {get{return prefabWeddingTop;}}
        public GameObject PrefabSpiritBubble {get{return prefabSpiritBubble;}}
        public GameObject PrefabSpiritTop {get{return prefabSpiritTop;}}
        public GameObject PrefabCharacterTop {get{return prefabCharacterTop;}}
        public GameObject PrefabBabyTop {get{return prefabBabyTop;}}
        public GameObject PrefabModelTop {get{return prefabModelTop;}}
		public GameObject PrefabChairTop {get{return prefabChairTop;}}

        /// <summary>
        /// Hidden instances returned by the Recycle methods wait here for reuse, first in first
        /// out.
        /// </summary>
        private Queue<UI_Billboard_ModelName> queueModelTop = new Queue<UI_Billboard_ModelName>();

        Queue<UI_Billboard_CharacterTop> queueCharacterTop = new Queue<UI_Billboard_CharacterTop>();
        Queue<UI_Billboard_Baby> queueBabyTop = new Queue<UI_Billboard_Baby>();
        Queue<UI_Billboard_PlatformTop> queuePlatformTop = new Queue<UI_Billboard_PlatformTop>();
        Queue<UI_Billboard_SpiritTopUI> queueSpiritTop = new Queue<UI_Billboard_SpiritTopUI>();

		Queue<UI_Billboard_ChairTopUI> queueChairTop = new Queue<UI_Billboard_ChairTopUI>();

        /// <summary>
        /// One shared bubble instance, created on first use and never pooled.
        /// </summary>
        UI_Billboard_SpiritBubble billboard_SpiritBubble;

        /// <summary>
        /// The panel path must already exist when this runs, because both parent nodes are added to
        /// it.
        /// </summary>
        public BillboardUIManager()
        {
            var root = GameObject.Find("UI Root/BillboardPanel");
            childParent = root.AddChild().transform;
            childParent.name = "Root";

            notHideUIParent = root.AddChild().transform;
            notHideUIParent.name = "notHideRoot";
            // Starting visibility comes from the stored setting, so billboards stay hidden from
            // the start if the user turned them off.
            isOpen = CSingleton<ClientSetting>.Singleton.GetTopUIOnoff();
            childParent.gameObject.SetActive(isOpen);

            Messenger<bool>.AddListener("OnChangeTopUIOpenState", OnChangeToUIOpenState);
            // Loads start last so that their callbacks can parent templates under childParent,
            // which already exists at this point.
            LoadPrefab();
        }

        /// <summary>
        /// The seven loads start one after another, but they may finish in any order; each callback
        /// only fills its own field.
        /// </summary>
        void LoadPrefab()
        {            
            LoadPrefab("ui_wedding_character_top", (GameObject p)=>{
                prefabWeddingTop = p;
            });
            LoadPrefab("ui_spirit_skill_reward", (GameObject p)=>{
                prefabSpiritBubble = p;
            });
            LoadPrefab("ui_spirit_top", (GameObject p)=>{
                prefabSpiritTop = p;
            });
            LoadPrefab("ui_character_top", (GameObject p)=>{
                prefabCharacterTop = p;
            });
            LoadPrefab("ui_baby_top", (GameObject p)=>{
                prefabBabyTop = p;
            });
            LoadPrefab("ui_model_name_top", (GameObject p) => {
                prefabModelTop = p;
            });
			LoadPrefab("ui_chair_top", (GameObject p) => {
				prefabChairTop = p;
			});
		}

        private List<NGUIAssetItem> m_assets;
        /// <summary>
        /// Each NGUIAssetItem is kept in m_assets so that Destroy can release it later. The loaded
        /// object is moved under childParent and deactivated, so the template stays invisible.
        /// Clones made from an inactive template start inactive too.
        /// </summary>
        private void LoadPrefab(string name, System.Action<GameObject> onLoaded)
        {
            if (null == m_assets)
                m_assets = new List<NGUIAssetItem>();

            NGUIAssetItem asset = new NGUIAssetItem("ui_billboard", name);
            m_assets.Add(asset);
            asset.Load(() => {

                GameObject go = asset.AddToUIRoot();
                go.transform.parent = childParent;
                go.SetActive(false);
                onLoaded(go);
            });
        }

        /// <summary>
        /// The listener is removed first so that a later setting change does not reach the
        /// destroyed roots. Destroying the two parents also destroys every template and pooled
        /// instance beneath them.
        /// </summary>
        public void Destroy()
        {
            Messenger<bool>.RemoveListener("OnChangeTopUIOpenState", OnChangeToUIOpenState);
            GameObject.Destroy(childParent.gameObject);
            GameObject.Destroy(notHideUIParent.gameObject);
            if (null != m_assets)
            {
                for (int i = 0; i < m_assets.Count; i++)
                {
                    m_assets[i].Destroy();
                }
                // Clearing the list makes a second Destroy skip the release loop.
                m_assets = null;
            }
        }

        private void OnChangeToUIOpenState(bool _isOpen)
        {
            // The setting is recorded even when childParent is gone, so it is kept for later
            // SetParentRootActive calls.
            isOpen = _isOpen;
            if (childParent != null)
            {
                childParent.gameObject.SetActive(isOpen);
            }
        }

        /// <summary>
        /// childParent is changed only while the setting is on, so a general show pass cannot
        /// reveal billboards the user turned off. Example: with isOpen false and isShow true,
        /// childParent stays inactive while notHideUIParent becomes active.
        /// </summary>
        public void SetParentRootActive(bool isShow)
        {
            if (isOpen)
            {
                childParent.gameObject.SetActive(isShow);
            }

            if (notHideUIParent != null)
            {
                notHideUIParent.gameObject.SetActive(isShow);
            }
        }

        /// <summary>
        /// A new instance gets an identity local transform and its parent's layer, so the camera
        /// that draws the panel also draws it. In both branches only the follow target, camera and
        /// an offset of 0.1 upward are set here.
        /// </summary>
        public UI_Billboard_CharacterTop GetCharacterTopUI(Transform followTrans, Camera ca)
        {
            UI_Billboard_CharacterTop topUI = null;

            if (queueCharacterTop.Count == 0)
            {
                GameObject canvasTransform = GameObject.Instantiate(PrefabCharacterTop);
                canvasTransform.transform.parent = childParent;
                canvasTransform.transform.localPosition = Vector3.zero;
                canvasTransform.transform.localRotation = Quaternion.identity;
                canvasTransform.transform.localScale = Vector3.one;
                NGUITools.SetLayer(canvasTransform, childParent.gameObject.layer);

                topUI = canvasTransform.GetComponent<UI_Billboard_CharacterTop>();
            }
            else
            {
                // A reused instance keeps whatever state Hide left on it; only its follow fields
                // are overwritten below.
                topUI = queueCharacterTop.Dequeue();
            }

            topUI.FollowPos.targetTrans = followTrans;
            topUI.FollowPos.targetCa = ca;
            topUI.FollowPos.offsetPos = new Vector3(0, 0.1f, 0); 

            return topUI;
        }
        /// <summary>
        /// The caller must stop using topUI after this call. Recycling the same instance twice puts
        /// it in the queue twice, so two later Get calls could return the same object.
        /// </summary>
        public void RecycleCharacterUI(UI_Billboard_CharacterTop topUI)
        {
            topUI.Hide();
            queueCharacterTop.Enqueue(topUI);
        }

        #region 彩蛋气泡UI
        /// <summary>
        /// Only one bubble exists. While it is visible, a new call only retargets it and does not
        /// call Show, so a different iconName or itemid is ignored until HideSpiritBubble runs.
        /// </summary>
        public void ShowSpiritBubble(Transform targetTrans, Camera ca, string iconName, uint itemid = 0) //还是有成员消失的问题， 所以单独一个气泡更好
        {
            if (billboard_SpiritBubble == null)
            {
                GameObject bubble = GameObject.Instantiate(PrefabSpiritBubble);
                bubble.transform.parent = childParent;
                bubble.transform.localPosition = Vector3.zero;
                bubble.transform.localRotation = Quaternion.identity;
                bubble.transform.localScale = Vector3.one;

                billboard_SpiritBubble = bubble.GetComponent<UI_Billboard_SpiritBubble>();
            }

            if (!billboard_SpiritBubble.cachedGameObject.activeSelf)
            {
                billboard_SpiritBubble.cachedGameObject.SetActive(true);

                billboard_SpiritBubble.FollowPos.targetTrans = targetTrans;
                billboard_SpiritBubble.FollowPos.targetCa = ca;
                // Only the y offset is written; x and z keep the values they already had.
                billboard_SpiritBubble.FollowPos.offsetPos.y = 0.4f;

                billboard_SpiritBubble.Show(iconName, itemid);
            }
            else
            {
                // Retargeting lets the visible bubble move to another transform or camera without
                // restarting its content.
                if (targetTrans != billboard_SpiritBubble.FollowPos.targetTrans || ca != billboard_SpiritBubble.FollowPos.targetCa)
                {
                    billboard_SpiritBubble.FollowPos.targetTrans = targetTrans;
                    billboard_SpiritBubble.FollowPos.targetCa = ca;
                }
            }
        }

        /// <summary>
        /// The instance is kept for the next ShowSpiritBubble call; before the first show this does
        /// nothing.
        /// </summary>
        public void HideSpiritBubble()
        {
            if (billboard_SpiritBubble != null)
            {
                billboard_SpiritBubble.cachedGameObject.SetActive(false);
            }
        }
        #endregion

        #region 宠物姓名/超时提示UI
        /// <summary>
        /// Works like GetCharacterTopUI, using the spirit prefab and its own pool.
        /// </summary>
        public UI_Billboard_SpiritTopUI GetSpiritTopUI(Transform followTrans, Camera ca)
        {
            UI_Billboard_SpiritTopUI topUI = null;
            if (queueSpiritTop.Count == 0)
            {
                GameObject canvasTransform = GameObject.Instantiate(PrefabSpiritTop);
                canvasTransform.transform.parent = childParent;
                canvasTransform.transform.localPosition = Vector3.zero;
                canvasTransform.transform.localRotation = Quaternion.identity;
                canvasTransform.transform.localScale = Vector3.one;
                NGUITools.SetLayer(canvasTransform, childParent.gameObject.layer);

                topUI = canvasTransform.GetComponent<UI_Billboard_SpiritTopUI>();
            }
            else
            {
                topUI = queueSpiritTop.Dequeue();
            }

            topUI.FollowPos.targetTrans = followTrans;
            topUI.FollowPos.targetCa = ca;
            topUI.FollowPos.offsetPos = new Vector3(0, 0.1f, 0);

            return topUI;
        }

        /// <summary>
        /// After this call the instance may be handed to the next GetSpiritTopUI caller.
        /// </summary>
        public void RecycleSpiritUI(UI_Billboard_SpiritTopUI topUI)
        {
            topUI.Hide();
            queueSpiritTop.Enqueue(topUI);
        }
        #endregion

        /// <summary>
        /// The template comes from UIManager.SingleUIMgr rather than from this class's loads.
        /// Instances go under notHideUIParent, so the top-UI setting does not hide them. The offset
        /// of -0.5 places the widget below its target instead of above it.
        /// </summary>
        public UI_Billboard_PlatformTop GetPlatformTop(Transform followTrans, Camera ca)
        {
            UI_Billboard_PlatformTop topUI = null;
            if (queuePlatformTop.Count <= 0)
            {
                GameObject canvasTransform = GameObject.Instantiate(UIManager.SingleUIMgr.PrefabBillboardRankPlatformTop);
                canvasTransform.transform.parent = notHideUIParent;
                canvasTransform.transform.localPosition = Vector3.zero;
                canvasTransform.transform.localRotation = Quaternion.identity;
                canvasTransform.transform.localScale = Vector3.one;
                NGUITools.SetLayer(canvasTransform, notHideUIParent.gameObject.layer);

                topUI = canvasTransform.GetComponent<UI_Billboard_PlatformTop>();
            }
            else
            {
                topUI = queuePlatformTop.Dequeue();
            }

            topUI.FollowPos.targetTrans = followTrans;
            topUI.FollowPos.targetCa = ca;
            topUI.FollowPos.offsetPos = new Vector3(0, -0.5f, 0);

            return topUI;
        }

        public void RecyclePlatformTopUI(UI_Billboard_PlatformTop platformUI)
        {
            platformUI.Hide();
        }

        #region 婴儿名字/结婚时提示UI
        /// <summary>
        /// Same pooling and 0.1 upward offset as the character billboard, applied to the baby
        /// widget.
        /// </summary>
        public UI_Billboard_Baby GetBabyTopUI(Transform followTrans, Camera ca)
        {
            UI_Billboard_Baby topUI = null;
            if (queueBabyTop.Count == 0)
            {
                GameObject babyGo = GameObject.Instantiate(PrefabBabyTop);
                babyGo.transform.parent = childParent;
                babyGo.transform.localPosition = Vector3.zero;
                babyGo.transform.localRotation = Quaternion.identity;
                babyGo.transform.localScale = Vector3.one;
                NGUITools.SetLayer(babyGo, childParent.gameObject.layer);

                topUI = babyGo.GetComponent<UI_Billboard_Baby>();
            }
            else
            {
                topUI = queueBabyTop.Dequeue();
            }

            topUI.FollowPos.targetTrans = followTrans;
            topUI.FollowPos.targetCa = ca;
            topUI.FollowPos.offsetPos = new Vector3(0, 0.1f, 0);

            return topUI;
        }

        /// <summary>
        /// A recycled baby widget keeps its content until a later caller sets new values.
        /// </summary>
        public void RecycleBabyUI(UI_Billboard_Baby topUI)
        {
            topUI.Hide();
            queueBabyTop.Enqueue(topUI);
        }
        #endregion

        #region 模型显示姓名
        /// <summary>
        /// offsetY lets callers raise or lower the name above different model sizes; it defaults to
        /// the same 0.1 used by the other widgets.
        /// </summary>
        public UI_Billboard_ModelName GetModelTopUI(Transform followTrans, Camera ca, float offsetY = 0.1f)
        {
            UI_Billboard_ModelName topUI = null;
            if (queueModelTop.Count == 0)
            {
                GameObject modelGo = GameObject.Instantiate(PrefabModelTop);
                modelGo.transform.parent = childParent;
                modelGo.transform.localPosition = Vector3.zero;
                modelGo.transform.localRotation = Quaternion.identity;
                modelGo.transform.localScale = Vector3.one;
                NGUITools.SetLayer(modelGo, childParent.gameObject.layer);

                topUI = modelGo.GetComponent<UI_Billboard_ModelName>();
            }
            else
            {
                topUI = queueModelTop.Dequeue();
                // A queued entry that compares equal to null is skipped by calling again. That
                // call takes the next entry, or clones a new one once the queue is empty, so the
                // recursion depth is at most the queue length.
                if (topUI == null) return GetModelTopUI(followTrans, ca, offsetY);
            }

            topUI.FollowPos.targetTrans = followTrans;
            topUI.FollowPos.targetCa = ca;
            topUI.FollowPos.offsetPos = new Vector3(0, offsetY, 0);

            return topUI;
        }

        /// <summary>
        /// Entries queued here are checked for null on the way out by GetModelTopUI.
        /// </summary>
        public void RecycleModelUI(UI_Billboard_ModelName topUI)
        {
            topUI.Hide();
            queueModelTop.Enqueue(topUI);
        }
        #endregion

		#region 椅子模型的UI
		/// <summary>
		/// Same pattern for the chair widget: the chair prefab, childParent, and an offset of 0.1
		/// upward.
		/// </summary>
		public UI_Billboard_ChairTopUI GetChairTopUI(Transform followTrans, Camera ca)
		{
			UI_Billboard_ChairTopUI topUI = null;
			if (queueChairTop.Count == 0)
			{
				GameObject modelGo = GameObject.Instantiate(PrefabChairTop);
				modelGo.transform.parent = childParent;
				modelGo.transform.localPosition = Vector3.zero;
				modelGo.transform.localRotation = Quaternion.identity;
				modelGo.transform.localScale = Vector3.one;
				NGUITools.SetLayer(modelGo, childParent.gameObject.layer);

				topUI = modelGo.GetComponent<UI_Billboard_ChairTopUI>();
			}
			else
			{
				topUI = queueChairTop.Dequeue();
			}

			topUI.FollowPos.targetTrans = followTrans;
			topUI.FollowPos.targetCa = ca;
			topUI.FollowPos.offsetPos = new Vector3(0, 0.1f, 0);

			return topUI;
		}

		/// <summary>
		/// Hides the chair widget and queues it for the next GetChairTopUI call.
		/// </summary>
		public void RecycleChairUI(UI_Billboard_ChairTopUI topUI)
		{
			topUI.Hide();
			queueChairTop.Enqueue(topUI);
		}
		#endregion
	}
}
