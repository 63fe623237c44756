/*
 * Holds one shared share-button prefab in a static field, creates copies of it under a parent, and
 * fills a copy with a reward icon and count taken from configuration. LoadPrefab loads the prefab
 * asynchronously, and its callback must have run before Create can use the prefab. LoadInfo stores
 * the window flag, the capture callbacks and the object list. A click later hides any share window
 * that is already showing and passes those stored values to UI_CommonShareWnd.CreateUI.
 */
using UnityEngine;
using Common;
using System;
using System.Linq;
using System.Collections.Generic;
using JallaRa;

namespace Modules.UI
{
    public class BtnShare : MonoBehaviour
    {
        [SerializeField] UITextureEx icon;
        [SerializeField] UILabel count;
        UIFlag flag;

        /// <summary>
        /// Shared by every instance. It stays null until the load callback in LoadPrefab runs.
        /// </summary>
        private static GameObject m_prefab = null;

        public static GameObject prefab
        {
            get
            {
                return m_prefab;
            }
        }

        void Awake()
        {
            UIEventListener.Get(gameObject).onClick = OnClickButton;
        }

        public static void LoadPrefab()
        {
            NGUIAssetItem asset = new NGUIAssetItem("common", "Btn_Share");
            asset.Load(() =>
            {
                // Set inside the callback, so prefab reads null until the asset has finished
                // loading.
                m_prefab = asset.Prefab as GameObject;
            });
        }
        /// <summary>
        /// Uses the static prefab, so LoadPrefab's load must have completed first.
        /// </summary>
        public static BtnShare Create(GameObject parent)
        {
            return NGUITools.AddChild(parent, prefab).GetComponent<BtnShare>();
        }

        public System.Action _screenCaptureBefore;
        public System.Action _screenCaptureAfter;
        public enum ShareStyle
        {
            FengXiang,
            DianZan,
            FengXiang_New,
            Queue,
        }
        /// <summary>
        /// List handed to the share window. LoadInfo always makes sure it contains this button's
        /// own GameObject.
        /// </summary>
        public List<GameObject> gameObjects;
        public void LoadInfo(ShareStyle style, UIFlag preFlag, System.Action before = null, System.Action after = null, List<GameObject> gameObjects = null)
        {
            flag = preFlag;
            string reward = "";
            _screenCaptureBefore = before;
            _screenCaptureAfter = after;
            // A list passed in by the caller is changed in place by appending this button, not
            // copied.
            if(gameObjects != null)
            {
                gameObjects.Add(this.gameObject);
            }
            else
            {
                gameObjects = new List<GameObject>() { gameObject };
            }
            this.gameObjects = gameObjects;
            // Only FengXiang_New looks up a reward, from the config row whose f_Index is 3. Every
            // other style leaves reward empty.
            switch (style)
            {
                case ShareStyle.FengXiang_New:
                    {
                        reward = Config_t_facebook.Singleton.Array.FirstOrDefault(x => x.f_Index == 3).f_RewardID;
                        break;
                    }
            }
           
            // With no reward, the parent of the count label is hidden and the icon and count are
            // left untouched.
            if (string.IsNullOrEmpty(reward))
            {
                count.transform.parent.gameObject.SetActive(false);
                return;
            }
            // Built from the reward string. It supplies the item ID used to look up the icon name
            // and the count shown in the label.
            RewardItemElem share_reward = new RewardItemElem(reward);
            string local_icon = Config_t_item.Singleton.GetConfig(share_reward.m_nItemID).f_IconName;
            icon.SetMainTexture("ItemIcon/", local_icon);
            count.text = share_reward.m_nCount.ToString();
        }
        void OnClickButton(GameObject go)
        {
            // Any share window already showing is hidden first, then a new one is created with
            // this button's stored flag, callbacks and object list.
            if (UIManager.IsUIShowing(UIFlag.ui_common_share))
            {
                UIManager.HideUIWnd(UIFlag.ui_common_share);
            }
            UI_CommonShareWnd.CreateUI(flag, _screenCaptureBefore, _screenCaptureAfter, true, gameObjects, false, null);
        }
    }
}
