/*
 * Works like the other login control but reads the PC saved account list. On each enable, the
 * account list control shows only for more than one saved account. The account button just
 * activates the account node.
 */
using UnityEngine;
using Common;
using ClientData;
using JallaRa.Network.Utility;

public class UI_LoginPcCtrl : MonoBehaviour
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
        System.Collections.Generic.List<Account> SavedValues = CSingleton<ClientLogin>.Singleton.GetPcSavedAccountList();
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
