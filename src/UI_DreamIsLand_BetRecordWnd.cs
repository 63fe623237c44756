/*
 * Bet record window that fills itself when ClientDreamIsLand raises OnBetRecordRes. It clones one
 * row per record under m_root, shows a no-records marker for an empty list, and asks the grid to
 * re-lay out. Closing hides the panel and destroys the rows.
 */
using ClientData;
using UnityEngine;
using System.Collections.Generic;
using JallaRa;

public class UI_DreamIsLand_BetRecordWnd : MonoBehaviour
{
    #region data
    [SerializeField]
    private GameObject panel_record;
    [SerializeField]
    private GameObject m_recordItem;

    [SerializeField]
    private GameObject btn_Close;

    [SerializeField]
    private GameObject m_root;
    [SerializeField]
    private GameObject ob_noRecords;
    /// <summary>
    /// Rows created for the last response; set to null after DeleteAll.
    /// </summary>
    List<GameObject> m_AllRecords;
    List<DreamIslandGuessBetResult> m_recordList;

    #endregion data

    // Use this for initialization
    void Start()
    {
        ClientDreamIsLand.Singleton.OnBetRecordRes += OnBetRecordRes;
        UIEventListener.Get(btn_Close).onClick = OnClickClose;
    }

    private void OnDestroy()
    {
        ClientDreamIsLand.Singleton.OnBetRecordRes -= OnBetRecordRes;
    }




    private void OnClickClose(GameObject btn)
    {
        panel_record.SetActive(false);
        DeleteAll();
    }

    /// <summary>
    /// Builds a new row list on each response; repositionNow lets the UIGrid arrange the rows on
    /// its next update.
    /// </summary>
    private void OnBetRecordRes()
    {
        panel_record.SetActive(true);
        m_AllRecords = new List<GameObject>();
        m_recordList = ClientDreamIsLand.BetRecordList;
        foreach (var item in m_recordList)
        {
            GameObject record = CreateNewRecord(item);
            m_AllRecords.Add(record);
        }

        ob_noRecords.SetActive(m_recordList.Count == 0);

        m_root.GetComponent<UIGrid>().repositionNow = true;
    }
    /// <summary>
    /// The clone's scale is reset to one after parenting, because assigning transform.parent keeps
    /// the world transform.
    /// </summary>
    GameObject CreateNewRecord(DreamIslandGuessBetResult result)
    {
        GameObject record;
        record = Object.Instantiate<GameObject>(m_recordItem);
        record.transform.parent = m_root.transform;
        record.transform.localScale = Vector3.one;
        record.GetComponent<DreamIsLand_RecardItem>().InitItem(result);
        record.SetActive(true);
        return record;
    }

    /// <summary>
    /// Expects the list built by OnBetRecordRes; it destroys each row and drops the list.
    /// </summary>
    private void DeleteAll()
    {
        for (int i = 0; i < m_AllRecords.Count; i++)
        {
            Object.Destroy(m_AllRecords[i]);
        }
        m_AllRecords = null;
    }
}
