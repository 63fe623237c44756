/*
 * Provides the two cell types that the gift panel and the more-gifts window pool. UI_CellGiftItem
 * shows a present's item name, count and icon. It loads the icon asynchronously and keeps the
 * loaded asset, so a reused cell showing the same icon skips the reload. Hide keeps that asset,
 * while HideUI releases it. UI_CellSpecialItem shows one popularity supporter. When the player's
 * details are missing, it subscribes to the shared other-role reply, sends a request and waits for
 * the matching role id before drawing. Both types clone themselves under a parent through their
 * own Instantiate method.
 */
using Common;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

using System;
using System.Linq;
using UnityEngine;

namespace Modules.UI
{
    public class UI_CellGiftItem : MonoBehaviour
    {
        [SerializeField] private UITextureEx m_bg;
        [SerializeField] private UITexture   m_textureIcon;
        [SerializeField] private UILabel     m_labelName;
        [SerializeField] private UILabel     m_labelCount;

        /// <summary>
        /// The icon asset this cell owns; it is destroyed before a replacement is created, in
        /// CleanData and in OnDestroy.
        /// </summary>
        private MainImageAssetItem m_imgAsset;

        private void Awake()
        {
            m_bg.SetMainTexture("CommonTex/", "ItemBG_8");
        }

        /// <summary>
        /// Returns an empty string when the present is null or its f_ItemID has no item config;
        /// otherwise returns the item's name.
        /// </summary>
        public static string GetGiftName(Item_t_present gift)
        {
            if (gift == null)
            {
                return "";
            }

            var itemConfig = Config_t_item.Singleton.GetConfig(gift.f_ItemID);
            if (itemConfig == null)
            {
                return "";
            }

            return itemConfig.f_Name;
        }

        public UI_CellGiftItem Instantiate(Transform parent)
        {
            // Clones this whole object under parent at world origin, then resets the clone's local
            // scale to one whatever the parent's scale is.
            GameObject go = Instantiate(gameObject, Vector3.zero, Quaternion.identity, parent);
            go.transform.localScale = Vector3.one;
            return go.GetComponent<UI_CellGiftItem>();
        }

        /// <summary>
        /// present must be non-null, because its f_Icon is read directly; ShowUI and ShowUISelf
        /// only pass presents found in the config table.
        /// </summary>
        public void ShowAndReset(Item_t_present present, uint count)
        {
            gameObject.SetActive(true);

            m_labelName.text = GetGiftName(present);
            m_labelCount.text = count.ToString();

            // The icon reloads only when there is no texture or the texture's name differs from
            // the present's icon name, so redrawing a reused cell with the same gift keeps its
            // texture.
            if (m_textureIcon.mainTexture == null
                || m_textureIcon.mainTexture.name != present.f_Icon)
            {
                // The previous asset is released before its replacement is created, so the cell
                // never holds two.
                if (m_imgAsset != null)
                {
                    m_imgAsset.Destroy();
                    m_imgAsset = null;
                }

                m_imgAsset = new MainImageAssetItem("ItemIcon/", present.f_Icon);
                // The callback reads the m_imgAsset field when loading finishes, not the instance
                // it was created with.
                m_imgAsset.Load(() => { m_textureIcon.mainTexture = m_imgAsset.TexObject; });
            }
        }

        public void Hide()
        {
            // Only deactivates the cell; the texture and asset stay, so a later show with the same
            // icon needs no load.
            gameObject.SetActive(false);
        }

        void OnDestroy()
        {
            if (m_imgAsset != null)
            {
                m_imgAsset.Destroy();
                m_imgAsset = null;
            }
        }

        public void ShowUI( PresentDB info )
        {
            var g = Array.Find(Config_t_present.Singleton.Array,
                p => p.f_PresentId == info.m_nPresentID);
            // A missing config is logged and the cell is left as it was, neither refreshed nor
            // hidden.
            if (g == null)
            {
                Debug.LogError("This is not a present, id: " + info.m_nPresentID);
            }

            if (g != null)
            {
                ShowAndReset(g, info.m_nCount);   
            }
        }
        
        public void ShowUISelf( CPresentInfo info )
        {
            var g = Array.Find(Config_t_present.Singleton.Array,
                p => p.f_PresentId == info.PresentID);
            // Same lookup as ShowUI, keyed by the local player's present entry.
            if (g == null)
            {
                Debug.LogError("This is not a present, id: " + info.PresentID);
            }

            if (g != null)
            {
                ShowAndReset(g, info.Count);   
            }
        }

        /// <summary>
        /// Deactivates the cell and releases its icon, so a later show loads the icon again.
        /// </summary>
        public void HideUI()
        {
            gameObject.SetActive(false);
            CleanData();
        }

        public void CleanData()
        {
            if (m_imgAsset != null)
            {
                m_imgAsset.Destroy();
                m_imgAsset = null;

                // The texture is cleared only when an asset was held; a texture set without an
                // asset is left in place.
                m_textureIcon.mainTexture = null;
            }
        }
    }

    public class UI_CellSpecialItem : MonoBehaviour
    {
        [SerializeField] private UISprite       m_bg;
        [SerializeField] private UILabel        m_labelRank;
        [SerializeField] private UISprite       m_spriteRank;
        [SerializeField] private UILabel        m_labelFriendExp;
        [SerializeField] private UI_PlayerHead  m_playerHead;

        /// <summary>
        /// The supporter's player details; null until they come from the rank data or a matching
        /// reply, and clicks do nothing while null.
        /// </summary>
        private OtherPlayerInfo m_RoelInfo;
        private uint            m_Ranking;
        private uint            m_popularityValue;
        private uint            m_RoleID;
        /// <summary>
        /// True while this cell is subscribed to the other-role reply, so Show and OnDestroy know
        /// to remove the subscription.
        /// </summary>
        private bool            m_Listening;

