/*
 * Runs the level-up dancer gift purchase window. CreateUI opens it only when ClientActivity holds
 * a non-zero DancerGiftId. OnReadShow looks up that id's config and fills the price labels and the
 * text. It shows either a static picture or a 3D preview of the player wearing the config's
 * equipment, then builds reward cells from the reward list for the player's sex. Buying starts a
 * charge for the config's recharge ID. Any "Activity_DancerGiftRewards" message closes the window
 * through the same path as the hide button, which destroys the preview character and unloads
 * assets.
 */
using ClientData;
using Common;
using Common.Messenger;
using NewPlayer;
using System.Collections;
using System.Collections.Generic;
using UIAnimation;
using UnityEngine;
using UnityEngine.UI;
using JallaRa;
using JallaRa.Network.Utility;
using UYooAsset;

namespace Modules.UI
{
    public class UI_DancerGift : UIWndBase
    {

        [SerializeField] private UITextureEx Bg;
        [SerializeField] private UITextureEx Bg_Dancer;
        [SerializeField] private UITextureEx Bg_Title;

        [SerializeField] private GameObject btn_Buy;
        [SerializeField] private GameObject obj_Arrow;
        [SerializeField] private UILabel lbl_OriginalPrice;
        [SerializeField] private UILabel lbl_CurrentPrice;

        [SerializeField] private GameObject m_BtnHide;
        //档位
        [SerializeField] private UILabel lbl_Level;

        //物品展示
        [SerializeField] private UIScrollView itemView;
        [SerializeField] private UICenterGrid itemCenterGrid;
        [SerializeField] private GameObject Prefab;

        [SerializeField] private UILabel lbl_Tips1;

        [SerializeField] private UICharacterTextureCtrl m_CharacterCtr;
        /// <summary>
        /// Set in the LoadModel callback; when non-null, OnClickHide must destroy it before the
        /// window closes.
        /// </summary>
        private UIPlayer m_SelfCharacter;

        /// <summary>
        /// Cells from every LoadRewards call accumulate here; the second loop in LoadRewards shows
        /// or hides all of them against the latest list.
        /// </summary>
        private List<UI_Cell_SongZi_Item> m_ArryExchangeItem = new List<UI_Cell_SongZi_Item>();
        /// <summary>
        /// Equipment worn by the preview model; refilled from scratch on each LoadModel call.
        /// </summary>
        private List<ClientItemData> m_ListPlayerEquip = new List<ClientItemData>();

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            Bg.SetMainTexture("Activity/Bg/", "bg_pinenut_shop", true, false, true);
            Bg_Title.SetMainTexture("Activity/TextureBg/", "bg_dancer_growth", true, true, false);

            UIEventListener.Get(btn_Buy).onClick = OnClickBuy;

            UIEventListener.Get(m_BtnHide).onClick = OnClickHide;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Paired with the removal in RemoveMessage.
            Messenger<uint>.AddListener("Activity_DancerGiftRewards", ShowGetRewards);

        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint>.RemoveListener("Activity_DancerGiftRewards", ShowGetRewards);
        }

        private void ShowGetRewards(uint arg1)
        {
            // The id argument is ignored, so any reward message closes the window.
            OnClickHide(null);
        }
        private void OnClickBuy(GameObject go)
        {
            // Reads DancerGiftId at click time, not the id passed to ShowGiftInfo when the window
            // opened.
            Item_t_dancer_gift config = Config_t_dancer_gift.Singleton.GetConfig(CSingleton<ClientActivity>.Singleton.DancerGiftId);
            CSingleton<ClientVIP>.Singleton.Charge(config.f_RechargeID);
        }

        public static bool CreateUI()
        {
            // An id of 0 means no gift is pending; the return value tells the caller whether the
            // window was opened.
            if (CSingleton<ClientActivity>.Singleton.DancerGiftId != 0)
            {
                UIManager.ShowUISync(UIFlag.ui_dancer_gift);
                return true;
            }
            return false;
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dancer_gift;
        }

        public override void OnReadShow()
        {
            base.OnReadShow();
            ShowGiftInfo(CSingleton<ClientActivity>.Singleton.DancerGiftId);
        }
     
