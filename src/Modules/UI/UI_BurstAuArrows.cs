/*
 * Shows a burst-mode audition arrow in one of three states: not yet judged, hit or missed. Its
 * sprite comes from the same arrow_{style}{direction} template, with the style digit chosen from
 * the state and arrowType. IsSetHit records whether the arrow has been judged, so callers can tell
 * resolved arrows from pending ones. Reset hides the object and clears that flag but does not
 * change the sprite.
 */
namespace Modules.UI
{
    using Dance;
    using UnityEngine;

    public class UI_BurstAuArrows : MonoBehaviour
    {
        public UISprite spArrows;

        public UISprite spLove;

        GameObject m_Obj;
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
        const string arrowName = "arrow_{0}{1}";
        /// <summary>
        /// Set to true by both eHit and eMiss, so it means "already judged" and not "hit". eNone
        /// and Reset clear it.
        /// </summary>
        public bool IsSetHit = false;
        public AuditionArrowType arrowType;
        public byte arrowDir;

        /// <summary>
        /// State passed to SetState. eNone puts the arrow back to its unjudged look.
        /// </summary>
        public enum ArrowState : int
        {
            eNone = 0,
            eHit,
            eMiss,
        }

        public void SetState(ArrowState state, bool isCoupleLove = false)
        {
            // A value outside the three members, cast from int, matches neither inner branch, so
            // nothing changes.
            if (state != ArrowState.eNone)
            {
                if (state == ArrowState.eHit)
                {
                    IsSetHit = true;
                    if (isCoupleLove && null != spLove)
                    {
                        spLove.cachedGameObject.SetActive(true);
                    }
                    // A hit gives doubleKey arrows style 6 and every other type style 2; for
                    // example, doubleKey with arrowDir 1 gives "arrow_61".
                    spArrows.spriteName = arrowType == AuditionArrowType.doubleKey? string.Format(arrowName, 6, arrowDir): string.Format(arrowName, 2, arrowDir);
                }
                else if (state == ArrowState.eMiss)
                {
                    IsSetHit = true;
                    if (null != spLove)
                    {
                        spLove.cachedGameObject.SetActive(false);
                    }
                    // A miss always hides the love marker. It gives doubleKey arrows style 7 and
                    // every other type style 4.
                    spArrows.spriteName = arrowType == AuditionArrowType.doubleKey ? string.Format(arrowName, 7, arrowDir) : string.Format(arrowName, 4, arrowDir);
                }
            }
            else
            {
                IsSetHit = false;
                if (null != spLove)
                {
                    spLove.cachedGameObject.SetActive(false);
                }
                // The unjudged look uses style 5 for doubleKey, 3 for reverse and 1 for any other
                // type; for example, reverse with arrowDir 2 gives "arrow_32".
                if (arrowType == AuditionArrowType.doubleKey)
                {
                    spArrows.spriteName = string.Format(arrowName, 5, arrowDir);
                }
                else if (arrowType == AuditionArrowType.reverse)
                {
                    spArrows.spriteName = string.Format(arrowName, 3, arrowDir);
                }
                else
                {
                    spArrows.spriteName = string.Format(arrowName, 1, arrowDir);
                }
            }
        }

        /// <summary>
        /// Hiding the object does not restore the sprite; call SetState with eNone to get the
        /// unjudged look back.
        /// </summary>
        public void Reset()
        {
            if (cachedGameObject.activeSelf)
            {
                cachedGameObject.SetActive(false);
            }
            IsSetHit = false;
        }
    }
}
