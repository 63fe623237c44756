/*
 * Builds and runs the pop-up list for picking a chat sending channel inside UI_ChatWnd.
 * InitOnAwake creates one label per channel, adding a fourth only when the player has a master. It
 * names each label after its list index and grows the background to fit. A click passes that index
 * to the chat window and hides the list. While the list is enabled, selecting any object outside
 * its cells also hides it. ShowUI moves the selection marker to the current channel before showing
 * the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Modules.UI;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_SendChannel_Popups : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_Prefab;

        [SerializeField]
        private float m_OffsetY = 30.0f;

        [SerializeField]
        private GameObject m_CellParent;

        [SerializeField]
        private Transform m_Select;

        [SerializeField]
        private UISprite m_SpriteBG;

        private GameObject m_Obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = this.gameObject;
                }
                return m_Obj;
            }
        }

        private List<GameObject> m_ListObj = new List<GameObject>();

        private UI_ChatWnd m_ChatWnd;
        public void InitOnAwake(UI_ChatWnd chatWnd)
        {
            m_ChatWnd = chatWnd;
            List<string> mList = new List<string>();

            //小喇叭
            mList.Add(Localization.Get("Chat_SmallHorn"));

            //大喇叭
            mList.Add(Localization.Get("Chat_BigHorn"));

            //群喇叭
            mList.Add(Localization.Get("Chat_GroupHorn"));
            if (CSingleton<ClientMaster>.Singleton.HasMaster)
            {
                mList.Add(Localization.Get("师门招募喇叭"));
            }

            int n = 0;

            // Entries are created in reverse, so the last one sits at y = 0 and the first one
            // highest. With four entries and the default offset, index 3 is at 0, index 2 at 30,
            // index 1 at 60 and index 0 at 90.
            for (int i = mList.Count - 1; i >= 0; i--)
            {
                GameObject obj = NGUITools.AddChild(m_CellParent, m_Prefab);
                obj.GetComponent<UILabel>().text = mList[i];
                // The name holds the list index, so OnClickSelect and ShowUI can map a cell back
                // to its channel number.
                obj.name = i.ToString();
                UIEventListener.Get(obj).onClick = OnClickSelect;
                m_ListObj.Add(obj);

                obj.transform.localPosition = new Vector3(0, n * m_OffsetY, 0);
                obj.SetActive(true);

                n++;
            }

            cachedGameObject.SetActive(false);

            // With four entries and the default offset of 30, the background grows by 3 × 30 + 10
            // = 100.
            m_SpriteBG.height += (int)((mList.Count - 1) * m_OffsetY + 10);
        }

        private void OnEnable()
        {
            // Subscribing only while enabled means the outside-click check runs only while the
            // list is visible.
            UICamera.onSelect += CameraOnSelect;
        }

        private void OnDisable()
        {
            UICamera.onSelect -= CameraOnSelect;
        }

        private void CameraOnSelect(GameObject go, bool isSelect)
        {
            if (isSelect)
            {
                for (int i = 0, iLength = m_ListObj.Count; i < iLength; i++)
                {
                    // Selecting one of the cells returns here and leaves the choice to
                    // OnClickSelect.
                    if (go.Equals(m_ListObj[i]))
                    {
                        return;
                    }
                }

                m_ChatWnd.RefreshPopupsIcon();

                HideUI();
            }
        }

        private void OnClickSelect(GameObject go)
        {
            // The marker sits 2 units above the chosen cell, the same offset ShowUI uses.
            m_Select.localPosition = go.transform.localPosition + new Vector3(0, 2, 0);

            m_ChatWnd.SetSendChannel(int.Parse(go.name));

            m_ChatWnd.RefreshPopupsIcon();

            HideUI();
        }

        public void ShowUI(int nowSelect)
        {
            // Matches against the cell names set in InitOnAwake. If no name matches, the marker
            // stays where it was.
            string strSelect = nowSelect.ToString();
            for (int i = 0, iLength = m_ListObj.Count; i < iLength; i++)
            {
                if (m_ListObj[i].name.Equals(strSelect))
                {
                    m_Select.localPosition = m_ListObj[i].transform.localPosition + new Vector3(0, 2, 0);
                    break;
                }
            }
            cachedGameObject.SetActive(true);
            
        }

        public void HideUI()
        {
            cachedGameObject.SetActive(false);
            // Clears the chat window's open flag so it sees the list as closed.
            m_ChatWnd.isOpenHorn = false;
        }
    }
}
