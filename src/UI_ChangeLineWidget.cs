/*
 * A selectable row for one server line, showing its name and a load bar and label computed from
 * the online and limit counts. Clicking it calls OnClick with the row itself, so the owner can
 * read Info and set Selected.
 */
using System;
using UnityEngine;
using JallaRa;

public class UI_ChangeLineWidget : UI_BaseWidget
{
    [SerializeField]
    UIProgressBar m_bar;
    [SerializeField]
    GameObject m_objSelected;
    [SerializeField]
    GameObject m_objUnselected;
    [SerializeField]
    UILabel m_labelName;
    [SerializeField]
    UILabel m_labelState;
    CGameServerInfo m_info;
    public CGameServerInfo Info { get => m_info; }

    /// <summary>
    /// The getter reads the selected object's active flag; the setter shows exactly one of the two
    /// objects.
    /// </summary>
    public bool Selected    {        get        => m_objSelected.activeSelf;        set
        {
            m_objUnselected.SetActive(!value);
            m_objSelected.SetActive(value);
        }}

    void Start()
    {
        UIEventListener.Get(gameObject).onClick = OnClickObj;
    }

    void OnClickObj(GameObject go)
    {
        // With no subscriber the click is ignored.
        OnClick?.Invoke(this);
    }
    
    public void Init(CGameServerInfo info,bool selected)
    {
        m_info = info;
        Item_t_change_line line = Array.Find(Config_t_change_line.Singleton.Array, i => i.f_LineID == info.m_nLine);
        m_labelName.text = line != null ?   line.f_LineName : string.Format(Localization.Get("{0}线"),  info.m_nLine + 1 );
        // Online count over the limit; for example, 30 of 100 gives 0.3, which fills the bar to
        // 30% and falls in the second band below.
        float progress = info.m_nOnlinePlayersNum * 1.0f/ info.m_nLimitNum ;
        m_labelState.text = GetState(progress);
        m_bar.value = progress;
        Selected = selected;
    }
    
    string GetState(float progress)
    {
        // Quarter bands: below 0.25, below 0.5, below 0.75, then everything else, including a full
        // line.
        if (progress < 0.25f)
            return Localization.Get("极速");
        if (progress < 0.5f)
            return Localization.Get("流畅");
        if(progress < 0.75f)
            return Localization.Get("拥堵");
        return Localization.Get("爆满");
    }
    public System.Action<UI_ChangeLineWidget> OnClick;
}
