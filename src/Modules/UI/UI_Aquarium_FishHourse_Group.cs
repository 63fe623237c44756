/*
 * Holds one row of fish cards: the window hides every card, then shows and fills slots by index,
 * so items needs a slot for each index passed.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Aquarium_FishHourse_Group : MonoBehaviour
    {
        [SerializeField]
        private UI_Aquarium_FishHourse_Item[] items = new UI_Aquarium_FishHourse_Item[0];

        public void CloseAllItem()
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].gameObject.SetActive(false);
            }
        }

        public void ShowItem(int cur, uint id, IFishHourse inter)
        {
            items[cur].gameObject.SetActive(true);
            items[cur].Init(id, inter);
        }
    }
}
