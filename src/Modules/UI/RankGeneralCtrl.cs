/*
 * Shows a rank-type title sprite that tracks a platform transform in world space. Init picks the
 * sprite, resets the scale, activates the object and turns on following. From then on, Update
 * copies the platform's position, shifted by offsetZ along z, and sets a fixed 180° yaw every
 * frame. Hide deactivates and destroys the object.
 */
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class RankGeneralCtrl : MonoBehaviour
    {
        [SerializeField] private UISprite rankNameSpr = null;

        /// <summary>
        /// Indexed by the byte value of ERankType in Init, so entry 0 is only a filler; a value
        /// above 5 would throw IndexOutOfRangeException.
        /// </summary>
        string[] typeSprNames = {"_", "general_title_weekcost", "general_title_level", "general_title_popularity",
            "general_title_valiant", "general_title_horn"};

        [SerializeField] private float offsetZ = 1f;

        private bool isUpdatePos = false;

        Transform plateformTrans;

        GameObject mGameObject = null;

        public GameObject MGameObject
        {
            get
            {
                if (null == mGameObject)
                {
                    mGameObject = gameObject;
                }

                return mGameObject;
            }
        }

        public void Init(ERankType rankType, Transform platformTrans)
        {
            rankNameSpr.spriteName = typeSprNames[(byte)rankType];
            rankNameSpr.MakePixelPerfect();
            plateformTrans = platformTrans;
            gameObject.transform.localScale =new Vector3(1,1,1);
            gameObject.SetActive(true);
            isUpdatePos = true;
        }

        public void Hide()
        {
            if (null != MGameObject)
            {
                MGameObject.SetActive(false);
                Destroy(MGameObject);
            }
        }

        /// <summary>
        /// Fixed Euler angles reused every frame.
        /// </summary>
        Vector3 tempVec = new Vector3(0, 180, 0);
        void Update()
        {
            // Nothing moves until Init has run, and it stops once the platform's Transform is
            // destroyed, because Unity then compares it equal to null.
            if (!isUpdatePos || plateformTrans == null) return;
            var pos = plateformTrans.transform.position;
            gameObject.transform.position =
                new Vector3(pos.x, pos.y, pos.z + offsetZ);
            gameObject.transform.eulerAngles = tempVec;
        }
    }
}
