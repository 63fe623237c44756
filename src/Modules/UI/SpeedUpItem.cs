/*
 * Shows one speed-up item for an idol event, with a buy or use button depending on how many the
 * player owns. Init fills the labels and runs again after a successful-use broadcast and after a
 * quick purchase, so the count and button choice stay current. The eventID field has to be set by
 * the caller, since it is sent with the use request.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    public class SpeedUpItem : MonoBehaviour
    {
        #pragma warning disable 649
        [SerializeField]
        private UILabel NameLabel = null;
        [SerializeField]
        private uint SpeedUpItemID = 0;
        [SerializeField]
        private Transform BtnBuy = null;
        [SerializeField]
        private Transform BtnUse = null;
        [SerializeField]
        private UILabel CountLabel = null;
        [SerializeField]
        private UILabel Describe = null;
        [SerializeField]
        private UITexture IconTexture = null;
        [HideInInspector]
        public uint eventID;
        #pragma warning restore 649
        private MainImageAssetItem IconAsset = null;
        void Awake()
        {
            UIEventListener.Get(BtnBuy.gameObject).onClick = BuyClickHandler;
            UIEventListener.Get(BtnUse.gameObject).onClick = UseClickHandler;
            Messenger.AddListener("Str_UseIdolEventSpeedUpSuccess", Init);
        }

        void Start()
        {
            Init();
        }

        void OnDestroy()
        {
            Messenger.RemoveListener("Str_UseIdolEventSpeedUpSuccess", Init);
        }

        public void Init()
        {
            Item_t_item config = Config_t_item.Singleton.GetConfig(SpeedUpItemID);
            uint count = ClientItem.Singleton.GetItemAllCount(SpeedUpItemID);
            NameLabel.text = config.f_Name;
            // With zero owned, only the buy button shows; any positive count shows the use button
            // and the count label instead.
            BtnBuy.gameObject.SetActive(count == 0);
            BtnUse.gameObject.SetActive(count != 0);
            CountLabel.gameObject.SetActive(count != 0);
            CountLabel.text = "x" + count.ToString();
            // Uses integer division by 60, so 1800 gives 30 and 90 gives 1.
            Describe.text = string.Format(Localization.Get("加速{0}分钟"), config.f_Assignment / 60);
            // The icon is loaded only once per component, even if Init runs again.
            if (IconAsset == null)
            {
                IconAsset = new MainImageAssetItem("ItemIcon/", config.f_IconName);
                IconAsset.Load(() => { IconTexture.mainTexture = IconAsset.TexObject; });
            }
        }

        private void BuyClickHandler(GameObject go)
        {
            UI_QuickBuyWnd.CreateWnd(SpeedUpItemID, 1, Init);
        }

        private void UseClickHandler(GameObject go)
        {
            ClientIdol.Singleton.SendMsgUseIdolEventSpeedUp(SpeedUpItemID, eventID);
        }
    }
}
