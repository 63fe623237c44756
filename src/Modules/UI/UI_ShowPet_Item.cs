/*
 * Shows one owned pet: an icon from the matching pet config row and its localized name. A rename
 * reply message updates the label when its type id matches this slot's pet. Clicking the icon
 * opens the pet window, and the rename button opens the name window with this pet's info.
 */
using UnityEngine;
using Common;
using JallaRa;

namespace Modules.UI
{
    public class UI_ShowPet_Item : MonoBehaviour
    {
        [SerializeField]
        private UITextureEx m_textureIcon = null;

        [SerializeField]
        private UILabel m_labelName = null;

        [SerializeField]
        private GameObject m_btnChangeName = null;

        /// <summary>
        /// Only ever cleared, in Hide; nothing shown here assigns it.
        /// </summary>
        Item_t_home_pet m_item;
        HomePetInfo info;
        private void Awake()
        {
            UIEventListener.Get(m_btnChangeName).onClick = OnClickChangeName;
            UIEventListener.Get(m_textureIcon.cachedGameObject).onClick = OnClickPetItem;
            Common.Messenger.Messenger<string,uint>.AddListener("str_OnChangePetNameRes", PetNameChange);
        }

        private void OnClickPetItem(GameObject go)
        {
            UI_Courtyard_Pet.Create(UIFlag.none);
        }

        public void OnDestroy()
        {
            Common.Messenger.Messenger<string,uint>.RemoveListener("str_OnChangePetNameRes", PetNameChange);
        }

        void PetNameChange(string name,uint id)
        {
            // Matches on pet type id, so every visible slot whose pet has that type takes the new
            // name.
            if(id == info.m_nTypeID)
            {
                m_labelName.text = name;
            }
        }

        public void Init(HomePetInfo petInfo)
        {
            gameObject.SetActive(true);
            info = petInfo;
            uint type = petInfo.m_nTypeID;
            Item_t_home_pet[] itemArray = Config_t_home_pet.Singleton.Array;
            for (int i = 0, imax = itemArray.Length; i < imax; ++i)
            {
                // The loop does not stop at a match, so the last matching config row sets the
                // icon. With no match the previous icon stays.
                if(itemArray[i].f_PetID == type)
                {
                    m_textureIcon.SetMainTexture("ItemIcon/", itemArray[i].f_PetResources);
                }
            }
            // The pet's stored name is passed through Localization.Get before display.
            m_labelName.text = Localization.Get(petInfo.m_strName);
           
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            m_item = null;
        }
        private void OnClickChangeName(GameObject go)
        {
            // Passes the pet info from the most recent Init.
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_setpetname, UIFlag.none, false, info, UIFlag.none);
        }
    }
}
