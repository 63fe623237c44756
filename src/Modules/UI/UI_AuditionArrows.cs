/*
 * Shows one audition arrow's outcome by switching its sprite name and showing or hiding an
 * optional love marker. SetState picks the sprite from a style digit and arrowDir: one digit for a
 * hit and, for a miss, a digit that depends on arrowType. Reset only hides the object and leaves
 * the sprite as it was.
 */
namespace Modules.UI
{
    using UnityEngine;

    public class UI_AuditionArrows : MonoBehaviour
    {
        public UISprite spArrows;

        public UISprite spLove;

        GameObject m_Obj;
        /// <summary>
        /// Reads gameObject once and keeps it in m_Obj, so later reads skip the component lookup.
        /// Reset uses this property.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (null == m_Obj)
                {
                    m_Obj = gameObject;
                }

                return m_Obj;
            }
        }
        Transform m_Trms;
        public Transform cachedTransform
        {
            get
            {
                if (null == m_Trms)
                {
                    m_Trms = transform;
                }

                return m_Trms;
            }
        }
        /// <summary>
        /// The first placeholder is a style digit chosen in SetState and the second is arrowDir;
        /// for example, a hit with arrowDir 3 gives "arrow_23".
        /// </summary>
        const string arrowName = "arrow_{0}{1}";
        public Dance.AuditionArrowType arrowType;
        public byte arrowDir;

        /// <summary>
        /// 设置箭头的完成或失败
        /// </summary>
        /// <param name="isHit"> 完成或失败</param>
        /// <param name="isCoupleLove">设置双人情侣标识</param>
        public void SetState(bool isHit, bool isCoupleLove = false)
        {
            if (isHit)
            {
                // A hit without isCoupleLove leaves the love marker as it was; only a miss hides
                // it.
                if (isCoupleLove && null != spLove)
                {
                    spLove.cachedGameObject.SetActive(true);
                }
                spArrows.spriteName = string.Format(arrowName, 2, arrowDir);
            }
            else
            {
                if (null != spLove)
                {
                    spLove.cachedGameObject.SetActive(false);
                }
                // A miss gives single arrows style 1 and every other arrow type style 3.
                spArrows.spriteName = arrowType == Dance.AuditionArrowType.single ? string.Format(arrowName, 1, arrowDir) : 
                    string.Format(arrowName, 3, arrowDir);
            }
        }

        public void Reset()
        {
            if (cachedGameObject.activeSelf)
            {
                cachedGameObject.SetActive(false);
            }
        }
    }

}
