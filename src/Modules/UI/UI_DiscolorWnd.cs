/*
 * Lets the player recolor one clothing item on a preview of their own character, paying with a
 * consumable item. OnShowWnd reads the Payload, looks up the item's discolor config, and shows the
 * consumable count. It then builds one area toggle plus one color-editor cell per config channel,
 * and starts a background blur capture and the model load. loadModel dresses the preview, records
 * each channel's starting color into m_originalColor and stores the Discolor handle. After that,
 * toggles pick the edited cell, editor changes repaint the model through ChangleColor, and Save
 * sends every channel's color when any has changed. OnHideWnd releases the icon, preview character
 * and captured background.
 */
using ClientData; using GameHelper = JallaRa.GameHelper;
using NewPlayer;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_DiscolorWnd : UIWndBase
    {
        /// <summary>
        /// Passed in as UIWndData.ExData when the window is opened: the item to recolor and a
        /// callback run after the server accepts the new colors.
        /// </summary>
        public class Payload
        {
            public System.Action synDiscolor;
            public ClientItemData itemData; 
        }

        [SerializeField]
        private UISprite m_SpriteClose;
        [SerializeField]
        private UICharacterTextureCtrl m_CharacterCtrl;
        [SerializeField]
        private UISprite m_SpriteSave;
        [SerializeField]
        GameObject m_CellAreaBtn;
        [SerializeField]
        UIGrid m_AreaGrid;
        [SerializeField]
        GameObject m_CellDisColorItem;
        [SerializeField]
        GameObject m_CellRoot;

        [SerializeField]
        private GameObject m_btnReset;

        [SerializeField]
        UITexture m_TxBG;
        [SerializeField]
        UITexture m_TxIcon;
        [SerializeField]
        UILabel m_LabelCount;

        [SerializeField]
        GameObject[] m_areaNotice;
        private UIPlayer selfCharacter = null;
        /// <summary>
        /// One entry per config channel, in channel order, so each entry's m_index equals its
        /// position in this list.
        /// </summary>
        List<CellDiscolorData> m_CellDisColorItemList = new List<CellDiscolorData>();

        /// <summary>
        /// Starting color of each channel, filled in list order by the loadModel callback. Reset
        /// and the change check in OnSaveClick index it by cell position.
        /// </summary>
        List<Color> m_originalColor = new List<Color>();

        ClientItemData data;

        /// <summary>
        /// Recoloring handle for the preview costume. It stays null until the costume finishes
        /// loading, and ChangleColor ignores edits until then.
        /// </summary>
        Discolor discolor;

        /// <summary>
        /// The cell whose toggle is on. It is set only by OnToggleChange.
        /// </summary>
        CellDiscolorData selectCellDiscolorData = null;

        System.Action synDiscolor;

        Common.MainImageAssetItem m_IconElem;

        Item_t_discolor configDiscolor;

        /// <summary>
        /// Above this many channels, the m_areaNotice objects are shown. For example, a config with
        /// 4 channels shows them, and one with 3 hides them.
        /// </summary>
        const int defualtAreaCount = 3;

        class CellDiscolorData
        {
            public int m_index;
            public DiscolorChannelData m_channelData;
            public UI_Cell_DisColorItem m_discolorItem;
            public UIToggle m_toggle;
            public CellDiscolorData(int index,DiscolorChannelData channelData, UI_Cell_DisColorItem discolorItem, UIToggle toggle)
            {
                m_index = index;
                m_channelData = channelData;
                m_discolorItem = discolorItem;
                m_toggle = toggle;
            }
            public CellDiscolorData(UIToggle toggle, UI_Cell_DisColorItem item)
            { 
                
            }
        }
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_discolor;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(this.m_SpriteClose.cachedGameObject).onClick = this.OnCloseClick;
            UIEventListener.Get(this.m_SpriteSave.cachedGameObject).onClick = this.OnSaveClick;
            UIEventListener.Get(m_btnReset).onClick = this.OnClickReset;

        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Without a payload, data and synDiscolor keep whatever the previous showing left in
            // them.
            if(wndData != null && wndData.ExData != null)
            {
                Payload payload = wndData.ExData as Payload;
                data = payload.itemData;
                synDiscolor = payload.synDiscolor;
            }
            configDiscolor = Config_t_discolor.Singleton.GetConfig(data.ItemID);
            Item_t_item item = Config_t_item.Singleton.GetConfig(configDiscolor.consumeItemId);
            m_IconElem = new Common.MainImageAssetItem("ItemIcon/", item.f_IconName, true, false);
            m_IconElem.Load(() =>
            {
                m_TxIcon.mainTexture = m_IconElem.TexObject;
            });

            // Finds the first bag entry of the consumable. If there is none, the count is taken as
            // 0.
            ClientItemData ticketOne = ClientItem.Singleton.GetFilteredBagOfItem(ItemBagFilter_Props.All).Find((ClientItemData x) => (x.ItemID == configDiscolor.consumeItemId));
            uint myCount = ticketOne != null ? ticketOne.Count : 0;

            // When short, the count text is prefixed with an NGUI color tag. For example, owning 2
            // of 5 shows the tagged "2/5", while owning 5 of 5 shows a plain "5/5".
            if(configDiscolor.consumeItemCount > myCount)
            {
                m_LabelCount.text = "[FF6A6A]" + myCount.ToString() + "/" + configDiscolor.consumeItemCount.ToString();
            }
            else
            {
                m_LabelCount.text = myCount.ToString() + "/" + configDiscolor.consumeItemCount.ToString();
            }

            UICoroutine.uiCoroutine.StartCoroutine(ShowBlurEffect());

            JallaRa.ItemDiscolor itemDiscolor = null;

            JallaRa.Network.Utility.CSingleton<ClientDiscolor>.Singleton.myDiscolorInfo.TryGetValue(data.SingleID, out itemDiscolor);

            if (Config_t_discolor.Singleton.GetConfig(data.ItemID) != null)
            {
                Item_t_discolor item_t_discolor = Config_t_discolor.Singleton.GetConfig(data.ItemID);
                int cellCount = item_t_discolor.ChannelData.Count;
                
                // Each channel gets an area button in the grid and a color editor under
                // m_CellRoot. All editors sit at the same local position, so only the one shown by
                // OnToggleChange is visible.
                for (int i = 0;i < cellCount; i++)
                {
                    GameObject cellAreaChoise = UnityEngine.Object.Instantiate(m_CellAreaBtn);
                    cellAreaChoise.transform.parent = m_AreaGrid.transform;
                    cellAreaChoise.transform.localScale = Vector3.one;
                    // Area names and labels are 1-based, while cell indices stay 0-based.
                    uint areaIndex = (uint)(i + 1);
                    cellAreaChoise.name = areaIndex.ToString();
                    var areaLabel = cellAreaChoise.GetComponentInChildren<UILabel>();
                    if (areaLabel != null)
                    {
                        areaLabel.text = "区域" + areaIndex.ToString();
                    }
                    UIToggle toggleArea = cellAreaChoise.GetComponent<UIToggle>();
                    // The first area starts selected.
                    if (i == 0)
                    {
                        toggleArea.value = true;
                    }
                    cellAreaChoise.SetActive(true);
                    EventDelegate.Add(toggleArea.onChange, OnToggleChange);
                    GameObject cellDiscolor = UnityEngine.Object.Instantiate(m_CellDisColorItem);
                    cellDiscolor.transform.parent = m_CellRoot.transform;
                    cellDiscolor.transform.localScale = Vector3.one;
                    cellDiscolor.transform.localPosition = new Vector3(-205, +40, 0);
                    UI_Cell_DisColorItem discolorItem;
                    cellDiscolor.name = (i + 1).ToString();
                    discolorItem = cellDiscolor.GetComponent<UI_Cell_DisColorItem>();
                    // Color edits in this cell are routed to ChangleColor, which applies them to
                    // the currently selected channel.
                    discolorItem.changleColorBack = ChangleColor;
                    m_CellDisColorItemList.Add(new CellDiscolorData(i,item_t_discolor.ChannelData[i],discolorItem,toggleArea));
                }
                foreach(GameObject obj in m_areaNotice)
                {
                    obj.SetActive(cellCount > defualtAreaCount);
                }
                m_AreaGrid.Reposition();
            }
            // Loaded after the cells exist, because the load callback walks m_CellDisColorItemList
            // to read the original colors.
            UICoroutine.uiCoroutine.StartCoroutine(loadModel());
        }

        private IEnumerator ShowBlurEffect()
        {
            RapidBlurEffect.RenderStart();
            yield return new WaitForEndOfFrame();

            // Waiting for the end of the frame lets the blur render first. The blurred full-screen
            // capture then becomes this window's background texture and is destroyed in OnHideWnd.
            m_TxBG.mainTexture = Common.CommonFunc.CaptureCamera(NGUITools.FindCameraForLayer(gameObject.layer), new Rect(0, 0, Screen.width, Screen.height));
            RapidBlurEffect.RenderEnd();
        }

        /// <summary>
        /// Applies the color to the material and channel of the selected cell. It does nothing
        /// before the costume's Discolor handle exists.
        /// </summary>
        void ChangleColor(Color color)
        {
            if (discolor != null)
            {
                discolor.SetDiscolor(selectCellDiscolorData.m_channelData.materialId, selectCellDiscolorData.m_channelData.channelId, color);
            }
        }

        /// <summary>
        /// Shows the editor of every cell whose toggle is on and hides the rest, recording the on
        /// cell as the selection.
        /// </summary>
        void OnToggleChange()
        {
            foreach (CellDiscolorData item in m_CellDisColorItemList)
            {
                if (item.m_toggle.value)
                {
                    selectCellDiscolorData = item;
                    item.m_discolorItem.Show();
                }
                else
                {
                    item.m_discolorItem.Hide();
                }
            }
            return;
        }

        /// <summary>
        /// Frees what OnShowWnd and loadModel created: the icon asset, the preview character and
        /// its camera, and the captured background texture.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }
            if (selfCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(selfCharacter.number);
                selfCharacter.DestroyRoleCamera();
                GameHelper.HideSelfCharacter(m_CharacterCtrl);
            }
            if (m_TxBG.mainTexture != null)
            {
                UnityEngine.Object.Destroy(m_TxBG.mainTexture);
                m_TxBG.mainTexture = null;
            }
            m_CharacterCtrl.TargetPlayer = null;
        }

        IEnumerator loadModel()
        {
            bool isLoad = false;
            List<ClientItemData> costumeData = null;
            // Splits the currently equipped outfit into individual cloth items used to build the
            // preview character.
            CSingleton<ClientItem>.Singleton.IdolCombinationSplitClothList(CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), ref costumeData);
            Common.AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, costumeData, (NewPlayer.UIPlayer result) =>
            {
                isLoad = true;
                this.selfCharacter = result;
               
                if(data != null)
                {
                   // If the item being recolored is already worn, it is taken off first so that
                   // the discolor-enabled copy replaces it rather than stacking.
                   ClientItemData targetCloth = CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth().Find((ClientItemData x) => { return x.ItemID == data.ItemID; });
                    if(targetCloth != null)
                    {
                        selfCharacter.PutOffOneCostumes(targetCloth, false);
                    }                
                    // Once the costume is on, reads each channel's current color, keeps it as the
                    // original, and seeds the matching editor with it. The handle is stored last,
                    // so ChangleColor only applies edits after the editors have been seeded.
                    selfCharacter.PutOnOneCostumesWithDiscolor(data, (dc)=> {
                        for(int i = 0; i < m_CellDisColorItemList.Count; i++)
                        {
                            Color originalColor = dc.GetColor(m_CellDisColorItemList[i].m_channelData.materialId, m_CellDisColorItemList[i].m_channelData.channelId);
                            m_originalColor.Add(originalColor);
                            m_CellDisColorItemList[i].m_discolorItem.SetData(originalColor);
                        }
                        discolor = dc;
                    },true, false);

                }
                selfCharacter.CreateRoleCamera();
                m_CharacterCtrl.TargetPlayer = this.selfCharacter;
            }, null, false, true, true);
            // Keeps the coroutine alive until ShowUIPlayer reports the character is built.
            while (!isLoad)
            {
                yield return null;
            }
        }

        private void OnCloseClick(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// Saving needs enough of the consumable and at least one channel that differs from its
        /// original color. Otherwise a tip is shown and nothing is sent.
        /// </summary>
        void OnSaveClick(GameObject go)
        { 
            ClientItemData ticketOne = ClientItem.Singleton.GetFilteredBagOfItem(ItemBagFilter_Props.All).Find((ClientItemData x) => (x.ItemID == configDiscolor.consumeItemId));
            
            if(ticketOne == null || ticketOne.Count < configDiscolor.consumeItemCount)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("红曜石不足"));
                return;
            }

            Dictionary<byte, Color> dataDic = new Dictionary<byte, Color>();

            bool flag = false;

            // Every channel is sent, not only the changed ones, keyed by its 0-based index. The
            // flag only decides whether any request is made.
            foreach (CellDiscolorData item in m_CellDisColorItemList)
            {
                if (!ColorEqual(m_originalColor[item.m_index], discolor.GetColor(item.m_channelData.materialId, item.m_channelData.channelId)))
                {
                    flag = true;
                }
                dataDic.Add((byte)item.m_index, item.m_discolorItem.PackColor());
            }
            if (flag)
            {
                // On success, the callback shows a tip, runs the caller's synDiscolor callback,
                // and closes the window.
                CSingleton<ClientDiscolor>.Singleton.UpdateDiscolorData(data.SingleID, dataDic, () => {
                    UIMessageMgr.ShowMessageTips(Localization.Get("染色成功"));
                    synDiscolor();
                    Close();
                });
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("数据未变化，无需保存"));
            }
        }

        /// <summary>
        /// Compares the four components with exact float equality. A color that was changed and
        /// then set back to the same values counts as unchanged.
        /// </summary>
        bool ColorEqual(Color a,Color b)
        {
            if (a.r != b.r)
            {
                return false;
            }
            if (a.g != b.g)
            {
                return false;
            }
            if (a.b != b.b)
            {
                return false;
            }
            if (a.a != b.a)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Puts every editor back to the color recorded when the costume loaded, pairing cells with
        /// m_originalColor by position.
        /// </summary>
        void OnClickReset(GameObject go)
        {
            for(int i = 0; i < m_CellDisColorItemList.Count; i++)
            {
                m_CellDisColorItemList[i].m_discolorItem.SetData(m_originalColor[i]);
            }
        }

    }


}
