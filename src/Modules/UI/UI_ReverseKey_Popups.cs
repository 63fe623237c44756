/*
 * Dropdown for choosing a reverse-key count from 1 to 6. Awake builds one labelled item per count,
 * names each item after its count and stacks them vertically. Awake also reads the starting value
 * from the current room info. Opening the dropdown moves a marker onto the current choice and
 * listens to UICamera.onSelect. Choosing a different item, or selecting anything outside the list,
 * closes it again and removes the listener.
 */
using UnityEngine;
using System.Collections.Generic;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_ReverseKey_Popups : MonoBehaviour
    {
        [SerializeField]
        GameObject popupsPanel;

        public GameObject btnShowPopups;

        [SerializeField]
        UILabel lblChoosed;

        [SerializeField]
        private GameObject m_Prefab;

        [SerializeField]
        private GameObject m_CellParent;

        [SerializeField]
        private float m_OffsetY = 30.0f;

        [SerializeField]
        private Transform m_Select;

        [SerializeField]
        UISprite m_SpriteBG;

        List<GameObject> m_listObj = new List<GameObject>();

        /// <summary>
        /// Current count, from 1 to 6. Item names are parsed back into this value.
        /// </summary>
        int nowSelect = 1;

        public int ChoosedLvl { get { return nowSelect; } }

        void Awake()
        {
            List<string> selectList = new List<string>();
            string str = Localization.Get("{0}个反键");
            // Builds labels for counts 1 to 6, so selectList[i] holds the text for count i + 1.
            for (int i = 1; i<7; i++)
            {
                selectList.Add(string.Format(str, i));
            }
      
            int _index = 0;
            // Walks the list backwards, so the item for count 6 sits at y = 0 and count 1 at the
            // top. With m_OffsetY 30, count 1 ends up at y = 150.
            for (int i = selectList.Count - 1; i >= 0; i--)
            {
                GameObject _item = NGUITools.AddChild(m_CellParent, m_Prefab);
                UILabel lblBtn = _item.GetComponent<UILabel>();
                lblBtn.text = selectList[i];
                // The item's name carries its count. OnClickSelect and OnClickShowPopups both
                // depend on this.
                _item.name = (i + 1).ToString();
                UIEventListener.Get(_item).onClick = OnClickSelect;
                m_listObj.Add(_item);
                _item.transform.localPosition = new Vector3(0, _index * m_OffsetY, 0);
                _item.SetActive(true);
                _index++;
            }

            popupsPanel.SetActive(false);
            // Stretches the background by the spacing between the first and last item: 5 × 30 =
            // 150 units with the default offset.
            m_SpriteBG.height += (int)((selectList.Count - 1) * m_OffsetY);
            UIEventListener.Get(btnShowPopups).onClick = this.OnClickShowPopups;

            // The starting value comes from the current room, so the label matches the room's
            // reverse-key setting.
            nowSelect = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.reverseKeyCount;
            lblChoosed.text = string.Format(str, nowSelect);
        }

        void OnClickSelect(GameObject go)
        {
            int select = int.Parse(go.name);
            // Clicking the item that is already chosen changes nothing and leaves the popup open.
            if (select != nowSelect)
            {
                nowSelect = select;
                // The marker sits 2 units above the chosen item, the same offset that
                // OnClickShowPopups uses.
                m_Select.localPosition = go.transform.localPosition + new Vector3(0, 2f, 0f);

                HideUI();
                lblChoosed.text = string.Format(Localization.Get("{0}个反键"), nowSelect);
            }
        }

        public void OnClickShowPopups(GameObject go)
        {
            string select = nowSelect.ToString();
            for (int i = 0, length = m_listObj.Count; i < length; ++i)
            {
                if (m_listObj[i].name.Equals(select))
                {
                    m_Select.localPosition = m_listObj[i].transform.localPosition + new Vector3(0, 2f, 0f);
                    break;
                }
            }

            popupsPanel.SetActive(true);
            // Subscribes to global selection events while the popup is open. HideUI removes this
            // handler again.
            UICamera.onSelect += CameraOnSelect;
        }

        public void HideUI()
        {
            popupsPanel.SetActive(false);
            UICamera.onSelect -= CameraOnSelect;
        }

        /// <summary>
        /// Any selection that is not one of the list items closes the popup. Selecting an item
        /// returns early and leaves it to OnClickSelect.
        /// </summary>
        void CameraOnSelect(GameObject go, bool isSelect)
        {
            if (isSelect)
            {
                for (int i = 0, length = m_listObj.Count; i < length; ++i)
                {
                    if (go.Equals(m_listObj[i]))
                    {
                        return;
                    }
                }
                HideUI();
            }
        }
    }
}
