/*
 * Shows a song's star rating as a row of star sprites and keeps the last awakened instance in a
 * static field for other UI to call. SetStarCount stores the count in the current room info. A
 * count of 0, or one above 18, shows a no-star label instead of the stars. Each sprite is set to
 * one of three names depending on the count.
 */
using ClientData;
using UnityEngine;
namespace Modules.UI
{
    public class MusicStarCtrl : MonoBehaviour
    {
        /// <summary>
        /// Null before any instance awakes and again after it is destroyed.
        /// </summary>
        public static MusicStarCtrl Instance;

        [SerializeField] private GameObject m_star;

        [SerializeField] private UISprite[] m_starArray;
        [SerializeField] private UILabel m_LabelNoStar;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        /// <summary>
        /// With nine sprites, a count of 12 gives star3 on slots 0 to 2 and star2 on slots 3 to 8.
        /// A count of 5 gives star2 on slots 0 to 4 and star1 on the rest. The sprites are updated
        /// even when the no-star label is shown.
        /// </summary>
        public void SetStarCount(uint count)
        {
            ClientRoom.Singleton.CurrRoomInfo.starCount = count; //星星数量存到房间数据中
            if (count <= 0 || count > 18)
            {
                m_LabelNoStar.cachedGameObject.SetActive(true);
                this.m_star.SetActive(false);
            }
            else
            {
                m_LabelNoStar.cachedGameObject.SetActive(false);
                this.m_star.SetActive(true);
            }

            int max = m_starArray.Length;

            for (int i = 0; i < max; i++)
            {
                if (i < count)//star里面的亮星数量
                {
                    if (count > 9 && i < (count - 9))//star1亮星数量
                    {
                        m_starArray[i].spriteName = "star3";
                    }
                    else
                    {
                        m_starArray[i].spriteName = "star2";
                    }
                }
                else//灰色的星星
                {
                    m_starArray[i].spriteName = "star1";
                }
            }
        }
    }
}
