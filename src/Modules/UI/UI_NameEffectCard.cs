/*
 * Shows a card for one name color item: the item's name, its gain path, and a preview label
 * holding the player's role name whose color keeps cycling. Load stores the item id, and
 * CheckLockState picks the locked or unlocked view from the player's item count. In the unlocked
 * view, Stop is shown when the item is the current NameColorItemID and Use is shown otherwise. Use
 * passes the item id to ClientPlayer and flips any sibling card under the same parent back from
 * Stop to Use, while Stop passes 0. The color loop is a coroutine started in OnEnable.
 */
using System.Collections;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using Modules.UI;

namespace Modules.UI
{
    public class UI_NameEffectCard : UI_BaseWidget
    {
        [SerializeField]
        private UITextureEx m_bg;
        [SerializeField]
        private UILabel m_labelName;
        [SerializeField]
        private UILabel m_effectExample;
        [SerializeField]
        private UILabel m_labelUnlock;
        [SerializeField]
        private GameObject btn_tip;
        [SerializeField]
        private GameObject m_objUnlocked;
        [SerializeField]
        private GameObject m_objLocked;
        [SerializeField]
        private GameObject m_buttonUse;
        [SerializeField]
        private GameObject m_buttonStop;
        [SerializeField]
        private GameObject m_objSelected;

        /// <summary>
        /// Item id from Load, used for ownership, the in-use check and the tip window.
        /// </summary>
        private uint itemID;
        /// <summary>
        /// Next color to pick in ChangeColor, cycling from 0 to 5.
        /// </summary>
        private int chageIndex = 0;
        private Color targetColor;

        private void Awake()
        {
            m_bg.SetMainTexture("CommonTex/", "ItemBG_7");
            UIEventListener.Get(gameObject).onClick = onCardClick;
            UIEventListener.Get(m_buttonUse).onClick = onEffectUse;
            UIEventListener.Get(m_buttonStop).onClick = onEffectStop;
            UIEventListener.Get(btn_tip).onClick = onItemTipClick;
        }

        void OnEnable()
        {
            // Deactivating the GameObject stops its coroutines, so each activation starts a new
            // loop.
            StartCoroutine(NameEffect());
        }

        public void Load(uint id)
        {
            itemID = id;
            m_effectExample.text = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName;
            m_objSelected.SetActive(false);
            Item_t_item itemCfg = Config_t_item.Singleton.GetConfig(id);
            string nameStr = itemCfg.f_Name;
            m_labelName.text = Localization.Get(nameStr);

            m_labelUnlock.text = ItemCommonDef.GetItemGainPathString(itemCfg.f_GainPath);
            CheckLockState(id);
        }

        private void CheckLockState(uint id)
        {
            // Owned when any count of the item exists; otherwise only the locked view shows.
            if (CSingleton<ClientItem>.Singleton.GetItemAllCount(id) > 0)
            {
                m_objLocked.SetActive(false);
                m_objUnlocked.SetActive(true);

                // Exactly one of Use and Stop is shown, with Stop for the item currently applied.
                m_buttonUse.SetActive(CSingleton<ClientPlayer>.Singleton.RoleInfo.NameColorItemID != itemID);
                m_buttonStop.SetActive(CSingleton<ClientPlayer>.Singleton.RoleInfo.NameColorItemID == itemID);
            }
            else
            {
                m_objLocked.SetActive(true);
                m_objUnlocked.SetActive(false);
            }
        }

        private void onCardClick(GameObject go)
        {
            // Selection toggles only on unlocked cards.
            if (!m_objLocked.activeSelf)
            {
                m_objSelected.SetActive(!m_objSelected.activeSelf);
            }
        }

        private void onItemTipClick(GameObject go)
        {
            ClientItemData item = ClientItemData.CreateItem(itemID);
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.none, item);
        }


        private void onEffectUse(GameObject go)
        {
            CSingleton<ClientPlayer>.Singleton.OnChangeNameColorChangeState(itemID);
            go.SetActive(false);
            m_buttonStop.SetActive(true);
            // Includes inactive cards and skips this one, so after Use at most this card shows
            // Stop among its siblings.
            foreach (UI_NameEffectCard card in transform.parent.GetComponentsInChildren<UI_NameEffectCard>(true))
            {
                if (card != this && card.m_buttonStop.activeSelf)
                {
                    card.m_buttonStop.SetActive(false);
                    card.m_buttonUse.SetActive(true);
                }
            }
        }

        private void onEffectStop(GameObject go)
        {
            // Stop sends 0 in place of an item id.
            CSingleton<ClientPlayer>.Singleton.OnChangeNameColorChangeState(0);
            go.SetActive(false);
            m_buttonUse.SetActive(true);
        }

        private IEnumerator NameEffect()
        {
            yield return new WaitForSeconds(0.1f);
            ChangeColor();
            Color originColor = m_effectExample.color;
            // setp starts at 0.1 and grows by 0.008 each frame, so each fade takes about 113
            // frames (0.1 + 113 × 0.008 = 1.004). Lerp clamps t at 1, so the label lands exactly
            // on the target before the next one is picked.
            float setp = 0.1f;

            while (true)
            {
                setp += 0.008f;
                m_effectExample.color = Color.Lerp(originColor, targetColor, setp);
                if (setp >= 1f)
                {
                    ChangeColor();
                    // The reached color becomes the start of the next fade. Restarting at 0.1
                    // makes each fade begin with a 10% jump toward the new target.
                    originColor = m_effectExample.color;
                    setp = 0.1f;
                }
                yield return null;
            }
        }

        private void ChangeColor()
        {
            // Targets run red, yellow, green, cyan, blue and magenta, each with 0.3 in its weaker
            // channels, then wrap back to red.
            switch (chageIndex)
            {
                case 0:
                    targetColor = new Color(1f, 0.3f, 0.3f);
                    break;
                case 1:
                    targetColor = new Color(1f, 1f, 0.3f);
                    break;
                case 2:
                    targetColor = new Color(0.3f, 1f, 0.3f);
                    break;
                case 3:
                    targetColor = new Color(0.3f, 1f, 1f);
                    break;
                case 4:
                    targetColor = new Color(0.3f, 0.3f, 1f);
                    break;
                case 5:
                    targetColor = new Color(1f, 0.3f, 1f);
                    break;
            }
            chageIndex++;
            if (chageIndex > 5)
                chageIndex = 0;

        }
    }
}
