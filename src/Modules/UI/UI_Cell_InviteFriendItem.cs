/*
 * Fills one row of the friend invite list and keeps a per-player invite cooldown. ShowUI copies
 * the player's data into the labels and moves the name to make room for an optional VIP icon. It
 * loads the frame and head textures and then calls CheckColdDown. CheckColdDown asks the window
 * when this player was last invited and starts a countdown if fewer than totalTimeCount seconds
 * have passed. While the countdown runs, Update refreshes the seconds label about once a second
 * and the checkbox is forced off. Checkbox changes must pass a level check before they are
 * reported to the window.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using System.Text;
using ClientData;
namespace Modules.UI
{
    public class UI_Cell_InviteFriendItem : MonoBehaviour
    {
        [SerializeField] UITexture iconTex;
        [SerializeField] UITexture frameTex;
        [SerializeField] UILabel nameLbl;
        [SerializeField] UILabel nameLvLbl;
        [SerializeField] UILabel posNameLbl;
        [SerializeField] UISprite constellationSpi;
        [SerializeField] UICheckBox checkBox;
        [SerializeField] UICheckBox m_CheckBox1;
        [SerializeField] UILabel timeCountDownLbl;

        public UICheckBox CheckBox 
        {
            get { return checkBox; }
        }

        private Common.MainImageAssetItem frameAsset;

        private UI_VIPIcon vipIcon;

        private Item_t_levellock levelConfig;

        public uint roleId;

        private UI_InviteFriendWnd wnd;

        /// <summary>
        /// CheckColdDown sets this to 1.0 when a countdown starts, so the first Update already
        /// reaches the one-second threshold and writes the label at once.
        /// </summary>
        private float timeInterval = -1;

        /// <summary>
        /// Cooldown length in seconds, added to the time the window reports for the last invite.
        /// </summary>
        private int totalTimeCount = 15;

        private bool isShowTimeCountDown = false;

        private float endColdDownTime;

        private float beginColdDownTime;

        private StringBuilder sb = new StringBuilder();

        private bool isShowTips = false;

        void Start()
        {
            checkBox.onChange = CheckBoxChange;
            if (m_CheckBox1 != null)
            {
                m_CheckBox1.onChange = CheckBoxChange;
            }
        }

        public void HideUI()
        {
            this.gameObject.SetActive(false);
        }

        public void ShowUI(PlayerInviteEnterRoom data, UI_InviteFriendWnd inviteWnd)
        {
            wnd = inviteWnd;

            roleId = data.roleId;
            // The invite level requirement comes from level lock config entry 998, and
            // CheckBoxChange reads its f_UnlockLevel.
            levelConfig = Config_t_levellock.Singleton.GetConfig(998);

            if (data.vipLv != 0 && data.isHideVIP == false)
            {
                if (vipIcon == null)
                {
                    vipIcon = UI_VIPIcon.AddNewVipIcon(data.vipLv, nameLbl.cachedTransform, new Vector3(-30.0f, -4f, 0f), 0.7f, true);
                }
                else
                {
                    vipIcon.SetVipLevel(data.vipLv);
                }
                // Moves the name 50 units right, from -124 to -74, to leave room for the VIP icon
                // placed to its left.
                nameLbl.cachedTransform.localPosition = new Vector3(-74.0f, 15, 0);
            }
            else
            {
                // An existing icon is kept and set to level 0 rather than destroyed, so the next
                // ShowUI can reuse it.
                if (vipIcon != null) vipIcon.SetVipLevel(0);
                nameLbl.cachedTransform.localPosition = new Vector3(-124.0f, 15, 0);
            }
            nameLbl.text = data.name;
            nameLvLbl.text = "lv." + data.level.ToString();
            posNameLbl.text = data.posName;
            constellationSpi.spriteName = "constellation/" + data.constellation.ToString();
            checkBox.value = false;
            // This still uses the flag from the previous data; CheckColdDown at the end of ShowUI
            // works it out again for this player.
            timeCountDownLbl.gameObject.SetActive(isShowTimeCountDown);
            // Releases the textures and frame asset of any player shown before, since rows are
            // reused.
            ClearTxIcon();
            //头像框
            string framename = ClientData.ItemCommonDef.GetPlayerFrameName(data.frameID);
            frameAsset = new Common.MainImageAssetItem("ItemIcon/", framename, true);
            frameAsset.Load(() =>
            {
                frameTex.mainTexture = frameAsset.TexObject; ;
            });
            //头像
            GameHelper.LoadEffect_DynamicFrame(data.frameID, frameTex, iconTex, new Vector3(0, -1, 0), 555);
            // The head photo is fetched by the local player's server ID and this row's role ID,
            // and the callback writes the texture whenever loading finishes.
            Common.PhotoLoadHelp.instance.LoadPhotoHeadItem(JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, data.roleId, data.sexType, (Common.PhotoItem _data) =>
            {
                iconTex.mainTexture = _data.texture;
            });

            this.gameObject.SetActive(true);
            CheckColdDown();
        }

        public void CheckColdDown()
        {
            if (wnd != null)
            {
                beginColdDownTime = wnd.GetPlayerInvitedTime(roleId);
                // Remaining seconds are invite time plus 15 minus now. For example, invited at 100
                // and now 108 gives 7, so the countdown shows; at 116 it gives -1 and no countdown
                // runs.
                endColdDownTime = beginColdDownTime + totalTimeCount - Time.time;
                if (endColdDownTime > 0)
                {
                    timeInterval = 1.0f;
                    isShowTimeCountDown = true;
                }
                else
                {
                    isShowTimeCountDown = false;
                }
            }
            timeCountDownLbl.gameObject.SetActive(isShowTimeCountDown);
            // A player still in cooldown cannot stay checked.
            if (isShowTimeCountDown && checkBox.value == true)
            {
                checkBox.value = false;
            }
        }

        public void HideItem()
        {
            ClearTxIcon();
            wnd = null;
        }

        void OnDestroy()
        {
            ClearTxIcon();
        }

        private void ClearTxIcon()
        {
            this.iconTex.mainTexture = null;
            frameTex.mainTexture = null;
            if (frameAsset != null)
            {
                frameAsset.Destroy();
                frameAsset = null;
            }
            // Uses the same 555 key that ShowUI passed to LoadEffect_DynamicFrame, so the effect
            // started there is removed.
            GameHelper.UnLoadEffect_DynamicFrame(555);
        }

        /// <summary>
        /// The parameter hides the checkBox field, so here checkBox is whichever box changed, and
        /// this.checkBox is the main box.
        /// </summary>
        void CheckBoxChange(UICheckBox checkBox)
        {
            // If the level check fails, the box is unchecked and a tip with the required level is
            // shown. The method then returns without telling the window.
            if (wnd != null && levelConfig != null && wnd.IsSatisfy(roleId, levelConfig.f_UnlockLevel) == false)
            {
                checkBox.value = false;
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("只能邀请等级≥{0}级的玩家"), levelConfig.f_UnlockLevel));
                return;
            }
            // Copies the second box's value onto the main box, so the CheckBox property reports
            // one shared state.
            if (m_CheckBox1 != null && checkBox == m_CheckBox1)
            {
                this.checkBox.value = m_CheckBox1.value;
            }
            if (isShowTimeCountDown && checkBox.value == true)
            {
                checkBox.value = false;
            }
            if (wnd != null)
            {
                // Reports the value after the cooldown override, so the window's invite list
                // matches what the box shows.
                wnd.RefereshHadInvitedPlayerList(checkBox.value, roleId);
            }
        }


        void Update()
        {
            if (isShowTimeCountDown == false)
            {
                return;
            }
            // endColdDownTime shrinks every frame, but the label only refreshes when this
            // accumulator reaches one second.
            timeInterval += Time.deltaTime;
            endColdDownTime -= Time.deltaTime;
            if (timeInterval >= 1.0f)
            {
                timeInterval = 0;
                sb.Remove(0, sb.Length);
                // CeilToInt rounds up, so 6.2 seconds left shows 7.
                sb.AppendFormat("{0}", Mathf.CeilToInt(endColdDownTime));
                timeCountDownLbl.text = sb.ToString();

                // Once the full cooldown has passed, CheckColdDown reads the invite time again. It
                // turns the countdown off unless the window now reports a newer invite.
                if (beginColdDownTime + totalTimeCount <= Time.time)
                {
                    CheckColdDown();
                }
            }
        }
    }
}
