/*
 * Shows a rank-type title sprite on a UI element that follows a 3D position, and destroys that
 * element on Hide. Show looks up the sprite name in a table filled on first use, indexed by the
 * rank type's byte value with two values remapped, then activates the object. FollowPos fetches
 * the follow component on first access and turns on auto scaling.
 */
using ClientData;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_Billboard_PlatformTop : MonoBehaviour
    {
        /// <summary>
        /// Cache for gameObject, filled on the first read of cachedGameObject.
        /// </summary>
        private GameObject obj;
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

        [SerializeField]
        private UISprite sprTypeFlag;

        private UIFollow3DPosition followPos;
        private List<string> spritenameList = new List<string>();

        /// <summary>
        /// Fills the table only once. Index 0 holds a placeholder so that byte values line up with
        /// indices.
        /// </summary>
        private void InitSprName()
        {
            if (spritenameList.Count <= 0)
            {
                spritenameList.Add("_");
                spritenameList.Add("general_title_weekcost");
                /*周消费*/
                spritenameList.Add("general_title_level");
                /*等级*/
                spritenameList.Add("general_title_popularity");
                /*人气*/
                spritenameList.Add("general_title_valiant");
                /*勇敢榜*/
                spritenameList.Add("general_title_horn");
                /*喇叭榜*/
                spritenameList.Add("general_title_vip");
                /*vip排行*/
                spritenameList.Add("general_title_home");
                /*房间*/
                spritenameList.Add("general_title_total_cloth");
                /*柜子排行*/
            }
        }

        /// <summary>
        /// Rank value 11 maps to index 8 and value 8 to index 7; any other value is used as the
        /// index directly. The table has nine entries, so any value other than 11 that is above 8
        /// is out of range for the list indexer.
        /// </summary>
        public void Show(ERankType rankType)
        {
            InitSprName();
            int rankTypeVal = (byte)rankType;
            if (rankTypeVal == 11)
            {
                sprTypeFlag.spriteName = spritenameList[8];
            }
            else if (rankTypeVal == 8)
            {
                sprTypeFlag.spriteName = spritenameList[7];
            }
            else
            {
                sprTypeFlag.spriteName = spritenameList[rankTypeVal];
            }
            // Resizes the sprite to the native size of the newly chosen sprite.
            sprTypeFlag.MakePixelPerfect();

            cachedGameObject.SetActive(true);
        }

        /// <summary>
        /// On first access, fetches UIFollow3DPosition, which must be on the object, and enables
        /// auto scaling.
        /// </summary>
        public UIFollow3DPosition FollowPos
        {
            get
            {
                if (null == followPos)
                {
                    followPos = cachedGameObject.GetComponent<UIFollow3DPosition>();
                    followPos.isAutoScale = true;
                }
                return followPos;
            }
        }

        /// <summary>
        /// 通用的，销毁物体的时候，相关UI也要销毁
        /// </summary>
        public void Hide()
        {
            // Destroys the whole GameObject rather than deactivating it, so a later Show needs a
            // new instance.
            if (null != cachedGameObject)
            {
                Destroy(cachedGameObject);
            }
        }
    }
}
