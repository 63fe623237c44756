/*
 * Draws one courtyard order entry in a list: its task name, up to demandList.Length demanded items
 * with an icon and a held/required count, and a finished marker when the order state is 2.
 * Clicking the entry broadcasts the entry itself on str_RefreshOrderSelectedEffect, so a listener
 * can move the selection effect. Each demand slot is expected to have the icon texture as child 0
 * and the count label as child 1.
 */
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_Courtyard_Order : MonoBehaviour
    {
        public DBHomeOrder orderInfo
        {
            get;
            set;
        }

        public UILabel m_OrderName;
        public GameObject selectedEffect;
        [SerializeField] GameObject btn_Finished;
        public GameObject[] demandList;
        public GameObject demandRoot;
        public GameObject hint;
        public GameObject hint_empty;
        public bool isActive;
        private void Awake()
        {
            UIEventListener.Get(this.gameObject).onClick = OnClickSelf;
        }

        private void OnClickSelf(GameObject go)
        {
            Messenger<UI_Cell_Courtyard_Order>.Broadcast("str_RefreshOrderSelectedEffect", this);
        }
        public void LoadOrderInfo(DBHomeOrder info)
        {
            orderInfo = info;
            btn_Finished.SetActive(info.m_nState == 2);
            m_OrderName.text = Config_t_home_order.Singleton.GetConfig(info.m_nOrderID).f_TaskName;

            var demandItemList = Config_t_home_order.Singleton.GetConfig(info.m_nOrderID).DemandItemList;
            for (int i = 0; i < demandList.Length; i++)
            {
                if (i < demandItemList.Count)
                {
                    demandList[i].SetActive(true);
                    string iconName = Config_t_item.Singleton.GetConfig(demandItemList[i].m_nItemID).f_IconName;
                    uint itemNum = demandItemList[i].m_nCount;
                    uint itemInBag = CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(demandItemList[i].m_nItemID);
                    // The held count gets a different color tag when it is below the requirement.
                    // Counts above 99 are shown as 99+, so holding 120 of 5 reads 99+/5.
                    string numColor = itemNum > itemInBag ? "[dc0606]" : "[565656]";
                    string bagNum = itemInBag > 99 ? "99+" : itemInBag.ToString();

                    demandList[i].transform.GetChild(0).gameObject.GetComponent<UITextureEx>().SetMainTexture("ItemIcon", iconName);
                    // A finished order shows the requirement on both sides, such as 5/5, whatever
                    // the bag holds.
                    if (info.m_nState == 2)
                    {
                        numColor = "[565656]";
                        demandList[i].transform.GetChild(1).gameObject.GetComponent<UILabel>().text = numColor + itemNum + "[-][565656]" + "/" + itemNum + "[-]";
                    }
                    else
                    {
                        demandList[i].transform.GetChild(1).gameObject.GetComponent<UILabel>().text = numColor + bagNum + "[-][565656]" + "/" + itemNum + "[-]";
                    }
                }
                else
                    demandList[i].SetActive(false);
            }
        }
    }
}