        private void ShowGiftInfo(uint giftId)
        {
            Item_t_dancer_gift config = Config_t_dancer_gift.Singleton.GetConfig(giftId);
            lbl_Level.text = string.Format(Localization.Get("恭喜你升到{0}级！"), config.f_RoleLevel);
            lbl_OriginalPrice.text = config.f_PriceDiscount;
            // The label is only ever deactivated here; no code in this class reactivates it.
            if (string.IsNullOrEmpty(config.f_PriceDiscount))
            {
                lbl_OriginalPrice.cachedGameObject.SetActive(false);
            }
            lbl_CurrentPrice.text = config.f_PriceDisplay;
            lbl_Tips1.text = config.f_Text;

            // An art type of 0 uses a flat picture; any other value builds a 3D model instead.
            if(config.f_ArtType == 0)
            {
                Bg_Dancer.SetMainTexture("Activity/Bg/", config.f_Picture);
            }
            else
            {
                StartCoroutine(LoadModel(config));
            }
            
            // The male list is parsed first and replaced only for Sex_Type.Girl, so any other sex
            // value gets the male rewards.
            List<RewardItemElem> dropItems = GameHelper.ParseRewardItems(config.f_FinalRewardMale);
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Girl)
            {
                dropItems = GameHelper.ParseRewardItems(config.f_FinalRewardFemale);
            }
            LoadRewards(dropItems);
        }

        private IEnumerator LoadModel(Item_t_dancer_gift config)
        {
            // Cleared first so equipment from an earlier call is not worn again.
            m_ListPlayerEquip.Clear();
            if (config != null)
            {
                List<GameHelper.RewardItem> cfg = GameHelper.ParseRewards(config.f_MaleModel);
                if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Girl)
                {
                    cfg = GameHelper.ParseRewards(config.f_FemaleModel);
                }
                for (int j = 0, cnt = cfg.Count; j < cnt; j++)
                {
                    ClientItemData equip = ClientItemData.CreateItem(cfg[j].ItemID);
                    // Reward entries that are not equipment are dropped, so the model wears only
                    // equipable items.
                    if (equip.IsEquip())
                    {
                        m_ListPlayerEquip.Add(equip);
                    }
                }
            }

            bool isLoad = false;

            byte modelId = CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID;
            // The callback stores the character, gives it a camera, binds it to the texture
            // control, and sets isLoad to release the wait loop below.
            Common.AppInterface.GUIModule.ShowUIPlayer(modelId, m_ListPlayerEquip, (result) =>
            {
                isLoad = true;
                m_SelfCharacter = result;
                m_SelfCharacter.CreateRoleCamera();
                m_CharacterCtr.TargetPlayer = m_SelfCharacter;
            });

            // Polls once per frame; if the callback never fires, the coroutine runs until Unity
            // stops it with this component.
            while(!isLoad)
            {
                yield return null;
            }
        }
        
        private void LoadRewards(List<RewardItemElem> listData)
        {
            for (int i = 0; i < listData.Count; i++)
            {
                // Parented with worldPositionStays false so the cell takes the grid's local space;
                // scale is reset to one on the next line.
                var item = GameObject.Instantiate(this.Prefab, itemCenterGrid.transform, false);
                item.transform.localScale = Vector3.one;
                item.SetActive(true);
                UI_Cell_SongZi_Item compoent1 = item.GetComponent<UI_Cell_SongZi_Item>();
                m_ArryExchangeItem.Add(compoent1);
                compoent1.Show(listData[i]);
            }
            // The grid must be repositioned after all new cells are added so their layout includes
            // the full set.
            itemCenterGrid.GetComponent<UICenterGrid>().Reposition();
            // For example, with 4 rewards and 6 accumulated cells, indices 0–3 are shown with data
            // and indices 4 and 5 are hidden.
            for (int j = 0; j < this.m_ArryExchangeItem.Count; j++)
            {
                if (j >= listData.Count)
                {
                    this.m_ArryExchangeItem[j].Hide();
                }
                else
                {
                    this.m_ArryExchangeItem[j].Show(listData[j]);
                }
            }

            // With 4 or more rewards the arrow appears and content is pinned left for scrolling;
            // with 3 or fewer it is centered and the arrow is hidden.
            if (listData.Count > 3)
            {
                obj_Arrow.SetActive(true);
                itemView.contentPivot = UIWidget.Pivot.Left;
            }
            else
            {
                obj_Arrow.SetActive(false);
                itemView.contentPivot = UIWidget.Pivot.Center;
            }
            itemView.ResetPosition();
        }

        /// <summary>
        /// 点击不显示
        /// </summary>
        /// <param name="go"></param>
        private void OnClickHide(GameObject go)
        {
            // The character is destroyed by its number before the references are cleared, so the
            // texture control never holds a destroyed player.
            if (m_SelfCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_SelfCharacter.number);
                m_CharacterCtr.TargetPlayer = null;
                m_SelfCharacter = null;
            }
            // The window is hidden before the bundle package and unused resources are unloaded.
            UIManager.HideUIWnd(UIID);
            YooAssetLoadAot.Single.UnloadAllAssets(PackageType.AotGameBundle);
            Resources.UnloadUnusedAssets();
        }
    }
}
