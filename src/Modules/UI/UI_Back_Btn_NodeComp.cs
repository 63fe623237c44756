/*
 * Draws one entry of the jump list. InitJumpInfo looks up the jump config by id, shows its name,
 * and shows its icon only when the config names one. It also hides the separator line on the last
 * entry, and a click hands that config back through the stored callback.
 */
using UnityEngine;
using Common.Messenger;

namespace Modules.UI
{
public class UI_Back_Btn_NodeComp: MonoBehaviour
{
    [SerializeField] private UISprite     m_icon;
    [SerializeField] private UILabel      m_jumpNameLabel;
    [SerializeField] private GameObject   m_jumpBtn;
    [SerializeField] private GameObject   m_lineImg;


    private Item_t_jump                          m_jumpConfig;
    private Callback<Item_t_jump>                m_clickBack;
    
    void Start()
    {
        UIEventListener.Get(m_jumpBtn.gameObject).onClick = OnClickJumpBtn;
    }

    public void InitJumpInfo(uint jumpId, Callback<Item_t_jump> back, bool isLastBtn)
    {
        m_clickBack = back;
        // The id is resolved once here, and every later click passes this same config object to
        // the callback.
        m_jumpConfig = Config_t_jump.Singleton.GetConfig(jumpId);
        m_jumpNameLabel.text = m_jumpConfig.f_lfunctionname;
        if (string.IsNullOrEmpty(m_jumpConfig.f_jumpiconflag))
        {
            m_icon.gameObject.SetActive(false);
        }
        else
        {
            m_icon.gameObject.SetActive(true);
            m_icon.spriteName = m_jumpConfig.f_jumpiconflag;
            m_icon.MakePixelPerfect();
        }
        
        m_lineImg.SetActive(!isLastBtn);
    }
    
    private void OnClickJumpBtn(GameObject go)
    {
        // A click before InitJumpInfo does nothing, since no callback has been stored yet.
        if (m_clickBack != null)
        {
            m_clickBack(m_jumpConfig);
        }
    }
    
    
}
}
