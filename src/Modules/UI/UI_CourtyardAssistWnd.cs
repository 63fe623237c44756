/*
 * Shows the local player's profile and courtyard help-point progress over the reward stages listed
 * in Config_t_home_helppoint, and lets the player claim a reached stage's gift or preview an
 * unreached one. OnShowWnd fills the profile, resets every stage to unreached and unclaimed with
 * an empty slider, and requests reward info from ClientCourtyard. GetHelpPointRewardInfoRes then
 * stores the point total in m_nHelpPoint and redraws every stage. OnClickGift uses that total to
 * choose between claim and preview, and GetHelpPointRewardRes marks one stage as claimed. The
 * serialized arrays are indexed in step with the config array, so each needs at least as many
 * elements as there are config rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
using JallaRa;
using ClientData;

namespace Modules.UI
{
    public class UI_CourtyardAssistWnd : UIWndBase
    {
        #region 成员变量
        [UnityEngine.Serialization.FormerlySerializedAs("m_TexBg")]
        [SerializeField]
        private UITextureEx m_TexBg;              // 面板背景贴图
        [UnityEngine.Serialization.FormerlySerializedAs("m_BtnClose")]
        [SerializeField]
        private GameObject m_BtnClose;            // 关闭按钮

        [UnityEngine.Serialization.FormerlySerializedAs("m_BtnClose1")]
        [SerializeField]
        private GameObject m_BtnClose1;            // 关闭按钮

        [UnityEngine.Serialization.FormerlySerializedAs("m_TexHead")]
        [SerializeField]
        private UITextureEx m_TexHead;            // 头像
        [UnityEngine.Serialization.FormerlySerializedAs("m_TexHeadFrame")]
        [SerializeField]
        private UITextureEx m_TexHeadFrame;       // 头像框
        [UnityEngine.Serialization.FormerlySerializedAs("m_LblName")]
        [SerializeField]
        private UILabel m_LblName;                // 名字
        [UnityEngine.Serialization.FormerlySerializedAs("m_SpriteSex")]
        [SerializeField]
        private UISprite m_SpriteSex;             // 性别
        [UnityEngine.Serialization.FormerlySerializedAs("m_LblLevel")]
        [SerializeField]
        private UILabel m_LblLevel;               // 等级
        [UnityEngine.Serialization.FormerlySerializedAs("m_LblHomeLevel")]
        [SerializeField]
        private UILabel m_LblHomeLevel;           // 庭院等级
        [UnityEngine.Serialization.FormerlySerializedAs("m_LblValue")]
        [SerializeField]
        private UILabel m_LblValue;               // 协助值
        [UnityEngine.Serialization.FormerlySerializedAs("m_LblBuffer")]
        [SerializeField]
        private UILabel m_LblBuffer;              // 加成
        [UnityEngine.Serialization.FormerlySerializedAs("m_Slider")]
        [SerializeField]
        private UISlider[] m_Slider;              // 进度条
        [UnityEngine.Serialization.FormerlySerializedAs("m_Gift")]
        [SerializeField]
        private GameObject[] m_Gift;              // 礼包
        [UnityEngine.Serialization.FormerlySerializedAs("m_Open")]
        [SerializeField]
        private GameObject[] m_Open;              // 已领取
        [UnityEngine.Serialization.FormerlySerializedAs("m_Close")]
        [SerializeField]
        private GameObject[] m_Close;             // 未领取
        [UnityEngine.Serialization.FormerlySerializedAs("m_Light")]
        [SerializeField]
        private GameObject[] m_Light;             // 可领取光效
        [UnityEngine.Serialization.FormerlySerializedAs("m_Point")]
        [SerializeField]
        private GameObject[] m_Point;             // 达成标记
        [UnityEngine.Serialization.FormerlySerializedAs("m_LblValues")]
        [SerializeField]
        private UILabel[] m_LblValues;            // 阶段值
        #endregion

        /// <summary>
        /// 创建窗口 
        /// </summary>
        public static void CreateWnd()
        {
            // Shows the assist window synchronously through UIManager under the ui_courtyard flag.
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_assist, UIFlag.none, false);
        }

        /// <summary>
        /// 设置窗口标识
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_courtyard_assist;
        }

        /// <summary>
        /// 初始化窗口
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
        }

        /// <summary>
        /// 注册事件
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // The message names and handlers must match those in RemoveMessage exactly, or a
            // hidden window keeps receiving responses.
            Common.Messenger.Messenger<GameMsg_S2C_GetHelpPointRewardInfoRes>.AddListener("str_HomeGetHelpPointRewardInfoRes", GetHelpPointRewardInfoRes);
            Common.Messenger.Messenger<GameMsg_S2C_GetHelpPointRewardRes>.AddListener("str_HomeGetHelpPointRewardRes", GetHelpPointRewardRes);
        }

        /// <summary>
        /// 卸载事件
        /// </summary>
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Common.Messenger.Messenger<GameMsg_S2C_GetHelpPointRewardInfoRes>.RemoveListener("str_HomeGetHelpPointRewardInfoRes", GetHelpPointRewardInfoRes);
            Common.Messenger.Messenger<GameMsg_S2C_GetHelpPointRewardRes>.RemoveListener("str_HomeGetHelpPointRewardRes", GetHelpPointRewardRes);
        }

        /// <summary>
        /// 窗口显示调用
        /// </summary>
        /// <param name="wndData"></param>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            RoleInfoData _roleInfo = CSingleton<ClientPlayer>.Singleton.RoleInfo;
            m_TexBg.SetMainTexture("CommonTex/", "panel_bg_new", true, false, false);

            // The head photo loads asynchronously; OnHeadIconChange sets the texture when it
            // arrives.
            PhotoLoadHelp.instance.LoadPhotoItem(_roleInfo.SereverID, _roleInfo.RoleID, 0, true, true, OnHeadIconChange);

            string _frameName = ItemCommonDef.GetPlayerFrameName(_roleInfo.HeadFrame);
            m_TexHeadFrame.SetMainTexture("ItemIcon/", _frameName, true, false, false);
            
            m_LblName.text = _roleInfo.RoleName;
            m_SpriteSex.spriteName = _roleInfo.SpriteSex;
            m_LblLevel.text = String.Format("Lv.{0}", _roleInfo.Level);
            // The courtyard level is shown as a bare number, unlike the "Lv." format of the player
            // level.
            m_LblHomeLevel.text = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nLevel.ToString();

            // 关闭按钮事件
            UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
            UIEventListener.Get(m_BtnClose1).onClick = OnClickClose;

            // Placeholders until the server response arrives: "0" points and a multiplier of 1.0f,
            // which formats as "x1".
            m_LblValue.text = "0";
            m_LblBuffer.text = String.Format("x{0}", 1.0f);

            Item_t_home_helppoint[] point = Config_t_home_helppoint.Singleton.Array;
            for (int i = 0, count = point.Length; i < count; i++)
            {
                Item_t_home_helppoint _point = point[i];

                // Each stage starts closed, unlit, unmarked and with an empty slider, so a
                // reopened window does not show stale state before the response.
                m_Slider[i].value = 0.0f;
                m_LblValues[i].text = _point.f_HelpPointStageLine.ToString();

                // The gift object is renamed to its stage threshold, for example "100".
                // OnClickGift parses this name back to find which stage was clicked.
                m_Gift[i].name = m_LblValues[i].text;
                m_Close[i].SetActive(true);
                m_Open[i].SetActive(false);
                m_Light[i].SetActive(false);
                m_Point[i].SetActive(false);

                UIEventListener.Get(m_Gift[i]).onClick = OnClickGift;
            }

            // 获取礼包列表
            CSingleton<ClientCourtyard>.Singleton.GetHelpPointRewardInfo();
        }

        /// <summary>
        /// 窗口关闭调用
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        #region 事件处理
        /// <summary>
        /// 图标改变
        /// </summary>
        /// <param name="_data"></param>
        void OnHeadIconChange(PhotoItem _data)
        {
            m_TexHead.mainTexture = _data.texture;
        }

        /// <summary>
        /// 点击关闭
        /// </summary>
        /// <param name="go"></param>
        private void OnClickClose(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// 点击礼物图标
        /// </summary>
        /// <param name="go"></param>
        private void OnClickGift(GameObject go)
        {
            // The value parses only because OnShowWnd renamed the gift to its numeric threshold.
            uint value = uint.Parse(go.name);
            // m_nHelpPoint starts at 0 and is set only by GetHelpPointRewardInfoRes; OnShowWnd
            // does not reset it, so until a response arrives it holds the last received value.
            // This branch does not check whether the stage was already claimed.
            if (m_nHelpPoint >= value)
            {
                CSingleton<ClientCourtyard>.Singleton.GetHelpPointReward(value);
            }
            else
            {
                // For a stage not yet reached, its award string is parsed into item ID and count
                // pairs, each pair becomes a ClientItemData, and the list is shown in a preview
                // window.
                List<ClientItemData> _rewardItems = new List<ClientItemData>();
                Item_t_home_helppoint _info = Config_t_home_helppoint.Singleton.GetPointByValue(value);
                List<RewardItemElem> _items = new List<RewardItemElem>();
                GameHelper.ParseRewardItems(_info.f_HelpPointStageAward, ref _items);

                for(int i = 0,count = _items.Count;i<count;i++)
                {
                    _rewardItems.Add(ClientItemData.CreateItem(_items[i].m_nItemID, _items[i].m_nCount));
                }

                UI_ItemRewardPreviewWnd.Create(_rewardItems.ToArray());
            }
        }
        #endregion

        #region net event
        /// <summary>
        /// Latest help-point total from the server, used by OnClickGift and by the stage redraw.
        /// </summary>
        private uint m_nHelpPoint;                      // 协助值

        /// <summary>
        /// 礼包信息返回
        /// </summary>
        private void GetHelpPointRewardInfoRes(GameMsg_S2C_GetHelpPointRewardInfoRes msg)
        {
            m_nHelpPoint = msg.m_nHelpPoint;
            m_LblValue.text = m_nHelpPoint.ToString();
            // The multiplier comes from the config row whose range contains the current total, not
            // from a stage threshold.
            m_LblBuffer.text = String.Format("x{0}", Config_t_home_helppoint.Singleton.GetPointByRangleValue(m_nHelpPoint).f_HelpPointAwardBuff);

            Item_t_home_helppoint lastPoint = null;

            Item_t_home_helppoint[] point = Config_t_home_helppoint.Singleton.Array;
            for (int i = 0, count = point.Length; i < count; i++)
            {
                Item_t_home_helppoint _point = point[i];
                // A threshold missing from the reward map counts as not claimed.
                bool _gotReward = msg.m_Reward.ContainsKey(_point.f_HelpPointStageLine) ? msg.m_Reward[_point.f_HelpPointStageLine] : false;
                // A claimed stage shows Open and an unclaimed one shows Close. Light appears only
                // on a stage that is reached but unclaimed, and Point marks every reached stage,
                // claimed or not.
                bool _canGetReward = m_nHelpPoint >= _point.f_HelpPointStageLine;
                m_Close[i].SetActive(!_gotReward);
                m_Open[i].SetActive(_gotReward);
                m_Light[i].SetActive(!_gotReward && _canGetReward);
                m_Point[i].SetActive(_canGetReward);

                // Each slider covers only the span from the previous threshold to its own. With
                // thresholds 100 and 300 and 250 points, stage 0 gets 250/100 and stage 1 gets
                // (250-100)/200 = 0.75. This assumes the config rows are in ascending threshold
                // order.
                int residue = lastPoint != null ? (int)(m_nHelpPoint - lastPoint.f_HelpPointStageLine) : (int)m_nHelpPoint;
                uint total = lastPoint != null ? _point.f_HelpPointStageLine - lastPoint.f_HelpPointStageLine : _point.f_HelpPointStageLine;

                // The uint subtraction wraps when the total is below the previous threshold. With
                // 50 points against 100, the cast gives -50, which is clamped to 0 so the slider
                // shows empty.
                if (residue <= 0)
                {
                    residue = 0;
                }
                
                // For a stage already passed, percent is above 1, as in 2.5 in the example, and is
                // passed to the slider as is.
                float percent = residue / (float)total;

                m_Slider[i].value = percent;

                // The row is kept as the lower bound for the next stage's span.
                lastPoint = _point;
            }
        }

        /// <summary>
        /// 礼包领取返回
        /// </summary>
        private void GetHelpPointRewardRes(GameMsg_S2C_GetHelpPointRewardRes msg)
        {
            Item_t_home_helppoint[] point = Config_t_home_helppoint.Singleton.Array;
            for (int i = 0, count = point.Length; i < count; i++)
            {
                // The reply's m_RechargeId is matched against stage thresholds, the same values
                // the gifts are named by.
                if (Config_t_home_helppoint.Singleton.Array[i].f_HelpPointStageLine == msg.m_RechargeId)
                {
                    // Only the claim visuals change here; Point and the slider keep what the last
                    // info response set. The loop stops at the first stage whose threshold
                    // matches.
                    bool value = true;
                    m_Close[i].SetActive(!value);
                    m_Open[i].SetActive(value);
                    m_Light[i].SetActive(!value);
                    break;
                }
            }
        }
        #endregion
    }
}
