/*
 * A clickable star point in the constellation view. Show picks a sprite by size, where eBig uses
 * the *_b names and the rest use *_s, and by state: an unfinished star whose previous star is
 * finished or absent uses the middle entry and is clickable. A finished star uses the last entry
 * and any other unfinished star uses the first, and neither is clickable. Clicking opens the
 * inject window with the star's ID and that clickable flag.
 */
using ClientData;
using Common;
using UnityEngine;

namespace Modules.UI
{
    public class UI_ConstellationStarWidget : MonoBehaviour
    {
        private GameObject m_Obj;
        private Transform m_Tf;
        private ClientStarData m_StarData;
        private bool canClick;
        /// <summary>
        /// gameObject and transform are fetched once and cached.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }
        public Transform cachedTransform
        {
            get
            {
                if (m_Tf == null)
                {
                    m_Tf = transform;
                }
                return m_Tf;
            }
        }
        private void Awake()
        {
            UIEventListener.Get(cachedGameObject).onClick = OnClickSelf;
        }

        UISprite m_Sprite;
        public void Show(ClientStarData starData)
        {
            m_StarData = starData;

            string textName = null;

            string[] starNamesBackGray = new string[] { "star_b_b", "star_g_b", "star_y_b" };
            string[] starNamesStarGray = new string[] { "star_b_s", "star_g_s", "star_y_s" };

            // Example: previous finished and this unfinished goes to the else branch, giving index
            // 1 and clickable; previous unfinished and this unfinished gives index 0 and not
            // clickable.
            if (!(!starData.IsFinished && starData.m_PreStar != null && starData.m_PreStar.IsFinished || !starData.IsFinished && starData.m_PreStar == null))
            {
                if (starData.IsFinished)
                {
                    if (m_StarData.StarType == StarPointType.eBig)
                    {
                        textName = starNamesBackGray[2];
                    }
                    else
                    {
                        textName = starNamesStarGray[2];
                    }
                }
                else
                {
                    if (m_StarData.StarType == StarPointType.eBig)
                    {
                        textName = starNamesBackGray[0];
                    }
                    else
                    {
                        textName = starNamesStarGray[0];
                    }
                }
                canClick = false;
            }
            else
            {
                if (m_StarData.StarType == StarPointType.eBig)
                {
                    textName = starNamesBackGray[1];
                }
                else
                {
                    textName = starNamesStarGray[1];
                }
                canClick = true;
            }

            if (m_Sprite == null)
            {
                m_Sprite = this.gameObject.GetComponent<UISprite>();
            }
            m_Sprite.spriteName = textName;
            // Resizes the sprite to its native pixel size, since the names differ by star size.
            m_Sprite.MakePixelPerfect();
            cachedGameObject.SetActive(true);
        }

        public void Hide()
        {
            m_StarData = null;
            cachedGameObject.SetActive(false);
        }

        private void OnClickSelf(GameObject go)
        {
            // The window opens even for stars that are not clickable; CanClick then disables
            // injecting there.
            var content = new UI_ConstellationInjectSandWnd.Content() { StarID = m_StarData.ID, CanClick = canClick };
            UIManager.ShowUISync(UIFlag.ui_constellation, UIFlag.ui_constellation_inject_sand, UIFlag.ui_constellation, false, content);
        }
    }
}
