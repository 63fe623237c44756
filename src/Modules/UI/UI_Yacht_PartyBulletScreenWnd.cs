/*
 * Shows scrolling party messages ("bullet screen") that arrive from the server, taking each one
 * from a pool of cells kept per prefab type. On show it creates five hidden cells per prefab,
 * notes whether the room is a birthday room and reads the cash-gift currency list. Each
 * notification picks a cell type from the message's cost, fills a BulletScreenData, positions it
 * at a random start point and adds the cell to the moving list. Update moves every active cell
 * left at that cell's own speed. Once a cell's end point passes endPos, the cell goes back to its
 * pool.
 */
using Common.Messenger; using GameHelper = JallaRa.GameHelper;
using ClientData;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Yacht_PartyBulletScreenWnd : UIWndBase
    {
        [SerializeField] UI_Cell_BulletScreen[] bsPrefabs;
        [SerializeField] GameObject prefabRoot;
        [SerializeField] Transform beginPosRoot;
        [SerializeField] Transform endPos;

        BulletScreenExtend extend;
        bool isBirthday;
        /// <summary>
        /// One queue of hidden cells per prefab index. The same int key indexes bsPrefabs when a
        /// pool has to grow.
        /// </summary>
        Dictionary<int, Queue<UI_Cell_BulletScreen>> dicPools = new Dictionary<int, Queue<UI_Cell_BulletScreen>>();
        List<UI_Cell_BulletScreen> listButtle = new List<UI_Cell_BulletScreen>();
        /// <summary>
        /// Holds the cells to retire this frame, so listButtle is not changed while it is being
        /// scanned.
        /// </summary>
        List<UI_Cell_BulletScreen> recycleList = new List<UI_Cell_BulletScreen>();

        public class BulletScreenExtend
        {
            public OtherPlayerInfo player1 = null;
            public OtherPlayerInfo player2 = null;
        }
        public class BulletScreenData
        {
            public uint senderID = 0;
            public string senderName;
            public Sex_Type senderSex;
            public string ownerName1;
            public string ownerName2;
            public string content;
            public int costType = 0;
            public uint cost = 0;
            public bool isBirthday = false;
            public Vector3 beginPos = Vector3.zero;
        }
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_yacht_partybuttlescreen;
        }

        public override void RegisterMessage()
        {
            // RemoveMessage removes the same key and handler, which keeps registration paired.
            Messenger<JallaRa.GameMsg_S2C_NotifyPartyBulletScreen>.AddListener(ClientParty.str_NotifyPartyBulletSceen, OnNotifyBulletScreen);
        }

        public override void RemoveMessage()
        {
            Messenger<JallaRa.GameMsg_S2C_NotifyPartyBulletScreen>.RemoveListener(ClientParty.str_NotifyPartyBulletSceen, OnNotifyBulletScreen);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData != null)
                extend = (BulletScreenExtend)wndData.ExData;
            // A birthday room has a single owner, so notifications in it leave the second owner's
            // name unset.
            isBirthday = JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.Birthday;
            for (int i = 0; i < bsPrefabs.Length; i++)
            {
                // Five cells per prefab are pre-created, and RecycleCell hides each one as it
                // enters the pool.
                for (int x = 0; x < 5; x++)
                {
                    GameObject go = NGUITools.AddChild(prefabRoot, bsPrefabs[i].cachedGameObject);
                    RecycleCell(i, go.GetComponent<UI_Cell_BulletScreen>());
                }
            }
            // The cash-gift string of the first party-room config row supplies the (currency,
            // count) list that GetCostType matches against.
            currencylist = GameHelper.ParseCurrencyItem(Config_t_partyroom.Singleton.Array[0].f_CashGift);
        }

        /// <summary>
        /// Creates a type's queue on first use, and hides the cell before queuing it so pooled
        /// cells are never visible.
        /// </summary>
        void RecycleCell(int type, UI_Cell_BulletScreen cell) {
            if (!dicPools.ContainsKey(type))
                dicPools[type] = new Queue<UI_Cell_BulletScreen>();
            cell.Hide();
            dicPools[type].Enqueue(cell);
        }
        /// <summary>
        /// An empty queue grows the pool with a new instance of that prefab. A type with no queue
        /// returns null.
        /// </summary>
        UI_Cell_BulletScreen GetCell(int type) {
            if (dicPools.ContainsKey(type)) {
                if (dicPools[type].Count > 0)
                    return dicPools[type].Dequeue();
                else
                    return NGUITools.AddChild(prefabRoot, bsPrefabs[type].cachedGameObject).GetComponent<UI_Cell_BulletScreen>();
            }else
                return null;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        private void Update()
        {
            for (int i = 0; i < listButtle.Count; i++) {
                // Compares the world x of the cell's end point with endPos, so a cell is recycled
                // only after it has fully passed the left edge.
                if (listButtle[i].EndPos.x < endPos.position.x)
                    recycleList.Add(listButtle[i]);
            }
            if (recycleList.Count > 0) {
                for (int i = 0; i < recycleList.Count; i++) {
                    listButtle.Remove(recycleList[i]);
                    RecycleCell((int)recycleList[i].bsType, recycleList[i]);
                }
                recycleList.Clear();
            }
            for (int i = 0; i < listButtle.Count; i++)
                listButtle[i].cachedTransform.Translate(Vector3.left * Time.deltaTime * listButtle[i].Speed, Space.Self);
        }

        Vector3 GetBeginPosition() {
            // Random.Range with int arguments excludes the upper bound, so any child of
            // beginPosRoot can be chosen.
            int x = Random.Range(0, beginPosRoot.childCount);
            return beginPosRoot.GetChild(x).position;
        }

        void OnNotifyBulletScreen(JallaRa.GameMsg_S2C_NotifyPartyBulletScreen msg) {
            // The cost type picks both the prefab pool and the cell style.
            int type = GetCostType((MallCurrencyType)msg.m_nType, msg.m_nCost);
            BulletScreenData data = new BulletScreenData();
            data.senderID = msg.m_nSenderID;
            data.senderName = msg.m_strSenderName;
            data.senderSex = (Sex_Type)msg.m_nSex;
            data.isBirthday = isBirthday;
            data.ownerName1 = extend.player1.Name;
            if(!isBirthday)
                data.ownerName2 = extend.player2.Name;
            data.content = msg.m_strContent;
            data.costType = msg.m_nType;
            data.cost = msg.m_nCost;
            data.beginPos = GetBeginPosition();
            var cell = GetCell(type);
            cell.OnShow(data);
            listButtle.Add(cell);
        }
        List<CurrencyItem> currencylist;
        /// <summary>
        /// A cost of 0 gives type 0. Otherwise the result is the position of the matching (count,
        /// currency) entry plus one, so a match at index 1 gives type 2. No match also falls back
        /// to 0.
        /// </summary>
        int GetCostType(MallCurrencyType type, uint cost) {
            if (cost == 0)
                return 0;
            for (int x = 0; x < currencylist.Count; x++) {
                if (cost == currencylist[x].count && type == currencylist[x].currencyType)
                    return x + 1;
            }
            return 0;
        }
    }
}
