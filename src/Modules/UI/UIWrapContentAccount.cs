/*
 * Lists saved login accounts in an NGUI wrap list and keeps the account and password inputs in
 * step with whichever entry is centered. `Start` binds the list to the saved accounts, and
 * `Update` polls the centered child every frame. The inputs are written only when the centered
 * label changes. The hide button deactivates the account node.
 */
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;
using JallaRa;

namespace Modules.UI
{
    public class UIWrapContentAccount : MonoBehaviour
    {
        [SerializeField]
        UIWrapContent m_WrapContent;
        [SerializeField]
        UICenterOnChild m_CenterOnChild;

        [SerializeField]
        UIInput m_InputAccount;
        [SerializeField]
        UIInput m_InputPassword;
        [SerializeField]
        GameObject m_HideBtn;

        [SerializeField]
        GameObject m_CityNode;

        private List<Account> m_CityNameArray;
        /// <summary>
        /// Last centered label text; compared each frame so the inputs are overwritten only when
        /// the centered entry changes, not on every `Update`.
        /// </summary>
        private string m_LastCenteredName = null;

        // Use this for initialization
        void Start()
        {
            m_CityNameArray = JallaRa.Network.Utility.CSingleton<ClientLogin>.Singleton.GetSavedAccountList();
            UIEventListener.Get(m_HideBtn).onClick = ClickHideBtn;

            if (null != m_WrapContent)
            {
                m_WrapContent.minIndex = 0;
                // NGUI's wrap index range is 0 to Count - 1, the list index that OnUpdateItem
                // reads, so item 0 is shown at the first slot.
                m_WrapContent.maxIndex = m_CityNameArray.Count - 1;
                m_WrapContent.onInitializeItem = OnUpdateItem;
                m_WrapContent.UpdateAllItem();
            }

            // Fills the inputs once before the first `Update`.
            UpdateCityValue();
        }

        void OnUpdateItem(GameObject go, int index, int realIndex)
        {
            // NGUI's realIndex is the list index. Out-of-range indices hide the item.
            string strData = "";
            if (m_CityNameArray != null)
            {
                if (realIndex >= 0 && realIndex < m_CityNameArray.Count)
                {
                    if (m_CityNameArray[realIndex] != null)
                    {
                        go.SetActive(true);

                        strData = m_CityNameArray[realIndex].name;
                        go.GetComponent<UILabel>().text = strData;
                        // An account with an empty name gets its item hidden again; a null entry
                        // inside the range leaves the item as it was.
                        go.SetActive(!string.IsNullOrEmpty(strData));

                        Debug.Log("text:" + strData + ", gameobject:" + go.name);
                    }
                }
                else
                {
                    go.SetActive(false);
                }
            }
        }

        void Update()
        {
            UpdateCityValue();
        }

        private void UpdateCityValue()
        {
            if (null != m_CenterOnChild && null != m_CenterOnChild.centeredObject)
            {
                UILabel label = m_CenterOnChild.centeredObject.GetComponent<UILabel>();
                if (null != label)
                {
                    if (m_LastCenteredName != label.text)
                    {
                        m_LastCenteredName = label.text;
                        m_InputAccount.value = label.text;
                        // Looks up the password again in a fresh saved list by name; the first
                        // account with that name wins. When none is found, the password input
                        // keeps its old value.
                        Account find = CSingleton<ClientLogin>.Singleton.GetSavedAccountList().Find(p => p.name == label.text);
                        if (find != null)
                        {
                            m_InputPassword.value = find.password;
                        }
                    }
                }
            }
        }

        private void ClickHideBtn(GameObject go)
        {
            m_CityNode.SetActive(false);
        }
    }
}
