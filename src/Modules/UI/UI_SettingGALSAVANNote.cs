/*
 * Edits the GALSAVAN note settings: which note skin is used and the button speed. The controller
 * reads the saved values, builds one item per skin from the noteskin config, and previews the
 * chosen skin on every texture in m_NoteSkinTexArr. Items report selection and activation clicks
 * back to the controller. The controller unchecks all items, sends activation requests, and on the
 * server's reply through the messenger marks the skin owned and refreshes material counts. Speed
 * is held as a slider fraction from 0 to 1 and shown as five times that value; Save writes the
 * fraction and the skin number to the client settings.
 */
using System.Collections.Generic;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    ///  note键盘设置编辑类
    /// </summary>
    public class UISettingCtrl_Note : MonoBehaviour
    {
        [SerializeField]
        private UITextureEx m_BtnsBG = null;
        [SerializeField]
        private UISlider m_Slider = null;
        [SerializeField]
        private GameObject m_SaveBtn = null;
        [SerializeField]
        private UITexture[] m_NoteSkinTexArr = new UITexture[0];

        [SerializeField]
        private GameObject m_content;//内容父节点
        [SerializeField]
        private GameObject m_NotePre;
        [SerializeField]
        private UIInput m_Input; //编辑输入框
        /// <summary>
        /// Skin number used for the preview and written on save; changed by ClearCheck.
        /// </summary>
        private int curSkinNum;
        private List<Item_t_noteskin> noteSkinItemList = new List<Item_t_noteskin>();//皮肤表数据列表
        private List<UI_SettingNoteItem> noteSkinPreList = new List<UI_SettingNoteItem>();//皮肤表 表格列表
        [HideInInspector]
        public List<uint> SelfSkinsList = new List<uint>();//自己拥有的
        private Common.MainImageAssetItem imageAsset;
        float btnSpeedValue = 1f;//按钮速度
        /// <summary>
        /// Skin id of the latest activation request; the reply carries only a result code, so the
        /// reply handler adds this id.
        /// </summary>
        uint tempId = 0;//临时皮肤变量

        /// <summary>
        /// Saved values are read before Init so the slider and the preview start from them; the
        /// activation listener is removed again in OnDestroy.
        /// </summary>
        void Start()
        {
            curSkinNum = CSingleton<ClientData.ClientSetting>.Singleton.GALSAVANNoteSkin;
            btnSpeedValue = CSingleton<ClientData.ClientSetting>.Singleton.GALSAVANBtnSpeed;
            UIEventListener.Get(m_SaveBtn).onClick = OnClickSave;
            m_Slider.onChange.Add(new EventDelegate(OnSliderChange));
            m_Input.onSubmit.Add(new EventDelegate(OnNoteSpeedChange));
            Common.Messenger.Messenger<uint>.AddListener("Str_OnActivatedGALSAVANNoteSkinRes", OnActiveNoteSkinRes);
            Init();
        }
        public void Init()
        {
            //获取皮肤表
            int i = 0;
            // Rows are fetched by id 1 through Length, so a table of 4 rows loads ids 1 to 4.
            for (i = 0; i < Config_t_noteskin.Singleton.Array.Length; i++)
            {
                noteSkinItemList.Add(Config_t_noteskin.Singleton.GetConfig((uint)(i + 1)));
            }
            //获取角色拥有皮肤
            List<byte> haveSkins = ClientData.ClientPlayer.ActivedNoteList;
            for (i = 0; i < haveSkins.Count; i++)
            {
                SelfSkinsList.Add(haveSkins[i]);
            }
            // Owned skins must be collected before the items are built, because each item checks
            // SelfSkinsList in its Init to decide whether it shows as locked.
            SetNoteShow();
            //初始化滑块值
            m_Slider.value = btnSpeedValue;
            SetChangeSliderValueShow();
            SetNoteSkin();
        }
        /// <summary>
        /// 设置note皮肤
        /// </summary>
        void SetNoteSkin()
        {
            m_BtnsBG.SetMainTexture("Dacne_GALSAVAN", "BtnBG_1", true, false, false);
            // The previous preview asset is destroyed before a new one is made, so switching skins
            // keeps only one loaded.
            if (imageAsset != null)
                imageAsset.Destroy();
            // Loads the "_A" image of the current skin, e.g. noteskin_3_A for skin 3, and puts
            // that one texture on every preview slot once loading finishes.
            imageAsset = new MainImageAssetItem("Dacne_GALSAVAN", string.Format("noteskin_{0}_A", curSkinNum), true, false);
            Texture2D tex = null;
            imageAsset.Load(() =>
            {
                tex = imageAsset.TexObject;
                for (int i = 0; i < m_NoteSkinTexArr.Length; ++i)
                {


                    m_NoteSkinTexArr[i].mainTexture = tex;


                }
            });
        }

        void SetNoteShow()
        {
            int i = 0;
            for (i = 0; i < noteSkinItemList.Count; i++)
            {
                // Copy of i for this iteration; each clone is named by its index ("0", "1" and so
                // on) and is given the current skin so it can show its check mark.
                int m = i;
                GameObject go = GameObject.Instantiate(m_NotePre);
                go.transform.parent = m_content.transform;
                go.SetActive(true);
                go.transform.localScale = Vector2.one;
                go.name = m.ToString();
                UI_SettingNoteItem noteitem = go.GetComponent<UI_SettingNoteItem>();
                noteSkinPreList.Add(noteitem);
                noteitem.Init(noteSkinItemList[m], this, curSkinNum);
            }
        }
        /// <summary>
        /// 显示按钮速度
        /// </summary>
        void SetChangeSliderValueShow()
        {
            btnSpeedValue = m_Slider.value;
            // The slider fraction is shown times five with one decimal, so 0.5 displays as "2.5";
            // invariant culture keeps a dot as separator, matching the parse in OnNoteSpeedChange.
            m_Input.value = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F1}", (btnSpeedValue * 5f));
        }
        /// <summary>
        /// 清空选择状态
        /// </summary>
        public void ClearCheck(int checkid)
        {
            // Records the new skin and unchecks every item; the clicked item sets its own check
            // only after this returns, so it ends up the one checked. The preview is then reloaded
            // for the new skin.
            curSkinNum = checkid;
            for (int i = 0; i < noteSkinPreList.Count; ++i)
            {
                noteSkinPreList[i].SetCheckShow(false);
            }
            SetNoteSkin();

        }
        /// <summary>
        /// 返回激活皮肤数据
        /// </summary>
        /// <param name="msgCode"></param>
        void OnActiveNoteSkinRes(uint msgCode)
        {
            // A zero code means success: the pending id is added to this list and to the player's
            // active note list, the matching item unlocks, and every item rereads its material
            // count because materials were spent. Any other code is used as a localization key for
            // the message shown.
            if (msgCode == 0)
            {
                SelfSkinsList.Add(tempId);
                ClientData.ClientPlayer.ActivedNoteList.Add((byte)tempId);
                for (int i = 0; i < noteSkinPreList.Count; ++i)
                {
                    if (noteSkinPreList[i].SkinID == tempId)
                        noteSkinPreList[i].OnActiveNoteRes();
                    noteSkinPreList[i].OnRefreshHaveNum();
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(global::Localization.Get(msgCode.ToString()));
            }
        }
        /// <summary>
        /// 向服务器发激活消息
        /// </summary>
        public void OnSendActiveNoteSkin(uint id)
        {
            // The id is stored for the reply handler; a second request sent before the reply
            // replaces it.
            CSingleton<ClientData.ClientPlayer>.Singleton.SendActivateGALSAVANNote(id);
            tempId = id;
        }
        /// <summary>
        /// 点击保存
        /// </summary>
        /// <param name="go"></param>
        void OnClickSave(GameObject go)
        {
            // The stored speed is the slider fraction, not the displayed value, matching what
            // Start reads back.
            CSingleton<ClientData.ClientSetting>.Singleton.GALSAVANBtnSpeed = m_Slider.value;
            CSingleton<ClientData.ClientSetting>.Singleton.GALSAVANNoteSkin = curSkinNum;
            UIMessageMgr.ShowMessageTips(global::Localization.Get("保存成功!"));
        }

        /// <summary>
        /// 滑动速度滑块
        /// </summary>
        void OnSliderChange()
        {
            SetChangeSliderValueShow();
        }
        /// <summary>
        /// 修改速度
        /// </summary>
        void OnNoteSpeedChange()
        {
            // Typed text is parsed with the invariant culture, rounded to one decimal and clamped
            // to 0..5, then written back and turned into a slider fraction. E.g. "3.14" becomes
            // 3.1 and slider 0.62; "7" becomes 5 and slider 1; empty text counts as 2.5, giving
            // 0.5.
            string str = m_Input.value;
            if (string.IsNullOrEmpty(str))
                str = "2.5";
            float speed = float.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
            speed = Mathf.Round(speed * 10) / 10;
            if (speed > 5)
            {
                speed = 5;
            }
            else if (speed < 0)
            {
                speed = 0;
            }
            m_Input.value = speed.ToString(System.Globalization.CultureInfo.InvariantCulture);
            m_Slider.value = speed / 5f;
        }

        void OnDestroy()
        {
            // Unsubscribing here stops the messenger from calling a destroyed object; the preview
            // asset is then released and the slot textures cleared.
            Common.Messenger.Messenger<uint>.RemoveListener("Str_OnActivatedGALSAVANNoteSkinRes", OnActiveNoteSkinRes);
            if (imageAsset != null)
                imageAsset.Destroy();
            imageAsset = null;
            for (int i = 0; i < m_NoteSkinTexArr.Length; ++i)
            {
                m_NoteSkinTexArr[i].mainTexture = null;
            }
        }
    }

    /// <summary>
    /// One row in the skin list: it shows the skin image and name, plus a lock, the activation
    /// panel and the needed material count while the skin is unowned. Its clicks go to the owning
    /// controller for selection and activation requests.
    /// </summary>
    public class UI_SettingNoteItem : MonoBehaviour
    {
        [SerializeField]
        private UITextureEx m_bg;//背景图
        [SerializeField]
        private UILabel m_NoteNameLabel;//名称
        [SerializeField]
        private UITexture m_NoteSkinTex;//皮肤图
        [SerializeField]
        private GameObject m_Lock;//锁
        [SerializeField]
        private UITexture m_Sign;//材料 图片
        [SerializeField]
        private UILabel m_NeedNumLabel;//所需个数
        [SerializeField]
        private GameObject m_ExchangeBtn;//激活按钮
        [SerializeField]
        private GameObject m_ExchangeMode;//激活面板
        [SerializeField]
        private GameObject m_Check;//选中图

        private uint skinID;//皮肤id
        private bool isLock = true;
        private bool isOwn;
        private UISettingCtrl_Note ctrl;
        private Item_t_noteskin item;
        private Item_t_item materialItem;//材料
        private uint haveNum;//拥有数量
        private uint needNum;//激活需要数量
        private ClientData.ClientItemData material;
        private Common.MainImageAssetItem asset;
        private Common.MainImageAssetItem noteAsset;
        /// <summary>
        /// Activation cost from the skin config: entry 0 is used as the material item id and entry
        /// 1 as the required count; an empty list means no cost is shown.
        /// </summary>
        List<int> confMsg = new List<int>();
        public uint SkinID
        {
            get { return skinID; }
        }
        void Awake()
        {
            m_bg.SetMainTexture("CommonTex/", "ItemBG_9", true, false, false);
        }

        /// <summary>
        /// 初始化皮肤表格
        /// </summary>
        public void Init(Item_t_noteskin _item, UISettingCtrl_Note _ctrl, int curId)
        {
            // Click handlers are set here, not in Awake, so they exist only once Init has run;
            // ownership comes from the controller's list, which must already be filled.
            UIEventListener.Get(gameObject).onClick = OnClickSkinNote;//本面板点击
            UIEventListener.Get(m_ExchangeBtn).onClick = OnClickExchangeSkin;//激活按钮
            ctrl = _ctrl;
            item = _item;
            confMsg = item.GetNoteCost();
            skinID = item.f_NoteSkinID;
            // Checked only when this skin equals the skin number currently in use.
            m_Check.SetActive(skinID == curId);
            isOwn = _ctrl.SelfSkinsList.Contains(skinID);//查看是否拥有
            //名称
            m_NoteNameLabel.text = item.f_NoteSkinName;
            m_Lock.SetActive(!isOwn);
            m_ExchangeMode.SetActive(!isOwn);
            ShowTex();
        }
        /// <summary>
        /// 生成所需材料的图片
        /// </summary>
        void ShowTex()
        {
            // The cost display applies only to unowned skins. With a cost it shows "have/need",
            // e.g. 3/5, and loads the material's icon, replacing any earlier icon asset; with no
            // cost the activation panel is hidden. The skin image itself is loaded in every case.
            if (!isOwn)
            {
                if (confMsg.Count > 0)
                {
                    haveNum = CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount((uint)confMsg[0]);
                    needNum = (uint)confMsg[1];
                    m_NeedNumLabel.text = string.Format("{0}/{1}", haveNum, needNum);
                    materialItem = Config_t_item.Singleton.GetConfig((uint)confMsg[0]);
                    if (asset != null)
                        asset.Destroy();
                    asset = new MainImageAssetItem("ItemIcon/", materialItem.f_IconName, true, false);
                    asset.Load(() =>
                    {
                        m_Sign.mainTexture = asset.TexObject;
                    });
                }
                else
                {
                    m_ExchangeMode.SetActive(false);
                }
            }
            noteAsset = new MainImageAssetItem("Dacne_GALSAVAN", string.Format("noteskin_{0}", skinID), true, false);
            noteAsset.Load(() =>
            {
                m_NoteSkinTex.mainTexture = noteAsset.TexObject;
            });
        }

        /// <summary>
        /// 点击换皮肤
        /// </summary>
        /// <param name="go"></param>
        void OnClickSkinNote(GameObject go)
        {
            //如果没有激活，就不能换皮肤
            if (!isOwn)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(global::Localization.Get("您还没有激活皮肤，无法设置！"));
            }
            else
            {
                ctrl.ClearCheck((int)skinID);
                SetCheckShow(true);
            }
        }
        /// <summary>
        /// 点击激活皮肤
        /// </summary>
        /// <param name="go"></param>
        void OnClickExchangeSkin(GameObject go)
        {
            //激活皮肤
            if (haveNum < needNum)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(global::Localization.Get("材料不足！"));
                return;
            }
            else
            {
                ctrl.OnSendActiveNoteSkin(skinID);
            }
        }
        /// <summary>
        /// 服务器激活返回激活图片
        /// </summary>
        public void OnActiveNoteRes()
        {
            // Called by the controller after a successful reply; hides the lock and the panel, and
            // allows selection from then on.
            m_Lock.SetActive(false);
            m_ExchangeMode.SetActive(false);
            isOwn = true;
        }

        public void OnRefreshHaveNum()
        {
            // Rereads the held count after any activation so every row's count reflects the
            // materials spent.
            if (confMsg.Count > 0)
            {
                haveNum = CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount((uint)confMsg[0]);
                needNum = (uint)confMsg[1];
                m_NeedNumLabel.text = string.Format("{0}/{1}", haveNum, needNum);
            }
        }
        /// <summary>
        /// 设置选中
        /// </summary>
        /// <param name="isShow"></param>
        public void SetCheckShow(bool isShow)
        {
            m_Check.SetActive(isShow);
        }

        void OnDestroy()
        {
            // Both loaded assets are released and the textures they fed are cleared.
            if (asset != null)
                asset.Destroy();
            asset = null;
            if (noteAsset != null)
                noteAsset.Destroy();
            noteAsset = null;
            m_NoteSkinTex.mainTexture = null;
            m_Sign.mainTexture = null;
        }
    }
}
