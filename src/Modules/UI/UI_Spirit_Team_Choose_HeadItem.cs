/*
 * Shows one slot of the spirit team picker: the icon of an owned spirit, or an empty slot with the
 * remove button hidden when given a null ID. Clicking remove broadcasts the spirit's SingleID so a
 * listener elsewhere can take it out of the team.
 */
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Spirit_Team_Choose_HeadItem : MonoBehaviour
    {
        [SerializeField] private UITextureEx m_Icon;

        [SerializeField] private GameObject  m_Btn_Remove;

        private ClientSpiritData             data;

        private void Start()
        {
            UIEventListener.Get(m_Btn_Remove).onClick = OnClickRemove;
        }

        public void SetItem(string singleID)
        {
            if (singleID == null)
            {
                m_Icon.mainTexture = null;
                m_Btn_Remove.SetActive(false);
                return;
            }

            // If the ID is not among owned spirits, data becomes null and the method returns
            // without touching the visuals, so the old icon stays but OnClickRemove will do
            // nothing.
            data = CSingleton<ClientSpirit>.Singleton.GetOwnedSpiritData(singleID);
            if (data == null)
            {
                return;
            }

            m_Icon.SetMainTexture("ItemIcon/", Config_t_spirit.Singleton.GetConfigById(data.ConfigID).f_SpiritResources, true, false, false);
            m_Btn_Remove.SetActive(true);
        }

        private void OnClickRemove(GameObject go)
        {
            if (data == null)
            {
                return;
            }

            Messenger<string>.Broadcast("Str_OnClickRemoveSpiritChooseTeamItem", data.SingleID);
        }
    }
}
