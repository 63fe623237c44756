/*
 * Each time it is enabled, shows the account list control only when the saved account list has
 * more than one entry, and hides it for null, empty or one. The account button only activates the
 * account node, and nothing here hides it again.
 */
using UnityEngine;
using Common;
using ClientData;
using JallaRa.Network.Utility;

public class UI_LoginCtrl : MonoBehaviour
{
    public GameObject m_CountList;
    [SerializeField]
    GameObject m_ButtonAccount;
    [SerializeField]
    GameObject m_NodeAccount;

    void Awake()
    {
        UIEventListener.Get(m_ButtonAccount).onClick = OnClickButtonAccount;
    }

    void OnClickButtonAccount(GameObject _go)
    {
        m_NodeAccount.SetActive(true);
    }


    void OnEnable()
    {
        System.Collections.Generic.List<Account> SavedValues = CSingleton<ClientLogin>.Singleton.GetSavedAccountList();
        if (SavedValues != null && SavedValues.Count > 1)
        {
            m_CountList.SetActive(true);
        }
        else
        {
            m_CountList.SetActive(false);
        }
    }

}
