/*
 * Shows one star sign entry in a scrolling list, with its icon, name, lock marker and selected
 * background. Clicks are passed to an IHandler given through Reset. Each frame, ResetPos moves the
 * entry to follow a curve as the list scrolls: a circle of radius r on the left layout, or an arc
 * for y between -640 and 100 on the right layout. ResetLockObj looks up the sign's runtime data by
 * ID to set isOpen and the lock marker.
 */
using ClientData;
using JallaRa.Network.Utility;
using UnityEngine;

public class UI_ConstellationStarSignWidget : UI_BaseWidget
{
    [SerializeField]
    public UISprite m_root;
    [SerializeField]
    private UISprite m_spriteIcon;
    [SerializeField]
    private UILabel m_labelName;
    [SerializeField]
    private GameObject m_objLock;
    [SerializeField]
    private UIGrid m_Grid;
    private UIScrollView m_scroll;
    private Item_t_star_sign m_config;
    private IHandler m_handler;
    private bool m_isOpen;
    public bool isLeft = true;
    /// <summary>
    /// r is the radius of the curve. The right layout overwrites it with 500 on its first ResetPos.
    /// </summary>
    private float r = 460;
    public bool isOpen 
    {
        get 
        {         
            return m_isOpen;
        }
    }

    public Item_t_star_sign Config
    {
        get
        {
            return m_config;
        }
    }

    void Start()
    {
        UIEventListener.Get(m_root.gameObject).onClick = OnClickObj;
        if (isLeft)
        {
            // On the left layout the button is shifted 80 units right once, at start.
            m_root.transform.localPosition = m_root.transform.localPosition + 80 * Vector3.right;
        }
    }

    private void OnClickObj(GameObject go)
    {
        m_handler.OnSelect(this, m_config);
    }

    public interface IHandler
    {
        void OnSelect(UI_ConstellationStarSignWidget self, Item_t_star_sign config);
    }

    public bool isInDanceRoom = false;
    float y;
    float x;
    float PointX = -380;
    public void Reset(UIScrollView scroll, Item_t_star_sign config, IHandler handler, bool isInDanceRoom = false)
    {
        if (config == null)
        {
            // A null config throws at once. m_config must be set before ResetPos and ResetLockObj
            // can use it.
            throw new System.ArgumentNullException("config");
        }

        m_scroll = scroll;
        m_config = config;
        m_handler = handler;
        if (!string.IsNullOrEmpty(config.f_ResourceName))
        {
            m_spriteIcon.spriteName = string.Format("star_icon_{0}", config.f_ResourceName.ToLowerInvariant());
        }
        else
        {
            UnityEngine.Debug.LogError("string.IsNullOrEmpty(config.f_ResourceName)");
        }
        // A boss ID of 0 marks the all-signs entry, which gets a fixed localized name.
        if (m_config.f_BossID == 0)
        {
            m_labelName.text = Localization.Get("全星座");
        }
        else
        {
            m_labelName.text = m_config.f_StarSignName;
        }
        ResetPos();
        // In the dance room the lock state is not refreshed, so isOpen keeps its last value, false
        // by default.
        if (!isInDanceRoom)
        {
            ResetLockObj();
        }
    }

    public void SetSelectedState(bool selected)
    {
        m_root.spriteName = selected ? "btn_bg2" : "purple_button_background";
    }

    private void Update()
    {
        // The position depends on the scroll offset, so it is recomputed every frame.
        ResetPos();
    }

    private void ResetPos()
    {
        if (isLeft)
        {
            // y is the entry's height within the scroll view, made from its own, the grid's and
            // the scroll view's offsets. When |y| is greater than r the square root would be
            // undefined, so the last x is kept.
            y = this.transform.localPosition.y + m_Grid.transform.localPosition.y + m_scroll.transform.localPosition.y;
            if (r * r - y * y < 0)
            {
                return;
            }
            // x lies on a circle centred at PointX. With r = 460 and y = 0, x = 460 - 380 - gridX
            // = 80 - gridX.
            x = Mathf.Sqrt(r * r - y * y) + PointX - m_Grid.transform.localPosition.x;
            this.transform.localPosition = new Vector3(x, this.transform.localPosition.y, this.transform.localPosition.z);
        }
        else
        {
            y = this.transform.localPosition.y + m_scroll.transform.localPosition.y;
            float tmpx = 200;
            r = 500;
            // Outside the band the offset stays at 200. At y = -270 it is 0. At y = -70 it is 500
            // - sqrt(250000 - 40000), about 41.7.
            if (y < 100 && y > -640)
            {
                tmpx = r - Mathf.Sqrt(r * r - (y + 270) * (y + 270));
            }
            // Only the child m_root moves on the right layout, and its y and z are set to 0.
            m_root.transform.localPosition = new Vector3(tmpx, 0);
        }
    }

    ClientStarSignData tempData;
    public void ResetLockObj()
    {
        var allStarSignDatas = CSingleton<ClientStarSign>.Singleton.ListAllSign;
        tempData = null;
        for (int i = 0; i < allStarSignDatas.Count; i++)
        {
            if (allStarSignDatas[i].ID == m_config.f_StarSignID)
            {
                tempData = allStarSignDatas[i];
                break;
            }
        }
        // A sign with no matching runtime data counts as locked.
        m_isOpen = tempData != null && tempData.IsOpen;
        m_objLock.SetActive(!m_isOpen);
    }
}