        private void Start()
        {
            // Clicks are wired on the cell's own object, and cloned cells run their own Start.
            UIEventListener.Get(gameObject).onClick = OnClickItem;
        }

        public UI_CellSpecialItem Instantiate(Transform parent)
        {
            GameObject go = Instantiate(gameObject, Vector3.zero, Quaternion.identity, parent);
            go.transform.localScale = Vector3.one;
            return go.GetComponent<UI_CellSpecialItem>();
        }

        /// <summary>
        /// Replies for other roles are skipped. The listener is removed on a match (Show and
        /// OnDestroy drop a pending one), because many cells listen on the same message.
        /// </summary>
        private void GetOtherPlayerInfoByIdRes(OtherPlayerInfo otherInfo)
        {
            if (otherInfo.RoleID != m_RoleID)
            {
                return;
            }

            Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", GetOtherPlayerInfoByIdRes);
            m_Listening = false;
            
            m_RoelInfo = otherInfo;
            ShowUI( m_RoelInfo , m_Ranking,m_popularityValue , m_RoleID);
        }
        
        private void OnDestroy()
        {
            if (m_Listening)
            {
                Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", GetOtherPlayerInfoByIdRes);
                m_Listening = false;
            }
        }

        public void Show(PopularityRankData _data)
        {
            // Any pending subscription for the previous data is removed first, so the cell never
            // holds two and stops waiting for the old role.
            if (m_Listening)
            {
                Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", GetOtherPlayerInfoByIdRes);
                m_Listening = false;
            }

            m_RoelInfo = _data._OtherPlayer;
            m_Ranking = _data._Ranking;
            m_popularityValue = _data._PopularityValue ;
            m_RoleID = _data._RoleID;
            
            // Without details, the cell subscribes, sends the request and returns without touching
            // its active state; ShowUI runs only when a reply with this role id arrives.
            if (_data._OtherPlayer == null)
            {
                Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", GetOtherPlayerInfoByIdRes);                
                m_Listening = true;
                CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(_data._RoleID);
                return;
            }

            ShowUI(m_RoelInfo, m_Ranking, m_popularityValue, m_RoleID);
        }

        public void ShowUI(OtherPlayerInfo roelInfo, uint ranking ,uint popularityValue , uint roleID)
        {
            // A hidden-VIP flag shows VIP level 0 instead of the real level.
            m_playerHead.Reset( roelInfo.RoleID, roelInfo.SereverID,
                roelInfo.IsHideVIP == true ? 0 : (int)roelInfo.VipLevel,
                roelInfo.RoleSex,
                roelInfo.Name, roelInfo.Level, roelInfo.HeadFrame);
            m_labelFriendExp.text = popularityValue.ToString();
         
            
            // Only first place gets the highlighted background sprite.
            m_bg.spriteName = (ranking == 1) ? "rank_selected" : "ranking_bottom";

            SetRank(ranking);
        
            gameObject.SetActive(true);
        }
        
        /// <summary>
        /// Ranks 1 to 3 get a medal sprite and a two-color gradient on the label. Any other rank
        /// hides the sprite, turns the gradient off and leaves both colors white.
        /// </summary>
        public void SetRank(uint rank)
        {
            m_labelRank.text = string.Format("[]NO.{0}", rank);
            // Both colors start white and are overwritten only by the hex parses in cases 1 to 3.
            Color topColor, bottomColor = new Color();

            topColor = Color.white;
            bottomColor = Color.white;
                    
            switch (rank)
            {
                case 1:
                    m_spriteRank.spriteName = "s_first";
                    m_spriteRank.MakePixelPerfect();
                    m_labelRank.text = string.Format("NO.{0}", rank);
                    m_labelRank.applyGradient = true;
                    ColorUtility.TryParseHtmlString("#FFF88B", out topColor);
                    ColorUtility.TryParseHtmlString("#BEB121", out bottomColor);
                    break;
                case 2:
                    m_spriteRank.spriteName = "s_second";
                    m_spriteRank.MakePixelPerfect();
                    m_labelRank.text = string.Format("NO.{0}", rank);
                    m_labelRank.applyGradient = true;
                    ColorUtility.TryParseHtmlString("#ffffff", out topColor);
                    ColorUtility.TryParseHtmlString("#93b9cf", out bottomColor);
                    break;
                case 3:
                    m_spriteRank.spriteName = "s_third";
                    m_spriteRank.MakePixelPerfect();
                    m_labelRank.text = string.Format("NO.{0}", rank);
                    m_labelRank.applyGradient = true;
                    ColorUtility.TryParseHtmlString("#cbf8b3", out topColor);
                    ColorUtility.TryParseHtmlString("#7dcb56", out bottomColor);
                    break;
                default:
                    m_spriteRank.cachedGameObject.SetActive(false);
                    m_spriteRank.MakePixelPerfect();
                    m_labelRank.text = string.Format("NO.{0}", rank);
                    m_labelRank.applyGradient = false;
                    break;
            }

            m_labelRank.gradientTop = topColor;
            m_labelRank.gradientBottom = bottomColor;
        }
        
        private void OnClickItem(GameObject btn)
        {
            if (m_RoelInfo == null)
            {
                return;
            }

            // Opens the player board for the role in the stored details, which match m_RoleID once
            // a reply has been applied.
            UI_Chat_PlayerBoardWnd.CreateUI(m_RoelInfo.RoleID, UIFlag.ui_personal_info_new);
        }
    }
}
