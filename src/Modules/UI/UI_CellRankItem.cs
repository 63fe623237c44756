/*
 * Shows one row of the star light ranking and lets the player select it. InitInfo takes a
 * StarLightRankItemData and fills the experience text, name, VIP badge, rank number with its
 * gradient, top-three icon, head photo and frame, then syncs the selection highlight. The selected
 * flag lives on the shared data object, so ClickPlayInfo sets it there, refreshes the highlight
 * and requests that player's details asynchronously. The frame texture asset is owned by the row:
 * it is released before each reload and when the row is destroyed.
 */
using ClientData;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_CellRankItem : MonoBehaviour {
        [SerializeField] private UILabel m_LabelExp;
        [SerializeField] private UISprite m_SpriteRankIcon;
        [SerializeField] private UILabel m_LabelRank;
        [SerializeField] private UILabel m_LabelName;
        [SerializeField] private GameObject m_BtnPlayInfo;
        [SerializeField] private UITexture m_TxHead;
        [SerializeField] private UITexture m_TxFrame;
        [SerializeField] private UI_StarLightRaningCtrl m_RankCtrl;
        [SerializeField] private UISprite m_SpriteSelected;

        private UI_VIPIcon m_vipIcon;

        private UI_VIPIcon otherVipIcon;

        private StarLightRankItemData m_RankInfo;

        private void Start() {
            UIEventListener.Get(m_BtnPlayInfo).onClick = ClickPlayInfo;
        }

        /// <summary>
        /// Relies on InitInfo having set m_RankInfo. An already selected row returns early, so
        /// repeat clicks send no further request.
        /// </summary>
        public void ClickPlayInfo(GameObject go) {
            if (m_RankInfo.isSelected) return;
            m_RankInfo.isSelected = true;
            RefreshState();
            CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(m_RankInfo.rowInfo.m_nRoleID);
        }

        MainImageAssetItem frameAsset;

        public void InitInfo(StarLightRankItemData rankInfo) {
            if (rankInfo != null) {
                m_RankInfo = rankInfo;
                m_LabelExp.text = string.Format(Localization.Get("星光经验:{0}"), rankInfo.rowInfo.m_nValue);
                m_LabelName.text = rankInfo.rowInfo.m_strName;
                SetVip(rankInfo.rowInfo, ref m_vipIcon, m_LabelName.cachedTransform);
                SetRankVal(rankInfo.rowInfo.m_nRank, m_LabelRank);
                SetRankIcon(rankInfo.rowInfo.m_nRank);
                SetPhoto(rankInfo.rowInfo);
                RefreshState();
                this.gameObject.SetActive(true);
            } else {
                Debug.LogError("rankInfo == null");
            }
        }

        /// <summary>
        /// vipIcon is passed by ref so a newly created badge is stored back into the caller's field
        /// and reused on later calls. With no VIP level, or with the VIP hidden, an existing badge
        /// is set to level 0 rather than removed.
        /// </summary>
        private void SetVip(CStarAvenueRankRow info, ref UI_VIPIcon vipIcon, Transform parentTran) {
            if (info.m_nVipLev > 0 && !info.m_bHideVIP) {
                if (vipIcon == null) {
                    vipIcon = UI_VIPIcon.AddNewVipIcon((int)info.m_nVipLev, parentTran, new Vector3(-30, 0, 0), 0.8f, true);
                } else {
                    vipIcon.SetVipLevel((int)info.m_nVipLev);
                }
            } else {
                if (vipIcon != null) {
                    vipIcon.SetVipLevel(0);
                }
            }
        }

        /// <summary>
        /// Ranks 1 to 3 get their own gradient pairs, and every other rank uses the same color at
        /// top and bottom. The text is "NO." plus the rank, for example "NO.7".
        /// </summary>
        private void SetRankVal(uint rank, UILabel lbl) {
            lbl.fontSize = ClientActivity.commonRankSize;

            if (rank == 1) {
                lbl.gradientTop = GameHelper.HexToColor("#fff88b");
                lbl.gradientBottom = GameHelper.HexToColor("#beb121");
            } else if (rank == 2) {
                lbl.gradientTop = GameHelper.HexToColor("#ffffff");
                lbl.gradientBottom = GameHelper.HexToColor("#93b9cf");
            } else if (rank == 3) {
                lbl.gradientTop = GameHelper.HexToColor("#cbf8b3");
                lbl.gradientBottom = GameHelper.HexToColor("#7dcb56");
            } else {
                lbl.gradientTop = GameHelper.HexToColor("#ffffff");
                lbl.gradientBottom = GameHelper.HexToColor("#ffffff");
            }

            lbl.text = string.Format("{0}{1}", "NO.", rank);
        }

        /// <summary>
        /// The icon is activated first and turned off again in the default case, so ranks past 3
        /// never keep an icon from an earlier rank.
        /// </summary>
        private void SetRankIcon(uint rank) {
            m_SpriteRankIcon.gameObject.SetActive(true);

            switch (rank) {
                case 1:
                m_SpriteRankIcon.spriteName = "first";
                break;

                case 2:
                m_SpriteRankIcon.spriteName = "second_place";
                break;

                case 3:
                m_SpriteRankIcon.spriteName = "third";
                break;

                default:
                m_SpriteRankIcon.gameObject.SetActive(false);
                break;
            }
        }

        private void SetPhoto(CStarAvenueRankRow data) {
            if (m_RankInfo != null) {
                // The head texture is set in the callback, whenever the load completes.
                Common.PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, data.m_nRoleID, (ClientData.Sex_Type)data.m_nSex, (_data) => {
                    m_TxHead.mainTexture = _data.texture;
                });

                // Releases the previous frame asset before a new one replaces the field, so a
                // reused row does not keep the old one.
                ClearIconAsset();
                string playerFrameName = ItemCommonDef.GetPlayerFrameName(data.m_nHeadFrame);
                frameAsset = new MainImageAssetItem("ItemIcon/", playerFrameName, true, false);
                frameAsset.Load(() => {
                    m_TxFrame.mainTexture = frameAsset.TexObject;
                });

                this.gameObject.SetActive(true);
            }
        }

        public void RefreshState() {
            // Unity's overloaded bool check on the GameObject skips a destroyed sprite.
            if (m_SpriteSelected.gameObject && m_RankInfo != null) {
                m_SpriteSelected.gameObject.SetActive(m_RankInfo.isSelected);
            }
        }

        private void ClearIconAsset() {
            if (frameAsset != null) {
                // The texture reference is cleared before the asset that owns it is destroyed.
                m_TxFrame.mainTexture = null;
                frameAsset.Destroy();
                frameAsset = null;
            }
        }

        private void OnDestroy() {
            ClearIconAsset();
        }
    }
}
