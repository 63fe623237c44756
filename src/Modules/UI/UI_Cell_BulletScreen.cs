/*
 * Drives one scrolling bullet-screen message cell. OnShow fills it according to bsType: level 0
 * shows only the text. Higher levels add a currency sprite, the cost and a birthday or anniversary
 * greeting. Level 3 also loads the sender's head photo and a rainbow effect. The cell is moved to
 * the start position and then activated. EndPos exposes where its end marker sits in world space.
 */
using UnityEngine;
using ClientData;
using Common;

namespace Modules.UI
{
    /// <summary>
    /// 弹幕Cell
    /// </summary>
    public class UI_Cell_BulletScreen : MonoBehaviour
    {
        [SerializeField] private UITexture txIcon;
        [SerializeField] private UILabel lblName;
        [SerializeField] private UILabel lblContent;
        [SerializeField] private UISprite spCost;
        [SerializeField] private Transform endTrans;
        /// <summary>
        /// Kept between 0.2 and 1 by the inspector Range attribute; this file does not read it.
        /// </summary>
        [Range(0.2f, 1f)] public float Speed = 1f;
        public BulletScreenType bsType = BulletScreenType.eLevel0;
        private Transform mTrans;
        private GameObject mObj;
        private EffectAssetItem rainbowAsset;

        /// <summary>
        /// Caches the transform lookup on first access.
        /// </summary>
        public Transform cachedTransform
        {
            get
            {
                if (mTrans == null)
                {
                    mTrans = transform;
                }

                return mTrans;
            }
        }

        public GameObject cachedGameObject
        {
            get
            {
                if (mObj == null)
                {
                    mObj = gameObject;
                }

                return mObj;
            }
        }

        /// <summary>
        /// World position of the end marker child, read fresh on every access.
        /// </summary>
        public Vector3 EndPos
        {
            get { return endTrans.position; }
        }

        public void OnShow(UI_Yacht_PartyBulletScreenWnd.BulletScreenData data)
        {
            // Only level 3 gets the sender photo and the rainbow effect.
            if (bsType == BulletScreenType.eLevel3)
            {
                PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,
                    data.senderID, data.senderSex, (item) => { txIcon.mainTexture = item.texture; });
                // The effect is created once per cell. A cell reused for another level-3 message
                // keeps the instance it already has.
                if (rainbowAsset == null)
                {
                    rainbowAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_BulletScreen_001");
                    rainbowAsset.Load(() =>
                    {
                        GameObject rainbowObj = GameObject.Instantiate(rainbowAsset.Prefab) as GameObject;
                        // The effect is parented to the cell with a fixed local offset, so it
                        // moves with the cell.
                        rainbowObj.transform.parent = cachedTransform;
                        rainbowObj.transform.localPosition = new Vector3(322f, 34f, 0f);
                        rainbowObj.transform.localScale = Vector3.one;
                        rainbowObj.transform.localRotation = Quaternion.identity;
                    });
                }
            }

            if (bsType != BulletScreenType.eLevel0)
            {
                spCost.spriteName =
                    ClientData.CommonClass.GetCurrencySpriteName((ClientData.MallCurrencyType) (byte) data.costType);
                lblContent.text = string.Format("{0} {1}", data.cost.ToString(), data.content);
                string currName;
                // A birthday greeting uses one owner name; an anniversary greeting uses both owner
                // names.
                if (data.isBirthday)
                {
                    currName = string.Format(Localization.Get("玩家{0}祝贺玩家{1}{2}"), data.senderName, data.ownerName1,
                        Localization.Get("生日快乐"));
                }
                else
                {
                    currName = string.Format(Localization.Get("玩家{0}祝贺玩家{1}和{2}{3}"),
                        data.senderName, data.ownerName1, data.ownerName2,
                        Localization.Get("结婚纪念日快乐"));
                }

                lblName.text = currName;
            }
            else
            {
                lblContent.text = data.content;
            }

            // The position is set before activation, so the cell never shows for a frame at its
            // old position.
            cachedTransform.position = data.beginPos;
            cachedGameObject.SetActive(true);
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }

        void OnDestroy()
        {
            // Releases the effect asset; the instantiated effect object is a child of this cell
            // and goes away with it.
            if (rainbowAsset != null)
            {
                rainbowAsset.Destroy();
                rainbowAsset = null;
            }
        }

        public enum BulletScreenType
        {
            eLevel0,
            eLevel1,
            eLevel2,
            eLevel3
        }
    }
}
