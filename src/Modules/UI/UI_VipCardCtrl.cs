/*
 * Shows one VIP animation entry as a card: icon and name depend on the player's sex, the locked or
 * unlocked state comes from the current VIP config, and the use or stop button depends on whether
 * the entry is in use. Init must run before clicks have any effect. Clicks on the card body and
 * its two buttons go to the IHandler passed to Init, and the owner redraws state through Reset.
 * The icon texture loads asynchronously and is released in OnDestroy.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using Common;
using System;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    /// <summary>
    /// 这是vip界面中的各种入场、进入房间 展示动作item的脚本
    /// </summary>
    public class UI_VipCardCtrl : UI_BaseWidget
    {
        [SerializeField] private UITextureEx m_bg;

        // 名称
        [SerializeField] private UILabel m_labelName;
        // 图标
        [SerializeField] private UITexture m_textureIcon;

        [SerializeField] private GameObject m_objUnlocked;
        // 展示按钮
        [SerializeField] private GameObject m_buttonUse;
        [SerializeField] private GameObject m_buttonStop;

        // 选中状态
        [SerializeField] private GameObject m_objSelected;

        [SerializeField] private GameObject m_objLocked;
        // 解锁VIP
        [SerializeField] private UILabel m_labelUnlockVIP;

        public JallaRa.EBeautifySetting type;

        public Item_t_vip_animation Config => m_config;
        private Item_t_vip_animation m_config;
        private IHandler m_handler;
        private MainImageAssetItem m_asset;

        /// <summary>
        /// Scans VIP rows in table order and returns the first row whose list for the entry's
        /// f_Type (0 f_RoomAction, 1 f_ShowAction, 2 f_ShowEffect) contains f_Index, or null when
        /// none does. Example: for f_Type 2 and f_Index 3, the first row whose f_ShowEffect parses
        /// to an array holding 3 is returned. An unknown f_Type logs an error on every row and
        /// yields null.
        /// </summary>
        private static Item_t_vip GetUnlockedVip(Item_t_vip_animation config)
        {
            for (int i = 0; i < Config_t_vip.Singleton.Array.Length; ++i)
            {
                var vip = Config_t_vip.Singleton.Array[i];

                string arr = null;
                switch (config.f_Type)
                {
                    case 0: arr = vip.f_RoomAction; break;
                    case 1: arr = vip.f_ShowAction; break;
                    case 2: arr = vip.f_ShowEffect; break;
                    default:
                        Debug.LogError("Unknown type: " + config.f_Type);
                        break;
                }

                if (!string.IsNullOrEmpty(arr))
                {
                    if (Array.FindIndex(GameHelper.ParseUIntArray(arr), a => a == config.f_Index) > -1)
                    {
                        return vip;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Does the same lookup, but only against the player's current VIP config: the entry counts
        /// as unlocked when that level's list for its type contains f_Index. An empty list or an
        /// unknown type gives false.
        /// </summary>
        private static bool Unlocked(Item_t_vip_animation config)
        {
            string arr = null;

            var vip = CSingleton<ClientVIP>.Singleton.Config;

            switch (config.f_Type)
            {
                case 0: arr = vip.f_RoomAction; break;
                case 1: arr = vip.f_ShowAction; break;
                case 2: arr = vip.f_ShowEffect; break;
                default:
                    Debug.LogError("Unknown type: " + config.f_Type);
                    break;
            }

            if (!string.IsNullOrEmpty(arr))
            {
                if (Array.FindIndex(GameHelper.ParseUIntArray(arr), a => a == config.f_Index) > -1)
                {
                    return true;
                }
            }

            return false;
        }

        public UI_VipCardCtrl Instantiate(Transform parent)
        {
            return Instantiate<UI_VipCardCtrl>(parent);
        }

        private void Awake()
        {
            // Click handlers are bound here, before Init sets m_handler, so clicks that arrive
            // earlier are dropped by the null checks.
            m_bg.SetMainTexture("CommonTex/", "ItemBG_7");
            UIEventListener.Get(gameObject).onClick = OnClickObj;
            UIEventListener.Get(m_buttonUse).onClick = OnClickButtonUse;
            UIEventListener.Get(m_buttonStop).onClick = OnClickButtonStop;
        }

        private void OnClickButtonStop(GameObject go)
        {
            if (m_handler != null)
            {
                m_handler.StopAnim(this);
            }
        }
        private void OnClickButtonUse(GameObject go)
        {
            if (m_handler != null)
            {
                m_handler.UseAnim(this);
            }
        }
        private void OnClickObj(GameObject obj)
        {
            if (m_handler != null)
            {
                m_handler.OnClick(this);
            }
        }
        /// <summary>
        /// Stores the config and handler, resolves the slot type, then starts the icon load. Types
        /// 0 and 1 share the sex-specific EnterRoom folder. Any other f_Type throws before the
        /// icon, name or lock state is set.
        /// </summary>
        public void Init(Item_t_vip_animation config, IHandler handler)
        {
            this.m_config = config;
            this.m_handler = handler;

            this.type = Config_t_vip_animation.Singleton.GetType(config);

            //装载库存图片
            string path = "";
            bool isBoy = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy;
            switch (config.f_Type)
            {
                case 0: path = $"VIPIcon/Cards/EnterRoom/{(isBoy ? "Male" : "Female")}/"; break;
                case 1: path = $"VIPIcon/Cards/EnterRoom/{(isBoy ? "Male" : "Female")}/"; break;
                case 2: path = $"VIPIcon/Cards/SelectBeautyEffect/"; break;
                default:
                    throw new InvalidOperationException("Unknown type: " + config.f_Type);
            }
            m_asset = new MainImageAssetItem(path, config.f_Icon);
            // The texture is assigned when loading finishes, which may be after Init returns.
            m_asset.Load(() =>
            {
                m_textureIcon.mainTexture = m_asset.TexObject;
            });

            m_labelName.text = isBoy ? config.f_MaleName : config.f_FemaleName;
            // Locked cards get the VIP requirement text and their buttons are left untouched;
            // unlocked cards show exactly one of the use and stop buttons, stop when the entry is
            // in use.
            bool unlocked = Unlocked(config);
            m_objLocked.SetActive(!unlocked);
            m_objUnlocked.SetActive(unlocked);

            if (unlocked)
            {
                bool isUsing = CSingleton<ClientData.ClientPlayer>.Singleton.isUsed(type, config.f_Index);
                m_buttonUse.SetActive(!isUsing);
                m_buttonStop.SetActive(isUsing);
            }
            else
            {
                m_labelUnlockVIP.text = GetUnlockString();
            }
        }

        /// <summary>
        /// Returns a fixed localized text when no VIP row lists this entry; otherwise it formats
        /// the row's f_VIP level into the localized template.
        /// </summary>
        private string GetUnlockString()
        {
            var vip = GetUnlockedVip(m_config);
            if (vip == null)
            {
                return Localization.Get("永不解锁");
            }
            return string.Format(Localization.Get("VIP{0}解锁"), vip.f_VIP);
        }

        /// <summary>
        /// Called by the owner to redraw state. Unlike Init, it does not check the lock state, so
        /// it shows one of the use and stop buttons either way.
        /// </summary>
        public void Reset(bool selected, bool isUsing)
        {
            m_objSelected.SetActive(selected);
            m_buttonUse.SetActive(!isUsing);
            m_buttonStop.SetActive(isUsing);
        }

        /// <summary>
        /// Releases the icon asset; setting the field to null makes a second call do nothing.
        /// </summary>
        private void OnDestroy()
        {
            if (m_asset != null)
            {
                m_asset.Destroy();
                m_asset = null;
            }
        }

        /// <summary>
        /// Receives the card's three click events: the card body (OnClick), the use button
        /// (UseAnim) and the stop button (StopAnim).
        /// </summary>
        public interface IHandler
        {
            void OnClick(UI_VipCardCtrl w);
            void UseAnim(UI_VipCardCtrl w);
            void StopAnim(UI_VipCardCtrl w);
        }
    }
}
