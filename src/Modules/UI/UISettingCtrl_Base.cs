/*
 * Drives the settings panel. Awake seeds the starting state of the quality, chat-channel and
 * option toggles from the client data singletons. Start then wires every toggle, slider and button
 * to handlers that write changes back to those singletons, to the audio manager or to the server.
 * The partner-visibility toggle does not flip on click: it is reset to the stored value and only
 * changes after a confirmed server round trip, subject to a cooldown. The class also serves as the
 * bundle download window's handler and receives its OnFinished and OnCancel callbacks.
 */
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UISettingCtrl_Base : MonoBehaviour , UI_DownloadBundleWnd.IHandler
    {
        [SerializeField] private UISlider m_BGMSlider;
        [SerializeField] private UISlider m_SoundUISlider;
        [SerializeField] private UISlider m_SoundEffectSlider;    
  
        [SerializeField] private UIToggle toggleA1;

        [SerializeField] private UIToggle toggleA2;

        [SerializeField] private UIToggle toggleA3;

        [SerializeField] private UIToggle toggleA4;

        [SerializeField] private GameObject m_Button_Add_1;
        [SerializeField] private GameObject m_Button_Add_2;
        [SerializeField] private GameObject m_Button_Add_3;
        [SerializeField] private GameObject m_Button_Reduce_1;
        [SerializeField] private GameObject m_Button_Reduce_2;
        [SerializeField] private GameObject m_Button_Reduce_3;
     
        [SerializeField] private UILabel m_Label_1;
        [SerializeField] private UILabel m_Label_2;
        [SerializeField] private UILabel m_Label_3;

        public UIToggle toggle0;
        public UIToggle toggle1;
        public UIToggle toggle2;
        public UIToggle toggle3;

        [SerializeField]
        private UIToggle toggleO1;
        [SerializeField]
        private UIToggle toggleO2;
        [SerializeField]
        private UIToggle toggleO3;
        [SerializeField]
        private UICheckBox toggleO4;    

        [SerializeField]
        private UIToggle toggleO5;
        [SerializeField]
        private UIToggle toggleO6;
        [SerializeField]
        private UIToggle toggleO7;
        [SerializeField]
        private UIToggle toggleO8;

        //the button to open update bundle panel
        [SerializeField] private GameObject m_btnUpdateBundle;
        [SerializeField] private GameObject m_btnTips4UpdateBundle;
        [SerializeField] private GameObject m_BtnQuitGame;

        [SerializeField]
        private GameObject m_BtnService;

        [SerializeField]
        private GameObject m_BtnPravicy;

        [SerializeField]
        private GameObject m_BtnDelAccount;


        [SerializeField]
        private GameObject m_BtnBind;

        /// <summary>
        /// Time.time of the last accepted hide-VIP change, used to throttle OnToggleO4Change. It
        /// starts at 0, so any change made while Time.time is under 5 seconds is also rejected.
        /// </summary>
        private float clickTime;
        

        public void Awake()
        {
            // Exactly one quality toggle starts on, matching the stored level. A level outside 0
            // to 3 matches no case, so all four keep their prefab defaults.
            switch (ClientData.ClientQuality.instance.GetQuality())
            {
                case 0:
                    toggle0.startsActive = true;
                    toggle1.startsActive = false;
                    toggle2.startsActive = false;
                    toggle3.startsActive = false;
                    break;
                case 1:
                    toggle0.startsActive = false;
                    toggle1.startsActive = true;
                    toggle2.startsActive = false;
                    toggle3.startsActive = false;
                    break;
                case 2:
                    toggle0.startsActive = false;
                    toggle1.startsActive = false;
                    toggle2.startsActive = true;
                    toggle3.startsActive = false;
                    break;
                case 3:
                    toggle0.startsActive = false;
                    toggle1.startsActive = false;
                    toggle2.startsActive = false;
                    toggle3.startsActive = true;
                    break;
            }

            // The chat getters return bools here, while the matching setters in OnToggleA1Change
            // to OnToggleA4Change take 1 or 0.
            toggleA1.startsActive    = CSingleton<ClientData.ClientChat>.Singleton.GetCurrChannelState();
            toggleA2.startsActive    = CSingleton<ClientData.ClientChat>.Singleton.GetDanceGroupChannelState();
            toggleA3.startsActive    = CSingleton<ClientData.ClientChat>.Singleton.GetHornChannelState();
            toggleA4.startsActive    = CSingleton<ClientData.ClientChat>.Singleton.GetPerChannelState();


            // toggleO6 is not seeded here because its start state depends on marriage status and a
            // function switch; InitLoverInformation sets it.
            toggleO1.startsActive   = CSingleton<ClientData.ClientSetting>.Singleton.GetAcceptInvitation();
            toggleO2.startsActive   = CSingleton<ClientData.ClientSetting>.Singleton.GetAutoPrepare();
            toggleO3.startsActive   = CSingleton<ClientData.ClientSetting>.Singleton.GetTopUIOnoff();
            toggleO4.startsActive   = CSingleton<ClientData.ClientVIP>.Singleton.IsHideVIP;
            toggleO5.startsActive   = CSingleton<ClientData.ClientSetting>.Singleton.GetLoveLetter();
            toggleO7.startsActive   = CSingleton<ClientData.ClientSetting>.Singleton.isChosePlayAnim;
            toggleO8.startsActive = CSingleton<ClientData.ClientSetting>.Singleton.IsHideWorldTaskTips;

            InitLoverInformation();
        }

        void Start()
        {
            // Handlers are attached in Start, which Unity runs after Awake. The startsActive
            // values seeded in Awake are therefore in place before any of these callbacks exist.
            EventDelegate.Add(toggle0.onChange, OnToggle0Change);
            EventDelegate.Add(toggle1.onChange, OnToggle1Change);
            EventDelegate.Add(toggle2.onChange, OnToggle2Change);
            EventDelegate.Add(toggle3.onChange, OnToggle3Change);

            EventDelegate.Add(toggleA1.onChange, OnToggleA1Change);
            EventDelegate.Add(toggleA2.onChange, OnToggleA2Change);
            EventDelegate.Add(toggleA3.onChange, OnToggleA3Change);
            EventDelegate.Add(toggleA4.onChange, OnToggleA4Change);

            EventDelegate.Add(toggleO1.onChange, OnToggle01Change);
            EventDelegate.Add(toggleO2.onChange, OnToggleO2Change);
            EventDelegate.Add(toggleO3.onChange, OnToggleO3Change);
            // toggleO4 is a check box whose onChange is a single delegate that receives the box
            // itself, so it is assigned rather than added like the toggle events.
            toggleO4.onChange = OnToggleO4Change;
            EventDelegate.Add(toggleO5.onChange, OnToggleO5Change);
            // O6 and O7 react to clicks instead of value changes. For O6 this lets OnClickToggle06
            // overwrite the value the click just produced.
            UIEventListener.Get(toggleO6.gameObject).onClick = OnClickToggle06;
            UIEventListener.Get(toggleO7.gameObject).onClick = OnClickToggle07;

            UIEventListener.Get(m_Button_Add_1).onClick = OnClickButtonAdd1;
            UIEventListener.Get(m_Button_Reduce_1).onClick = OnClickButtonReduce1;
            UIEventListener.Get(m_Button_Add_2).onClick = OnClickButtonAdd2;
            UIEventListener.Get(m_Button_Reduce_2).onClick = OnClickButtonReduce2;
            UIEventListener.Get(m_Button_Add_3).onClick = OnClickButtonAdd3;
            UIEventListener.Get(m_Button_Reduce_3).onClick = OnClickButtonReduce3;
            UIEventListener.Get(m_BtnQuitGame).onClick = OnClickQuitGame;
            UIEventListener.Get(m_btnUpdateBundle).onClick = OnClickUpdateBundle;
            UIEventListener.Get(m_btnTips4UpdateBundle).onClick = OnClickTipsUpdateBundle;
            UIEventListener.Get(m_BtnService).onClick= OnClickService;
            UIEventListener.Get(m_BtnPravicy).onClick = OnClickPravicy;
            UIEventListener.Get(m_BtnDelAccount).onClick = OnClicDelAccount;


            // The bind button may be absent. The privacy button is resized and moved depending on
            // whether the bind button is showing: 40 high at y -214.2 when it is, 60 high at y
            // -235.6 otherwise.
            if(m_BtnBind!=null)
            {
                m_BtnBind.SetActive(CSingleton<ClientData.ClientLogin>.Singleton.ShowSetBindBtn );
                if(m_BtnBind.activeSelf==true)
                {
                    m_BtnPravicy.GetComponent<UISprite>().height = 40;
                    m_BtnPravicy.transform.localPosition = new Vector3(92, -214.2f, 0);
                }
                else
                {
                    m_BtnPravicy.GetComponent<UISprite>().height = 60;
                    m_BtnPravicy.transform.localPosition = new Vector3(92, -235.6f, 0);
                }

                UIEventListener.Get(m_BtnBind).onClick = OnClickBind;
            }
            else
            {
                m_BtnPravicy.GetComponent<UISprite>().height = 60;
                m_BtnPravicy.transform.localPosition = new Vector3(92, -235.6f, 0);
            }


            // update UI
            m_BGMSlider.value = Common.AudioManager.GetAudioVolume(Common.eAudioChannel.BGM);
            m_SoundUISlider.value = Common.AudioManager.GetAudioVolume(Common.eAudioChannel.Sound_UI);
            m_SoundEffectSlider.value = Common.AudioManager.GetAudioVolume(Common.eAudioChannel.Sound_Effect);

            // The sliders are filled from the audio manager before these save callbacks are set,
            // so that initial assignment does not write volumes back. Set replaces any existing
            // callbacks rather than adding to them.
            EventDelegate.Set(m_BGMSlider.onChange, SaveBGMValue);
            EventDelegate.Set(m_SoundUISlider.onChange, SaveSoundUIValue);
            EventDelegate.Set(m_SoundEffectSlider.onChange, SaveSoundEffectValue);
            EventDelegate.Set(toggleO8.onChange, OnClickToggle08);
        }

        /// <summary>
        /// The SDK tip call is paired: "0" when the panel is enabled and "1" when it is disabled.
        /// </summary>
        void OnEnable()
        {
            DraritoSDKManager.Singleton.ShowTipWndForChangePassWorld("0");
        }

        void OnDisable()
        {
            DraritoSDKManager.Singleton.ShowTipWndForChangePassWorld("1");
        }

        /// <summary>
        /// Each add or reduce button moves its slider by 0.01, which is one unit on the 0 to 100
        /// label. The slider's onChange then runs the matching Save method.
        /// </summary>
        private void OnClickButtonAdd1(GameObject _go)
        {
            m_BGMSlider.value += 0.01f;
        }

        private void OnClickButtonReduce1(GameObject _go)
        {
            m_BGMSlider.value -= 0.01f;
        }

        private void OnClickButtonAdd2(GameObject _go)
        {
            m_SoundUISlider.value += 0.01f;
        }

        private void OnClickButtonReduce2(GameObject _go)
        {
            m_SoundUISlider.value -= 0.01f;
        }

        private void OnClickButtonAdd3(GameObject _go)
        {
            m_SoundEffectSlider.value += 0.01f;
        }

        private void OnClickButtonReduce3(GameObject _go)
        {
            m_SoundEffectSlider.value -= 0.01f;
        }

        //存储bgm滑块数值
        public void SaveBGMValue()
        {
            Common.AudioManager.SetAudioVol(Common.eAudioChannel.BGM, m_BGMSlider.value);
            // The label shows the 0 to 1 volume scaled by 100. For example, a slider value of 0.5
            // is stored as 0.5 and displayed as "50".
            m_Label_1.text = (m_BGMSlider.value * 100f).ToString();
        }

        //存储声音滑块数值
        public void SaveSoundUIValue()
        {
            Common.AudioManager.SetAudioVol(Common.eAudioChannel.Sound_UI, m_SoundUISlider.value);
            m_Label_2.text = (m_SoundUISlider.value * 100f).ToString();
        }

        //存储表演滑块数值
        public void SaveSoundEffectValue()
        {
            Common.AudioManager.SetAudioVol(Common.eAudioChannel.Sound_Effect, m_SoundEffectSlider.value);
            m_Label_3.text = (m_SoundEffectSlider.value * 100f).ToString();
        }

        private void OnToggle0Change()
        {
            // The toggle that turns off also raises onChange, so only a toggle that is now on
            // writes its quality level.
            if (toggle0.value)
            {
                ClientData.ClientQuality.instance.SetQuality(0);
            }
        }

        private void OnToggle1Change()
        {
            if (toggle1.value)
            {
                ClientData.ClientQuality.instance.SetQuality(1);
            }
        }

        private void OnToggle2Change()
        {
            if (toggle2.value)
            {
                ClientData.ClientQuality.instance.SetQuality(2);
            }
        }

        private void OnToggle3Change()
        {
            if (toggle3.value)
            {
                ClientData.ClientQuality.instance.SetQuality(3);
            }
        }

        private void OnToggleA1Change()
        {
            // Chat channel state is stored as an int: 1 when the toggle is on, 0 when it is off.
            if (toggleA1.value)
            {
                CSingleton<ClientData.ClientChat>.Singleton.SetCurrChannelState(1);
            }
            else
            {
                CSingleton<ClientData.ClientChat>.Singleton.SetCurrChannelState(0);
            }
        }

        private void OnToggleA2Change()
        {
            if (toggleA2.value)
            {
                CSingleton<ClientData.ClientChat>.Singleton.SetDanceGroupChannelState(1);
            }
            else
            {
                CSingleton<ClientData.ClientChat>.Singleton.SetDanceGroupChannelState(0);
            }
        }

        private void OnToggleA3Change()
        {
            if (toggleA3.value)
            {
                CSingleton<ClientData.ClientChat>.Singleton.SetHornChannelState(1);
            }
            else
            {
                CSingleton<ClientData.ClientChat>.Singleton.SetHornChannelState(0);
            }
        }

        private void OnToggleA4Change()
        {
            if (toggleA4.value)
            {
                CSingleton<ClientData.ClientChat>.Singleton.SetPerChannelState(1);
            }
            else
            {
                CSingleton<ClientData.ClientChat>.Singleton.SetPerChannelState(0);
            }
        }

        private void OnToggle01Change()
        {
            // These option toggles pass their bool straight through to the settings singleton on
            // every change, whether on or off.
            CSingleton<ClientData.ClientSetting>.Singleton.SetAcceptInvitation(toggleO1.value);
        }

        private void OnToggleO2Change()
        {
            CSingleton<ClientData.ClientSetting>.Singleton.SetAutoPrepare(toggleO2.value);
        }

        private void OnToggleO3Change()
        {
            CSingleton<ClientData.ClientSetting>.Singleton.SetTopUIOnoff(toggleO3.value);
        }

        //隐藏VIP开关
        private void OnToggleO4Change(UICheckBox checkBox)
        {
            // Changes within 5 seconds of the last accepted one are refused and the box is flipped
            // back. For example, changes at 10.0, 13.2 and 15.5 give send, reject (3.2 < 5), send.
            // Only accepted changes move clickTime forward.
            if (Time.time - clickTime < 5f)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您的操作太频繁了，请稍后再试！"));
                // Reverting puts the check box back to the state matching the last request sent.
                checkBox.Set(!checkBox.value, false);
                return;
            }
            clickTime = Time.time;
            CSingleton<ClientData.ClientVIP>.Singleton.SendMsgSetHideVIP(toggleO4.value);
        }

        //是否接受情书
        private void OnToggleO5Change()
        {
            CSingleton<ClientData.ClientSetting>.Singleton.SetLoveLetter(toggleO5.value);
        }

        //初始化显示伴侣开关
        private void InitLoverInformation()
        {
            // When the couple-hide function switch is closed, the toggle is hidden and its start
            // state is left as it was.
            if (!CSingleton<ClientData.ClientPlayer>.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunction_CoupleHide))
            {
                toggleO6.gameObject.SetActive(false);
                return;
            }
            toggleO6.gameObject.SetActive(true);
            //没结婚的话根据本地数据修改
            if (CSingleton<ClientData.ClientCouple>.Singleton.CoupleInfo == null)
            {
                // Without a partner, the stored value is forced to true before the toggle reads it
                // back, so the toggle starts on.
                CSingleton<ClientData.ClientSetting>.Singleton.SetLoverInfo(true);
                toggleO6.startsActive = CSingleton<ClientData.ClientSetting>.Singleton.GetLoverInfo();
            }
            //结婚了根据服务器数据修改
            else
            {
                // With a partner, the stored value is the inverse of the server's hide flag for
                // this role. For example, hide = true gives stored false, and the toggle starts
                // off.
                CSingleton<ClientData.ClientSetting>.Singleton.SetLoverInfo(!CSingleton<ClientData.ClientCouple>.Singleton.CoupleInfo.GetCoupleHide(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID));
                toggleO6.startsActive = CSingleton<ClientData.ClientSetting>.Singleton.GetLoverInfo();
            }
        }

        /// <summary>
        /// Only the local setting is updated, with no server message. Handlers O7 and O8 copy the
        /// toggle value directly into the settings singleton.
        /// </summary>
        private void OnClickToggle07(GameObject go)
        {
            // 缓存到本地
            CSingleton<ClientData.ClientSetting>.Singleton.isChosePlayAnim = toggleO7.value;
        }

        private void OnClickToggle08()
        {
            // 缓存到本地
            CSingleton<ClientData.ClientSetting>.Singleton.IsHideWorldTaskTips = toggleO8.value;
        }

        //显示伴侣开关的点击事件
        private void OnClickToggle06(GameObject go)
        {
            // The click has already flipped the toggle; this puts it back to the stored value. The
            // visible state then changes only in SendLoverInformationsetCallBack.
            toggleO6.value = CSingleton<ClientData.ClientSetting>.Singleton.GetLoverInfo();
            //没结婚的话没有开关
            if (CSingleton<ClientData.ClientCouple>.Singleton.CoupleInfo == null)
            {
                string tips = Localization.Get("拥有伴侣后才可修改可见状态。");
                UIMessageMgr.ShowMessageBox(MsgBoxType.OK, tips, null, null);
            }
            //结婚了的话判定一下时间
            else
            {
                ChangeLoverInformation();
            }
        }

        //结婚了修改状态
        private void ChangeLoverInformation()
        {
            int now = CSingleton<ClientData.ClientPlayer>.Singleton.SavedServerTime;
            // Both values come from the same integer time source: the saved server time and this
            // role's couple-hide cooldown end.
            int time = (int)CSingleton<ClientData.ClientCouple>.Singleton.CoupleInfo.GetCoupleHideCD(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID);
            //时间足够。两种情况
            if (time - now <= 0)
            {
                // A difference of zero or less means the cooldown has ended, e.g. now 1000 and end
                // 900. Both prompts confirm through SendLoverInformationSet and differ only by the
                // current hide flag.
                if (CSingleton<ClientData.ClientCouple>.Singleton.CoupleInfo.GetCoupleHide(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID))
                {
                    string tips1 = Localization.Get("开启后，七日内不可修改该设置，是否继续？");
                    UIMessageMgr.ShowMessageBox(MsgBoxType.OKAndCancel, tips1, SendLoverInformationSet, null);
                }
                else
                {
                    string tips1 = Localization.Get("关闭后，七日内不可修改该设置，是否继续？");
                    UIMessageMgr.ShowMessageBox(MsgBoxType.OKAndCancel, tips1, SendLoverInformationSet, null);
                }
            }
            //时间不足
            else
            {
                // The remaining time until the cooldown end is shown as days, hours and minutes;
                // seconds are dropped.
                System.TimeSpan date = Common.CommonFunc.GetTimeDuration(Common.CommonFunc.ConvertIntDateTime(now), Common.CommonFunc.ConvertIntDateTime(time));
                string tips = string.Format(Localization.Get("距离下次可修改状态还剩{0}天{1}时{2}分"), date.Days, date.Hours, date.Minutes);
                UIMessageMgr.ShowMessageBox(MsgBoxType.OK, tips, null, null);
            }
        }

        //发送伴侣开关修改
        private void SendLoverInformationSet()
        {
            // The wait indicator is cleared only in the response callback. The value sent is the
            // locally stored lover setting, not the toggle's value.
            UIMessageMgr.ShowMsgWait(true, "");
            Common.AppInterface.ClientHandle.SendCoupleHide(CSingleton<ClientData.ClientSetting>.Singleton.GetLoverInfo(), SendLoverInformationsetCallBack);

        }

        private void SendLoverInformationsetCallBack(JallaRa.GameMsg_S2C_CoupleHideRes res)
        {
            // The response object is not read. The stored setting is re-derived from the couple
            // data's hide flag for this role, then pushed to the toggle before the wait indicator
            // is hidden.
            CSingleton<ClientData.ClientSetting>.Singleton.SetLoverInfo(!CSingleton<ClientData.ClientCouple>.Singleton.CoupleInfo.GetCoupleHide(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID));
            toggleO6.value = CSingleton<ClientData.ClientSetting>.Singleton.GetLoverInfo();
            UIMessageMgr.ShowMsgWait(false, "");
        }

        private void OnClickUpdateBundle(GameObject go)
        {
            // Passing this registers the panel as the download window's handler, so OnFinished or
            // OnCancel below are called back.
            UI_DownloadBundleWnd.Show(this, true);
        }

        private void OnClickService(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_service);
        }

        private void OnClickPravicy(GameObject go)
        {
            DraritoSDKManager.Singleton.OpenURL("http://privacy.example/en/policy.html");
        }

        private void OnClicDelAccount(GameObject go)
        {
             UI_LogoutWnd.Create();
            
        }

        void OnClickBind(GameObject go)
        {
            // A null result ends the handler silently. An empty or non-empty string is then parsed
            // as JSON describing the user.
            CSingleton<ClientData.ClientLogin>.Singleton.QueryUserInfo((result) =>
            {
                if (result == null)
                    return;
                
                if (!string.IsNullOrEmpty(result))
                {
                  
                        SimpleJSON.JSONNode userinfo = SimpleJSON.JSON.Parse(result);

                        // An empty "Code" field marks success. Otherwise the optional "Message"
                        // text is shown as a tip.
                        if (string.IsNullOrEmpty(userinfo["Code"]))
                        {
                            string cuid = userinfo["CUId"];
                            string name = userinfo["UserName"];

                            // A non-empty CUId with a user name not starting with "guest-" counts
                            // as already bound and opens the bind info view with the parsed data.
                            // Any other case opens the bind login view.
                            if (!string.IsNullOrEmpty(cuid)
                                && !name.StartsWith("guest-"))
                            {
                                UIManager.ShowUISync(UIFlag.ui_login, UIFlag.ui_bindinfo, UIFlag.none, false, userinfo);
                            }
                            else
                            {
                                UIManager.ShowUISync(UIFlag.ui_login, UIFlag.ui_bindlogin, UIFlag.none, false);
                            }
                        }
                        else
                        {
                            string error = userinfo["Message"];
                            if (!string.IsNullOrEmpty(error))
                            {
                                UIMessageMgr.ShowMessageTips(error);
                            }
                        }
                }
            });
        }
        
        void OnClickTipsUpdateBundle(GameObject go)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("下载整体资源，可跳过游戏加载时间！能使游戏操作更加顺畅哟！"));
        }

        public void OnClickQuitGame(GameObject go)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("是否返回到登录页面"), OnOK);
        }

        void OnOK()
        {
            // With the SDK flag off, the game returns to login through the restart singleton; with
            // it on, the SDK manager's logout is used instead.
            if (!GameConfig.OpenDraritoSDK)
            {
                //开始进入登录页面
                CSingleton<ReStartGame>.Singleton.GoBackLogic();
            }
            else
            {
                DraritoSDKManager.Singleton.Logout();
               
            }
        }

        /// <summary>
        /// Download window callback: reports that resources are up to date.
        /// </summary>
        public void OnFinished()
        {
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("资源已更新到最新！"));
        }

        /// <summary>
        /// Cancelling the download requires no action from this panel.
        /// </summary>
        public void OnCancel()
        {

        }
        
    }
}
