/*
 * Drives a scrolling popup picker of strings. InitContent supplies the list, and Show sets the
 * scroll range and fades the popup in. Centering a row writes its text to m_Txt, stores its index
 * and raises onCenterCallback. While the popup is enabled, selecting anything not tagged "Top"
 * closes it. Hide drops the list, so InitContent must be called again before the next Show.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using ClientData;
using UnityEngine.UI;

using Common.Messenger;

namespace Modules.UI
{
    public class UI_PopupListView : MonoBehaviour
    {
        [SerializeField] UIWrapContentEx m_WrapContent;
        [SerializeField] UICenterOnChild m_Center;

        public UILabel m_Txt;

        private GameObject m_Obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (null == this.m_Obj)
                {
                    this.m_Obj = this.gameObject;
                }
                return this.m_Obj;
            }
        }
        private TweenAlpha m_Ta;

        private List<string> m_Items = new List<string>();
        private int m_CenterIndex;
        public int CenterIndex
        {
            get { return m_CenterIndex; }
            set { m_CenterIndex = value; }
        }

        public Common.Messenger.Callback onCenterCallback; // 移动到中心回调

        public Common.Messenger.Callback onHideCallback; // 关闭弹出列表回调
        
        void Awake()
        {
            m_WrapContent.onInitializeItem = OnInitializeItem;
            m_Center.onCenter = OnCenterCallback;
        }

        public void InitContent(List<string> list)
        {
            // Stores the caller's list itself, not a copy.
            m_Items = list;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            int itemCount = m_Items.Count;
            m_WrapContent.maxIndex = 0;
            // Three items give indices 0 down to -2, and OnInitializeItem maps them to entries 0
            // to 2 through their absolute values.
            m_WrapContent.minIndex = -itemCount + 1;
            m_WrapContent.SortBasedOnScrollMovement();
            m_WrapContent.UpdateAllItem();

            if (m_Ta == null)
            {
                // The tween is created on the first Show as a 0.15 s fade from 0 to 1 alpha. Later
                // calls replay the same tween from the start.
                m_Ta = TweenAlpha.Begin(cachedGameObject, 0.15f, 1f);
                m_Ta.from = 0;
            }
            else
            {
                m_Ta.ResetToBeginning();
                m_Ta.PlayForward();
            }
        }

        public void Hide()
        {
            if (cachedGameObject.activeSelf)
                cachedGameObject.SetActive(false);

            m_Items = null;

            if (onHideCallback != null)
            {
                onHideCallback();
            }
        }
        
        void OnEnable()
        {
            UICamera.onSelect += CameraOnSelect;
        }
        
        void OnDisable()
        {
            UICamera.onSelect -= CameraOnSelect;
        }
        
        /// <summary>
        /// Any new selection closes the popup unless the selected object has the "Top" tag.
        /// </summary>
        void CameraOnSelect(GameObject selected, bool isSelect)
        {
            if (isSelect)
            {
                if(selected.CompareTag("Top"))
                {
                    return;
                }
                Hide();
            }
        }

        void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
        {
            UILabel lable = go.GetComponent<UILabel>();
            lable.text = m_Items[Mathf.Abs(realIndex)];
            // The row's name stores its data index so OnCenterCallback can parse it back.
            go.gameObject.name = Mathf.Abs(realIndex).ToString();
        }

        void OnCenterCallback(GameObject centeredObject)
        {
            m_CenterIndex = int.Parse(centeredObject.name);
            m_Txt.text = m_Items[m_CenterIndex];

            if (onCenterCallback != null)
            {
                onCenterCallback();
            }
        }
        
    }
}
