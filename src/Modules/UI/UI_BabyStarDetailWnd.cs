/*
 * Lists every row of the baby star config in a grid, one cloned template per row, each showing two
 * time texts, a constellation icon and a name. A label shows the current server time. OnShowWnd
 * builds the rows and starts RefreshTime, repeating every 0.3 seconds, and OnHideWnd cancels it.
 * The close button plays the hide animation with Close as its callback.
 */
using System;
using Common.Messenger;
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 宝宝星座详情
    /// </summary>
    public class UI_BabyStarDetailWnd : UI_AutoSortDepthWnd
    {
        [SerializeField] private Transform m_root;
        [SerializeField] private GameObject m_btnClose;
        [SerializeField] private BackAndForthWindow m_anim;
        [SerializeField] private GameObject m_objTemplate;
        [SerializeField] private UIGrid m_grid;
        [SerializeField] private UILabel m_labelTime;

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_baby_star_detail; }
        }

        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_baby_house, Modules.UI.UIFlag.ui_baby_star_detail);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_btnClose).onClick = go => this.Hide();
        }

        private void ResetStarObj(GameObject obj, Item_t_baby_star config)
        {
            obj.SetActive(true);
            // Objects are named by two-digit star ID; for example, ID 3 becomes 03 and ID 12 stays
            // 12.
            obj.name = config.f_StarID.ToString("D2");
            obj.transform.parent = this.m_grid.transform;
            obj.transform.localScale = Vector3.one;
            // The template must contain children named _@Time1, _@Time2 and Star, with _@Label
            // under Star. If one is missing, Find returns null and the GetComponent call on it
            // throws.
            UILabel label1 = obj.transform.Find("_@Time1").GetComponent<UILabel>();
            UILabel label2 = obj.transform.Find("_@Time2").GetComponent<UILabel>();
            UISprite spriteIcon = obj.transform.Find("Star").GetComponent<UISprite>();
            UILabel name = spriteIcon.transform.Find("_@Label").GetComponent<UILabel>();
            label1.text = config.f_Time1_Show;
            label2.text = config.f_Time2_Show;
            // The icon sprite uses the raw ID after constellation/, without the two-digit padding
            // used for the object name.
            spriteIcon.spriteName = "constellation/" + config.f_StarID;
            name.text = config.f_StarName;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_root.localScale = new Vector3(0.1f, 0.1f);
            m_anim.Show();

            foreach (var config in Config_t_baby_star.Singleton.Array)
            {
                var instance = GameObject.Instantiate(m_objTemplate);
                this.ResetStarObj(instance, config);
            }

            m_grid.Reposition();
            // The guard keeps a second show from starting another repeating timer. The zero delay
            // fills the label at once.
            if (!IsInvoking("RefreshTime"))
            {
                InvokeRepeating("RefreshTime", 0, 0.3f);
            }
        }

        private void RefreshTime()
        {
            var now = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            // Each field is padded to two digits; for example, 9:05:07 shows as 09:05:07.
            var fmt = Localization.Get("当前时间   {0:D2}:{1:D2}:{2:D2}");
            m_labelTime.text = string.Format(fmt, now.Hour, now.Minute, now.Second);
        }

        public void Hide()
        {
            m_anim.Hide();
            m_anim.OnHide = Close;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Stops the repeating time update started in OnShowWnd.
            CancelInvoke("RefreshTime");
        }
    }
}
