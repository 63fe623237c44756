/*
 * Drives one key marker for a level-gated quest. ShowUI stores a MainKeyData and passes its fields
 * to InitInfo. InitInfo fills the level labels, attaches the effect copies once, refreshes the
 * button state and registers the key for red-point tracking the first time. Clicking either
 * unselected state broadcasts "RefreshMainTaskShow" with this key. The red-point callback also
 * toggles the in-progress marker. A static counter shared by all keys is bumped on each
 * initialisation and used to place this key along a slider.
 */
using ClientData;
using Common.Messenger;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class KeyCtrl : MonoBehaviour, ILittleRedPointable
    {
        [SerializeField]
        private GameObject root;
        [SerializeField]
        private GameObject objUnselectLock;
        [SerializeField]
        private GameObject objUnselectUnlock;
        [SerializeField]
        private GameObject objSelect;

        [SerializeField]
        private UILabel lblUnselectLockLv;
        [SerializeField]
        private UILabel lblUnselectUnlockLv;

        [SerializeField]
        private UISprite sprKey;
        [SerializeField]
        private Transform panelTrans;
        [SerializeField]
        private GameObject isTasking; 
        private GameObject objYellowEffect;
        private GameObject objBlueEffect;
        private GameObject obj;
        /// <summary>
        /// Shared by every KeyCtrl instance and incremented on each InitInfo call, including calls
        /// with a null config.
        /// </summary>
        public static int count;
        private int currIndex;
        private float sliderVal;
        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj)
                {
                    obj = gameObject;
                }
                return obj;
            }
        }
        private Item_t_quest CurrConfig;
        private QuestDataInfo CurrQuestData;
        public MainKeyData CurrData;
        /// <summary>
        /// Returns 0 while count is zero, so there is no division by zero. Otherwise it is this
        /// key's fraction of count: index 2 with count 5 gives 0.4. The 1f forces float division,
        /// since integer 2/5 would be 0.
        /// </summary>
        public float SliderValue
        {
            get
            {
                if (count == 0)
                    return 0;
                return 1f * currIndex / count;
            }
        }
        /// <summary>
        /// Both unselected states send the same message, carrying this key and false. Listeners
        /// cannot tell which state was clicked.
        /// </summary>
        private void Awake()
        {
            UIEventListener.Get(objUnselectLock).onClick = ClickLockBtn;
            UIEventListener.Get(objUnselectUnlock).onClick = ClickUnlockBtn;
        }
        private void ClickLockBtn(GameObject go)
        {
            Messenger<KeyCtrl, bool>.Broadcast("RefreshMainTaskShow", this, false);
        }
        private void ClickUnlockBtn(GameObject go)
        {
            Messenger<KeyCtrl, bool>.Broadcast("RefreshMainTaskShow", this, false);
        }
        public void SetActive(bool value)
        {
            cachedGameObject.SetActive(value);
        }
        private void SetRootPos(Vector3 pos)
        {
            root.transform.localPosition = pos;
        }

        public Item_t_quest Config
        {
            get { return CurrConfig; }
        }

        /// <summary>
        /// All state objects and the level label are hidden first, then at most one state is
        /// re-enabled. A selected key also records its task level in ClientTask.CurrSelectKeyLevel.
        /// An unselected key is unlocked when the player's level is at least the task level: with
        /// task level 30, player level 30 unlocks at full alpha, while 29 dims the sprite to 0.5,
        /// shows the lock and hides the label. An unselected key with no config shows nothing.
        /// </summary>
        public void RefreshBtnStatus()
        {
            objUnselectLock.SetActive(false);
            objUnselectUnlock.SetActive(false);
            objSelect.SetActive(false);
            lblUnselectUnlockLv.cachedGameObject.SetActive(false);

            if (CurrData.isSelected)
            {
                ClientTask.CurrSelectKeyLevel = CurrConfig.f_TaskLevel;
                lblUnselectUnlockLv.cachedGameObject.SetActive(true);
                objSelect.SetActive(true);
            }
            else
            {
                if (CurrConfig != null)
                {
                    lblUnselectUnlockLv.cachedGameObject.SetActive(true);

                    if (CSingleton<ClientPlayer>.Singleton.RoleInfo.Level >= CurrConfig.f_TaskLevel)
                    {
                        sprKey.alpha = 1;
                        objUnselectUnlock.SetActive(true);
                    }
                    else
                    {
                        sprKey.alpha = 0.5f;
                        objUnselectLock.SetActive(true);
                        lblUnselectUnlockLv.cachedGameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Each effect copy is created only while its field is still null, so repeated calls reuse
        /// the first copies. Yellow goes under the selected object and blue under the unlocked
        /// object, both offset to (3, 60).
        /// </summary>
        public void InitInfo(Vector3 pos, Item_t_quest config, int index, GameObject blueEffext, GameObject yellowEffect)
        {
            count++;
            currIndex = index;
            if (config != null)
            {
                CurrConfig = config;
                string lvStr = string.Format("LV:{0}", config.f_TaskLevel);
                lblUnselectUnlockLv.text = lvStr;
                lblUnselectLockLv.text = lvStr;

                if (null == objYellowEffect && null != yellowEffect)
                {
                    objYellowEffect = NGUITools.AddChild(objSelect, yellowEffect);
                    objYellowEffect.transform.localPosition = new Vector3(3f, 60f);
                    objYellowEffect.SetActive(true);
                }
                if (null == objBlueEffect && null != blueEffext)
                {
                    objBlueEffect = NGUITools.AddChild(objUnselectUnlock, blueEffext);
                    objBlueEffect.transform.localPosition = new Vector3(3f, 60f);
                    objBlueEffect.SetActive(true);
                }
                RefreshBtnStatus();
            }
            

            // The rename doubles as a once-only guard: after the first call the name already
            // equals "key", so the key is not registered with LittleRedPointManager again.
            if (!cachedGameObject.name.Equals("key"))
            {
                cachedGameObject.name = "key";
                LittleRedPointManager.Singleton.Register(this);
            }
            SetActive(true);
        }

        /// <summary>
        /// A null keyData is ignored. CurrData must be set before InitInfo, because
        /// RefreshBtnStatus reads its isSelected flag.
        /// </summary>
        public void ShowUI(MainKeyData keyData)
        {
            if (keyData != null)
            {
                CurrData = keyData;
                InitInfo(keyData.position, keyData.config, keyData.index, keyData.objBlueKeyEffect, keyData.objYellowKeyEffect);
            }
        }

        public void HideUI()
        {

        }

        /// <summary>
        /// The callback returns whether this task has a reward point. When it has one, the
        /// in-progress marker is hidden. Otherwise the marker follows HadKeyTasking and the
        /// callback returns false.
        /// </summary>
        LittleRedPoint CreateRedPoint()
        {
            return new LittleRedPoint(eFuncOpenKey.Task, panelTrans, 100, new Vector3(10, 100), () =>
            {
                bool state = CSingleton<ClientTask>.Singleton.HadKeyResPoint(CurrConfig.f_TaskId);
                if (state)
                {
                    this.isTasking.SetActive(false);

                    return state;
                }
                this.isTasking.SetActive(CSingleton<ClientTask>.Singleton.HadKeyTasking(CurrConfig.f_TaskId));
                return state ;
            });
        }

        /// <summary>
        /// Yields exactly one red point per key for the manager's registration.
        /// </summary>
        public IEnumerable<LittleRedPoint> GetLittleRedPoint()
        {
            yield return CreateRedPoint();
        }
    }
}
