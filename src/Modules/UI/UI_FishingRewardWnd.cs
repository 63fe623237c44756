/*
 * Shows the result popup after a fishing round. It opens with the caught item ID as extra data: a
 * nonzero ID shows the success view with that item's icon and name and plays a sound, and 0 shows
 * the failure view. Closing chooses what comes next. If ClientFish still has a fishing parameter
 * and bait, it fishes again; with a parameter but no bait it reports no bait; without a parameter
 * it cancels fishing.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using Utility = JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_FishingRewardWnd : UIWndBase
    {
        [SerializeField]    GameObject m_Mode_Success = null;
        [SerializeField]    GameObject m_Mode_Falid = null;
        [SerializeField]    UITexture m_Tex_Fish = null;
        [SerializeField]    UITexture m_TexSuccessTex = null;
        [SerializeField]    UILabel m_Label_Res = null;
        [SerializeField]    UITexture m_Tex_Falid = null;
        [SerializeField]    GameObject m_Bg_Grey = null;

        /// <summary>
        /// 0 means nothing was caught.
        /// </summary>
        private uint rewardID;

        private MainImageAssetItem fishAsset;
        private MainImageAssetItem successAsset;
        private MainImageAssetItem faildAsset;
        public override void InitWndOnAwake ()
        {
            UIEventListener.Get(m_Bg_Grey).onClick = OnCloseClick;
        }

        public override void OnShowWnd (UIWndData wndData)
        {
            base.OnShowWnd (wndData);
            if (wndData!=null && wndData.ExData!=null)
            {
                // ExData must hold a boxed uint; unboxing any other type throws.
                rewardID = (uint)wndData.ExData;

                Init();
            }
            else
            {
                Debug.Log("DataError");
            }
        }


        void Init()
        {
            if(rewardID!=0)
            {
                m_Mode_Success.SetActive(true);
                Item_t_item Cur = Config_t_item.Singleton.GetConfig(rewardID);

                // Each texture is created only while its field is null, and OnHideWnd clears the
                // fields, so every show loads fresh textures.
                if (fishAsset == null)
                {
                    fishAsset = new MainImageAssetItem("ItemIcon/", Cur.f_IconName);
                    // 延迟加载
                    fishAsset.Load(() =>
                    {
                        this.m_Tex_Fish.mainTexture = fishAsset.TexObject;
                    });
                }

                if (successAsset == null)
                {
                    successAsset = new MainImageAssetItem("UI_BG/", "fishingsuccess", true,true);
                    // 延迟加载
                    successAsset.Load(() =>
                    {
                        this.m_TexSuccessTex.mainTexture = successAsset.TexObject;
                    });
                }

                // The "#" is removed for the NGUI colour tag, so a colour "#FF0000" becomes
                // "[FF0000]" around the item name, after the localized prefix in white.
                m_Label_Res.text = string.Format("[FFFFFFFF]{0}[-][{1}]{2}[-]",Localization.Get("钓到了"), Cur.f_NameColor.Replace("#",""), Cur.f_Name);


                AudioManager.PlayAudio("getreward", eAudioChannel.Sound_UI, null, -1f);
                
            }
            else
            {
                m_Mode_Falid.SetActive(true);
                if (faildAsset == null)
                {
                    faildAsset = new MainImageAssetItem("UI_BG/", "FishingFaildNPC");
                    // 延迟加载
                    faildAsset.Load(() =>
                    {
                        this.m_Tex_Falid.mainTexture = faildAsset.TexObject;
                    });
                }
            }
        }

        void OnCloseClick(GameObject go)
        {

            if(Utility.CSingleton<ClientFish>.Singleton.CurFishParame!=null)
            {
                // At least one bait is needed to fish again.
                bool bHaveFood = Utility.CSingleton<ClientFish>.Singleton.FishFoodCount >= 1;
                if(!bHaveFood)
                    Messenger.Broadcast("str_OnFishNoFood");
                else
                    Messenger<byte>.Broadcast("LocalPlayerGoToFish", Utility.CSingleton<ClientFish>.Singleton.CurFishParame.index);
            }
            else
            {
                Messenger.Broadcast("LocalPlayerCancelFish");
            }

            Close();
        }

        public override  void OnHideWnd()
       {
            if (fishAsset != null)
            {
                fishAsset.Destroy();
                fishAsset = null;
            }
            if (successAsset != null)
            {
                successAsset.Destroy();
                successAsset = null;
            }
            if (faildAsset != null)
            {
                faildAsset.Destroy();
                faildAsset = null;
            }
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_fish_endfishreward;

        }


    }
}
