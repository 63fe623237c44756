/*
 * Window for choosing the star sign boss of the current room. On show it fills the room labels,
 * loads the background, reads the room's boss id and creates one cell per star sign. It then
 * starts a coroutine that builds a preview character wearing that boss's outfit. Cells call
 * ChangeBoss to change the local choice, which refreshes every cell and rebuilds the preview. The
 * OK button sends the choice to the server only if it differs from the room's boss. Hiding the
 * window destroys the cells, the preview character and the background asset.
 */
using System.Collections.Generic;
using UnityEngine;
using Modules.UI;
using Common;
using ClientData;
using NewPlayer;
using JallaRa;

namespace Modules.UI
{
    public class UI_ChangeStarSignWnd : UIWndBase
    {
        [SerializeField]
        private UITexture txBG;

        [SerializeField]
        private GameObject btnClose;
        [SerializeField]
        private GameObject btnOK;
        [SerializeField]
        private GameObject cellPrefab;
        [SerializeField]
        private UIGrid cellGrid;
        [SerializeField]
        private UILabel lblRoomNum;
        [SerializeField]
        private UILabel lblRoomName;

        [SerializeField]
        private UISprite spLock;

        [SerializeField]
        private GameObject roomNameObj;


        [SerializeField]
        private UICharacterTextureCtrl textureCtrl;

        private MainImageAssetItem bgAsset;
        /// <summary>
        /// Preview character created by ShowCurrentBossModel and destroyed before each rebuild and
        /// when the window hides.
        /// </summary>
        private UIPlayer mOtherCharacter;

        /// <summary>
        /// Filled in OnShowWnd and emptied in OnHideWnd, so every show builds fresh cells.
        /// </summary>
        private List<UI_Cell_ChangeStarSignBoss> cellList = new List<UI_Cell_ChangeStarSignBoss>();
        /// <summary>
        /// Locally chosen boss, overwritten from the room on each show and sent to the server only
        /// by the OK button.
        /// </summary>
        private uint currBossID = 1;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_change_star_sign_boss;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(btnOK).onClick = OnClickBtnOK;
            UIEventListener.Get(roomNameObj).onClick = OnClickRoomNameBg;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Keeps the room number, name and lock icon in step when the room's name or password
            // changes while the window is open.
            Common.Messenger.Messenger.AddListener("NotifyRoomNameAndPWd", SetRoomProperty);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Common.Messenger.Messenger.RemoveListener("NotifyRoomNameAndPWd", SetRoomProperty);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            SetRoomProperty();
            bgAsset = new MainImageAssetItem("UI_BG/", "BG_Lobby_Boss", true, false);
            bgAsset.Load(delegate
            {
                txBG.mainTexture = bgAsset.TexObject;
            });
            currBossID = JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.CurrRoomInfo.bossId;
            List<ClientStarSignData> list = JallaRa.Network.Utility.CSingleton<ClientStarSign>.Singleton.ListAllSign;
            Transform t = cellGrid.transform;
            for (int i = 0; i < list.Count; i++)
            {
                GameObject go = GameObject.Instantiate(cellPrefab);
                go.transform.parent = t;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                UI_Cell_ChangeStarSignBoss cell = go.GetComponent<UI_Cell_ChangeStarSignBoss>();
                cell.Show(list[i], this);
                cellList.Add(cell);
            }
            // Repositioning happens after all cells are parented, so the grid lays them all out in
            // one pass.
            cellGrid.Reposition();
            UICoroutine.uiCoroutine.StartCoroutine(ShowCurrentBossModel());
        }

