/*
 * Renders one lover-diary entry as a reusable list cell. Show fills the name, date and content
 * labels from a LoverDiaryContent, gets the name text and one colour for both name and date from
 * the owning diaryWnd, and runs the content through the sensitive-word filter before display. Show
 * also clears the bound flag, so a caller must call CalculeBound after each Show to refresh the
 * cell's size in its panel's space. Hide only deactivates the object, which lets the cell be shown
 * again with other data.
 */
using UnityEngine;
using ClientData;
using Common.Messenger;
using Object = UnityEngine.Object;

namespace Modules.UI
{
    public class UI_Cell_LoverDiaryContent : MonoBehaviour
    {
        [SerializeField] private UILabel lblName;
        [SerializeField] private UILabel lblDate;
        [SerializeField] private UILabel lblContent;

        /// <summary>
        /// Must be assigned before Show, which uses it for the name and colour lookups.
        /// </summary>
        [HideInInspector] public UI_LoverDiaryWnd diaryWnd;
        /// <summary>
        /// Valid only after CalculeBound has run since the last Show; it is expressed relative to
        /// the nearest parent UIPanel.
        /// </summary>
        [HideInInspector] public Bounds bound;

        private GameObject m_Obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                    m_Obj = gameObject;
                return m_Obj;
            }
        }

        private Transform m_Trans;
        public Transform cachedTransform
        {
            get
            {
                if (m_Trans == null)
                    m_Trans = transform;
                return m_Trans;
            }
        }

        private int cellIndex;
        public int Index
        {
            get { return cellIndex; }
        }

        private bool hasCalculeBound;
        public bool HasCalculeBound
        {
            get { return hasCalculeBound; }
        }

        private UIPanel parentPanel;

        public void Show(LoverDiaryContent content, int index)
        {
            cellIndex = index;
            cachedGameObject.SetActive(true);
            Color32 nameColor = diaryWnd.GetNameColor(content.roleId);
            lblName.text = diaryWnd.GetRoleName(content.roleId);
            lblName.color = nameColor;
            // Two spaces separate the date from the 24-hour time.
            lblDate.text = string.Format("{0:yyyy/MM/dd  HH:mm}", content.writTime);
            lblDate.color = nameColor;

            string diaryContent = content.content;
            string strSensitiveWord;
            // The filter rewrites diaryContent by reference; its return value and the matched word
            // are ignored, so the text is shown whether or not a word was found.
            FilterSensitiveWords.IsContainSensitiveWords(ref diaryContent, out strSensitiveWord);
            lblContent.text = diaryContent;
            hasCalculeBound = false;
        }

        public void CalculeBound()
        {
            // Repeated calls do nothing until the next Show resets the flag.
            if (!hasCalculeBound)
            {
                hasCalculeBound = true;
                // The parent panel is looked up once and cached for later calls.
                if (parentPanel == null)
                    parentPanel = NGUITools.FindInParents<UIPanel>(cachedGameObject);
                // The bounds cover this cell and its child widgets, skipping inactive ones, in the
                // panel's local space.
                bound = NGUIMath.CalculateRelativeWidgetBounds(parentPanel.cachedTransform, cachedTransform, false, true);
            }
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }
    }
}
