/*
 * Grid cell for one achievement event. ShowUI takes the item's config, asks ClientHonor which
 * achievement of that event to name, and loads the event icon. On the first show, it adds a
 * UIWidget and registers itself with LittleRedPointManager, which gets a red point whose condition
 * asks ClientSetting whether the event is new. A click clears that new status and opens the honor
 * window on the event list, passing the config as extra data.
 */
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_AchievementItem : MonoBehaviour,ILittleRedPointable
    {
        [SerializeField] private UITexture iconTex;
        [SerializeField] private UILabel nameLbl;
        [SerializeField] private GameObject itemBtn;

        private GameObject mGameObject;
        private MainImageAssetItem assetItem;
        private Item_t_achievement currConfig;

        public GameObject cachedGameObject
        {
            get
            {
                if(mGameObject==null)
                {
                    mGameObject = this.gameObject;
                }
                return mGameObject;
            }
        }
        private void Awake()
        {
            UIEventListener.Get(itemBtn).onClick = OnClickItem;
        }

        private void OnClickItem(GameObject go)
        {
            if (currConfig != null)
            {

                // Clearing the new status first makes this cell's red point condition false.
                CSingleton<ClientSetting>.Singleton.DeleteAchievementStatus(currConfig.f_AchieveEvent);
                UIManager.ShowUISync(UIFlag.ui_honor, UIFlag.ui_achievement_event, UIFlag.none, false, currConfig);
            }
        }

        public void ShowUI(AchievementItemInfo data)
        {
            if (data != null)
            {
                currConfig = data.config;
                // The name comes from the achievement ClientHonor picks for this event when there
                // is one, otherwise from the cell's own config.
                AchievementItemInfo temp = CSingleton<ClientHonor>.Singleton.GetNeedShowAchItemInfoByType(currConfig.f_AchieveEvent);
                if (temp != null)
                {
                    nameLbl.text = temp.config.f_AchieveName;
                }
                else
                {
                    nameLbl.text = currConfig.f_AchieveName;
                }
                Clear();
                //加载框体
                assetItem = null;
                assetItem = new MainImageAssetItem("Achievement/", currConfig.f_EventRes);
                if (assetItem != null)
                {
                    assetItem.Load(() =>
                    {
                        iconTex.mainTexture = assetItem.TexObject;
                        // After the asynchronous load, the widget is resized to the texture's
                        // native size.
                        iconTex.MakePixelPerfect();
                    });
                }
               
            }
            // The missing UIWidget serves as a first-show check, so each object registers with
            // LittleRedPointManager once.
            if (cachedGameObject.GetComponent<UIWidget>() == null)
            {
                cachedGameObject.AddComponent<UIWidget>();
                LittleRedPointManager.Singleton.Register(this);
            }
            cachedGameObject.SetActive(true);
        }
        
        public void HideUI()
        {
            Clear();
            cachedGameObject.SetActive(false);
        }

        private void Clear()
        {
            if (assetItem != null)
            {
                assetItem.Destroy();
                iconTex.mainTexture = null;
                assetItem = null;
            }
        }
        
        /// <summary>
        /// The condition reads currConfig when evaluated, so it follows whichever achievement the
        /// cell showed last.
        /// </summary>
        private LittleRedPoint CreateRedPoint()
        {
            return new LittleRedPoint(
                eFuncOpenKey.Honor,
                cachedGameObject.transform,
                100,
                new Vector3(65f,-58f,0),
                () =>
                {
                    return CSingleton<ClientSetting>.Singleton.CheckIsNewAchievement(currConfig.f_AchieveEvent);
                }
            );
        }
        
        /// <summary>
        /// Yields a new LittleRedPoint each time it is enumerated.
        /// </summary>
        public IEnumerable<LittleRedPoint> GetLittleRedPoint()
        {
            yield return CreateRedPoint();
        }
    }
}
