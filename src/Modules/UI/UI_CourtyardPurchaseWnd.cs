/*
 * Shows the courtyard purchase shop as a recycled list of rows fed from the courtyard client's NPC
 * shop data collection. Awake builds the row cells once and wires the wrap helper to fill each
 * visible cell by index. It also subscribes to the shop-info and item-purchase messages, and both
 * only call RefreshView. Start acts only while the player state is SelfOutRoom: once the purchase
 * level is reached it requests shop info from the server, otherwise it shows the unlock-level
 * label. The shop manager window clears and refreshes this list whenever the purchase category
 * changes.
 */
using System.Collections.Generic;

using Common.Messenger;

using UnityEngine;



namespace Modules.UI

{

    //家园采购

    public class UI_CourtyardPurchaseWnd : MonoBehaviour

    {

        [SerializeField] private UIWrapContentHelper m_WrapContentHelp;

        [SerializeField] private GameObject m_PrefabCell;

        [SerializeField] private GameObject m_Arror;

        [SerializeField] private UILabel m_LblUnlock;

        private bool checkUnlock;



        private List<UI_Cell_Coutryard_PurchaseRow> _listRow;

        /// <summary>
        /// Fetched once in Awake. OnInitializeItem and RefreshView read it on every call.
        /// </summary>
        CourtyardShopDataColl m_NPCShopDataColl;

        void Awake()

        {

            Messenger.AddListener(EGUIEvent.OnPurchaseShopInfoRes.ToString(), OnPurchaseShopInfoRes);

            Messenger.AddListener(EGUIEvent.OnPurchaseShopItemRes.ToString(), OnPurchaseShopItemRes);



            _listRow = new List<UI_Cell_Coutryard_PurchaseRow>();
            m_NPCShopDataColl = ClientData.ClientCourtyard.Singleton.GetNPCShopDataColl();



            m_WrapContentHelp.onInitItem = OnInitializeItem;

            InitWrapContent();

        }



        private void OnDestroy()
        {
            Messenger.RemoveListener(EGUIEvent.OnPurchaseShopInfoRes.ToString(), OnPurchaseShopInfoRes);

            Messenger.RemoveListener(EGUIEvent.OnPurchaseShopItemRes.ToString(), OnPurchaseShopItemRes);
        }



        void Start()

        {
            if (ClientData.ClientCourtyard.Singleton.selfState == ClientData.eCourtyardRoomState.SelfOutRoom)
            {

                checkUnlock = ClientData.ClientCourtyard.Singleton.CheckPurchaseLevel();

                m_LblUnlock.gameObject.SetActive(!checkUnlock);

                m_WrapContentHelp.gameObject.SetActive(checkUnlock);



                if (checkUnlock)

                    ClientData.ClientCourtyard.Singleton.SendGetHomePurchaseShopInfo();



                else

                {
                    RefreshView();

                    m_LblUnlock.text = string.Format(Localization.Get("家园{0}级解锁"), ClientData.ClientCourtyard.Singleton.PurchaseLevel);

                }

            }

        }



        private void InitWrapContent()

        {

            // The WasInitPrefab guard stops cells from being prepared a second time when the
            // helper is already set up.
            if (!m_WrapContentHelp.WasInitPrefab)

            {

                var listObj = m_WrapContentHelp.PrepareCell(m_PrefabCell);

                // OnInitializeItem indexes _listRow by wrapIndex, so this list must keep the
                // prepared cells' order. Cells without the row script are skipped, and that would
                // shift the indices.
                for (int i = 0, len = listObj.Count; i < len; i++)

                {

                    listObj[i].SetActive(true);

                    var script = listObj[i].GetComponent<UI_Cell_Coutryard_PurchaseRow>();

                    if (script)

                    {

                        _listRow.Add(script);

                    }

                }

            }

        }

        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            _listRow[wrapIndex].InitData(minIndex, maxIndex, m_NPCShopDataColl);

        }



        public void ViewClear()

        {

            for (int i = 0, len = _listRow.Count; i < len; i++)

            {

                _listRow[i].HideAllItem();

            }

        }



        public void RefreshView()

        {            

            // The arrow shows only when the shop is unlocked and the collection holds more than
            // six entries.
            m_Arror.SetActive(checkUnlock && m_NPCShopDataColl.count > 6);

            m_WrapContentHelp.SetItemRange(m_NPCShopDataColl.count);

            m_WrapContentHelp.ResetPanelAndClildPos();

        }



        private void OnPurchaseShopInfoRes()
        {
            RefreshView();
        }

        private void OnPurchaseShopItemRes()
        {
            RefreshView();
        }



    }

}
