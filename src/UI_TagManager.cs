/*
 * Manages a row of tab buttons, each paired with a panel. Awake names each clickable object after
 * its list index and subscribes OnSelected. OnSelected parses that name back, selects the tab and
 * raises onChooseHandle. SetSelectedIndex marks one cell as selected and, when m_IsShowPanel is
 * set, shows only that cell's panel. When m_BeginZeroIndex is false, indices seen from outside
 * start at 1 and are shifted down by one internally.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_TagManager : MonoBehaviour {

    public event OnChooseHandle onChooseHandle;
    public delegate void OnChooseHandle(int index);

    //是否显示界面；
    public bool m_IsShowPanel = true;

    //是否是Awake初始化：如果组件时要大于0时，将此属性设置为false
    public bool m_IsAwakeRun = true;

    /// <summary>
    /// 这个属性比较特殊：
    /// 选项是从0值开始，则此属性为true，否则为false;
    /// </summary>
    public bool m_BeginZeroIndex = true;

    [SerializeField]
    private List<TagSet> m_TagArray;

    public List<TagSet> TagArray
    {
        get { return m_TagArray; }
    }

    /// <summary>
    /// 设置某个标签按钮的状态;
    /// </summary>
    /// <param name="index"></param>
    /// <param name="active"></param>
    public void SetTagStatus(int index, bool active)
    {
        int index_ =index;
        // With one-based indices, index 1 maps to list entry 0; out-of-range values are ignored.
        if (!m_BeginZeroIndex)
            index_--;
        if (index_ >= 0 && index_ < m_TagArray.Count)
        {
            m_TagArray[index_].m_Cell.gameObject.SetActive(active);
        }
    }

	public int m_InitIndex = 0;

    void Awake()
    {
        for (int i = 0, max = m_TagArray.Count; i < max; i++)
        {
            // When m_ClickTag is present it takes the clicks instead of m_Unselected, and the name
            // it is given here is what OnSelected parses.
            if(m_TagArray[i].m_Cell.m_ClickTag == null)
            {
                m_TagArray[i].m_Cell.m_Unselected.name = i.ToString();
                UIEventListener.Get(m_TagArray[i].m_Cell.m_Unselected).onClick += OnSelected;
            }
			else
			{
				m_TagArray[i].m_Cell.m_ClickTag.name = i.ToString();
				UIEventListener.Get(m_TagArray[i].m_Cell.m_ClickTag).onClick += OnSelected;
			}
        }
        if (m_IsAwakeRun)
        {
			SetSelectedIndex(m_InitIndex);
        }

    }

    void OnDestroy()
    {
        for (int i = 0, max = m_TagArray.Count; i < max; i++)
        {
            // Removing a handler that was never added does nothing, so m_Unselected can be
            // unsubscribed whether or not it was the one used.
            UIEventListener.Get(m_TagArray[i].m_Cell.m_Unselected).onClick -= OnSelected;
            if (m_TagArray[i].m_Cell.m_ClickTag != null)
                UIEventListener.Get(m_TagArray[i].m_Cell.m_ClickTag).onClick -= OnSelected;
        }
    }

    private void OnSelected(GameObject go)
    {
        int chooseIndex = int.Parse(go.name);
        if (!m_BeginZeroIndex)
            chooseIndex++;
        SetSelectedIndex(chooseIndex);
        if (onChooseHandle != null)
        {
            onChooseHandle(chooseIndex);
        }
    }

    /// <summary>
    /// 设置当前选中项；
    /// (略加判断，如果时从1开始，则index--，进行数据的纠正）
    /// </summary>
    /// <param name="index"></param>
    public void SetSelectedIndex(int index)
    {
        if (!m_BeginZeroIndex)
            index--;
        // A negative index selects the first tab; an index past the end leaves every tab
        // unselected and, when panels are shown, every panel hidden.
        if (index < 0)
            index = 0;
        for (int i = 0, max = m_TagArray.Count; i < max; i++)
        {
            m_TagArray[i].m_Cell.SetSelected(i == index);
            if (m_IsShowPanel)
                m_TagArray[i].m_Panel.SetActive(i == index);
        }
    }

    /// <summary>
    /// Only the cells are cleared; the panels keep their current visibility.
    /// </summary>
    public void SetAllUnSelected()
    {
        for (int i = 0, max = m_TagArray.Count; i < max; i++)
        {
            m_TagArray[i].m_Cell.SetSelected(false);
        }
    }

    [System.Serializable]
    public class TagSet
    {
        public UI_Tag_Cell m_Cell;
        public GameObject m_Panel;



    }
}