        private System.Collections.IEnumerator ShowCurrentBossModel()
        {
            // Any earlier preview is destroyed first, and one frame passes before the new one is
            // requested.
            if (mOtherCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(mOtherCharacter.number);
                mOtherCharacter = null;
                yield return null;
            }

            UIMessageMgr.ShowMsgWait(true);
            textureCtrl.gameObject.SetActive(false);
            ClientStarSignData cStarSignData = JallaRa.Network.Utility.CSingleton<ClientStarSign>.Singleton.GetStarSignData(currBossID);
            Item_t_star_sign_boss config = Config_t_star_sign_boss.Singleton.GetConfig(cStarSignData.Config.f_BossID);
            List<ClientItemData> itemList = new List<ClientItemData>();
            // The outfit is chosen by the local player's sex. Each piece between '|' characters
            // must parse as a uint, or uint.Parse throws and the coroutine stops there.
            string[] strItems = (JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy ? config.f_BossEquipM : config.f_f_BossEquipF).Split('|');
            for (int i = 0, length = strItems.Length; i < length; i++)
            {
                itemList.Add(ClientItemData.CreateItem(uint.Parse(strItems[i])));
            }

            bool isLoad = false;
            // The preview uses the local player's model id with the boss outfit. isLoad is set by
            // the callback, and the loop below polls it once per frame.
            Common.AppInterface.GUIModule.ShowUIPlayer(JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID,
                itemList, delegate (UIPlayer result)
                {
                    isLoad = true;
                    mOtherCharacter = result;
                    mOtherCharacter.CreateRoleCamera();
                    textureCtrl.TargetPlayer = mOtherCharacter;
                });

            while (!isLoad)
            {
                yield return null;
            }
            // The render texture is shown and the wait indicator closed only after the character
            // exists and is bound to textureCtrl.
            textureCtrl.gameObject.SetActive(true);
            UIMessageMgr.ShowMsgWait(false);
        }


        public override void OnHideWnd()
        {
            base.OnHideWnd();
            for (int i = 0; i < cellList.Count; i++)
            {
                cellList[i].Hide();
                Destroy(cellList[i].gameObject);
            }
            cellList.Clear();

            if (mOtherCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(mOtherCharacter.number);
                mOtherCharacter = null;
            }

            if (bgAsset != null)
            {
                txBG.mainTexture = null;
                bgAsset.Destroy();
                bgAsset = null;
            }
        }

        private void SetRoomProperty()
        {
            // The "D3" format pads the room number to three digits; for example, 7 shows as "007".
            lblRoomNum.text = JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomNum.ToString("D3");
            lblRoomName.text = JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomName;
            string lockSp = JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomHasPwd ? "lock" : "unlock";
            spLock.spriteName = lockSp;
        }

        private void OnClickRoomNameBg(GameObject go)
        {
            // Opens the ui_waite_room window, passing ui_set_roominfo as its argument.
            UIManager.ShowUISync(UIFlag.ui_waite_room, UIFlag.ui_set_roominfo);
        }

        /// <summary>
        /// Cells call this to decide whether they show as chosen.
        /// </summary>
        public bool IsChooseBossID(uint id)
        {
            return currBossID == id;
        }

        public void ChangeBoss(uint id)
        {
            ClientStarSignData vBossInfo = JallaRa.Network.Utility.CSingleton<ClientStarSign>.Singleton.GetStarSignData(id);
            // Ids whose star sign data is missing or not open are ignored. Picking the boss that
            // is already chosen does nothing, which avoids rebuilding the preview.
            if (vBossInfo != null && vBossInfo.IsOpen)
            {
                if (currBossID != id)
                {
                    currBossID = id;
                    for (int i = 0; i < cellList.Count; i++)
                    {
                        cellList[i].CheckChooseState();
                    }
                    UICoroutine.uiCoroutine.StartCoroutine(ShowCurrentBossModel());
                }
            }
        }

        private void OnClickBtnClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        private void OnClickBtnOK(GameObject go)
        {
            // A request is sent only when the choice differs from the room's boss, with the id
            // narrowed to a byte. The window closes either way.
            if (currBossID != JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.CurrRoomInfo.bossId)
            {
                JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.SendMsgChangeRoomStarSignBossID((byte)currBossID);
            }
            OnClickBtnClose(null);
        }

    }
}
