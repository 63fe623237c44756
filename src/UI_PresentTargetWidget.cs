/*
 * Friend entry in a present-target list, with a sex-coloured name and a background shown when
 * selected. Clicks on the name label call the callback given to Reset, so Reset must run first.
 */
using System;
using UnityEngine;
using ClientData;
using Common;
using JallaRa.Network.Utility;

public class UI_PresentTargetWidget : MonoBehaviour
{
    [SerializeField]
    private UILabel m_labelName;
    [SerializeField]
    private GameObject m_bg;

    static Color32 GirlColor = new Color32(255, 70, 144, 255);
    static Color32 BoyColor = Color.black;

    FriendInfo m_data;
    System.Action<UI_PresentTargetWidget> m_onClick;

    /// <summary>
    /// Clones the object under parent with unit scale and zero local position.
    /// </summary>
    public static UI_PresentTargetWidget Instantiate(GameObject obj, Transform parent)
    {
        GameObject go = GameObject.Instantiate(obj);
        go.transform.parent = parent;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        return go.GetComponent<UI_PresentTargetWidget>();
    }

    /// <summary>
    /// Male names are black, and any other sex gets the pink GirlColor.
    /// </summary>
    public static void ResetNameLabel(UILabel label, string name, Sex_Type sex)
    {
        label.text = string.Format("{0}", name);
        label.color = sex == Sex_Type.ST_Male ? BoyColor : GirlColor;
    }

    void Start()
    {
        UIEventListener.Get(m_labelName.gameObject).onClick = OnClickObj;
    }

    public void Reset(FriendInfo data, bool selected, System.Action<UI_PresentTargetWidget> onClick)
    {
        m_data = data;
        m_onClick = onClick;
        ResetNameLabel(m_labelName, data.Name, data.Sex);
        // The background object marks the selected entry.
        m_bg.SetActive(selected);
    }
    void OnClickObj(GameObject go)
    {
        m_onClick(this);
    }
    public FriendInfo Data
    {
        get { return m_data; }
    }
}
