/*
 * Shows the saved PC accounts in a recycling scroll list and copies the chosen account's name and
 * password into the login inputs. Start loads the saved list, sizes the wrap content to it and
 * binds OnUpdateItem, which fills each recycled row's label and click handler. Separately, Update
 * polls the centered row every frame; when that row's label changes, it fills the inputs from a
 * fresh lookup in the saved list. The hide button only deactivates the city node.
 */
using ClientData;

namespace Modules.UI
{
    using UnityEngine;
    using System.Collections.Generic;
    using JallaRa.Network.Utility;

    /// <summary>
    ///账号列表
    /// </summary>
    public class UI_AccountList : MonoBehaviour
    {
        [SerializeField]
        private UIWrapContent m_WrapContent;
        [SerializeField]
        private UICenterOnChild m_CenterOnChild = null;

        [SerializeField]
        private UIInput m_InputAccount = null;

        [SerializeField]
        private UIInput m_InputPassword = null;
        [SerializeField]
        private GameObject m_HideBtn = null;
        [SerializeField]
        private GameObject m_CityNode = null;
        /// <summary>
        /// Snapshot of the saved accounts taken once in Start; rows index into it by realIndex.
        /// </summary>
        private List<Account> m_CityNameArray;
        /// <summary>
        /// Label of the last centered row. UpdateCityValue acts only when centering moves to a
        /// different name, so it does not overwrite the user's edits to the inputs every frame.
        /// </summary>
        private string m_LastCenteredName = null;

        void Start()
        {
            m_CityNameArray = ClientLogin.Singleton.GetPcSavedAccountList();
            UIEventListener.Get(m_HideBtn).onClick = ClickHideBtn;
            if (null != m_WrapContent)
            {
                m_WrapContent.minIndex = 0;
                // An empty list gives maxIndex -1, so the range holds no valid index.
                m_WrapContent.maxIndex = m_CityNameArray.Count - 1;
                m_WrapContent.onInitializeItem = OnUpdateItem;
                m_WrapContent.UpdateAllItem(false);
            }

            UpdateCityValue();
        }

        /// <summary>
        /// realIndex is the data index, and rows outside 0..Count-1 are hidden. The click closure
        /// captures itemName and realIndex for this fill, so a recycled row gets its handler
        /// rebound on each refill.
        /// </summary>
        void OnUpdateItem(GameObject go, int index, int realIndex)
        {
            string itemName = "";
            if (m_CityNameArray != null)
            {
                if (realIndex >= 0 && realIndex < m_CityNameArray.Count)
                {
                    if (m_CityNameArray[realIndex] != null)
                    {
                        go.SetActive(true);
                        itemName = m_CityNameArray[realIndex].name;
                        go.GetComponent<UILabel>().text = itemName;
                        go.AddComponent<BoxCollider>();
                        go.AddComponent<UIButtonScale>();
                        UIEventListener.Get(go).onClick = (GameObject obj) => {
                            m_InputAccount.value = itemName;
                            // The password is read from the list at click time, using the captured
                            // index.
                            m_InputPassword.value = m_CityNameArray[realIndex].password;
                        };
                    }
                }
                else {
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
            if (m_CenterOnChild != null && m_CenterOnChild.centeredObject != null)
            {
                UILabel label = m_CenterOnChild.centeredObject.GetComponent<UILabel>();
                if (label != null)
                {
                    if (m_LastCenteredName != label.text)
                    {
                        m_LastCenteredName = label.text;
                        m_InputAccount.value = label.text;
                        // Looks up by label text, so with duplicate names the first matching
                        // account supplies the password. If none matches, the password input keeps
                        // its old value.
                        Account tempAccount = ClientLogin.Singleton.GetPcSavedAccountList().Find(p => p.name == label.text);
                        if(tempAccount != null)
                        {
                            m_InputPassword.value = tempAccount.password;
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
