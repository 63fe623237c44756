/*
 * Workshop panel that, each time it is enabled, shows its unlocked content or an unlock-level
 * label based on the workshop level check. Its button opens the magic shop window on the synthesis
 * tab with the return flag set.
 */
using UnityEngine;



namespace Modules.UI

{

    /// <summary>

    /// 家园合成

    /// </summary>

    public class UI_CourtyardSynthesisWnd : MonoBehaviour

    {

        [SerializeField] private GameObject m_BtnSynthesis;

        [SerializeField] private UILabel m_LblUnlock;

        [SerializeField] private GameObject m_Unlock;



        void Awake()

        {

            UIEventListener.Get(m_BtnSynthesis).onClick = OnClickSynthesis;

        }



        void OnEnable()

        {

            bool check = ClientData.ClientCourtyard.Singleton.CheckWorkshopLevel();

            m_Unlock.SetActive(check);

            m_LblUnlock.text = check ? "" : string.Format(Localization.Get("家园{0}级解锁"), ClientData.ClientCourtyard.Singleton.WorkshopLevel);

        }



        private void OnClickSynthesis(GameObject go)
        {
            // Opens with no item selected and passes the shop manager flag along with the
            // synthesis entry data.
            UI_MagicShopWnd.CreateWnd(new ClientData.SynthesisEnter() { itemData = null, tagType = ClientData.TagType.Synthesis, filterMain = ClientData.ItemBagFilter_Main.Discolor, m_Return=true }, UIFlag.none, UIFlag.ui_courtyard_shop_manager);

        }

    }

}
