/*
 * Drives the window where the player opens one of three treasure boxes with keys. OnShowWnd reads
 * the key count passed in the window data, then builds the three box buttons or reuses them. The
 * box buttons talk back through two messages. The mask message turns the input mask on or off and
 * updates the key label; when the mask goes off, the retry button appears. The magnification
 * message formats the reward text and shows it three seconds later in place of the background.
 * Retry sets every box back to closed.
 */
using System;
using System.Collections.Generic;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    public class UI_SongZi_OpenTreasure : UIWndBase
    {
        [SerializeField]
        GameObject m_Hide;
        [SerializeField]
        GameObject m_Mask;
        [SerializeField]
        public UILabel lblContent;
        [SerializeField]
        UITextureEx Bg;
        [SerializeField]
        public GameObject m_Btn_Again;
        [SerializeField]
        GameObject m_RewardLabel;
        [SerializeField]
        GameObject m_Btn_Obj;
        [SerializeField]
        UIGrid m_Btn_Grid;
        /// <summary>
        /// Buttons are kept across showings and reused by InitBoxs rather than created again.
        /// </summary>
        List<UI_SongZi_Treasure_Button> itemList = new List<UI_SongZi_Treasure_Button>();
        /// <summary>
        /// Set only from the window data; IsShowMask's parameter of the same name shadows it, so
        /// mask messages change the label but not this field.
        /// </summary>
        uint keyCount;
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_RewardLabel.SetActive(false);
            UIEventListener.Get(m_Hide).onClick = OnClickHide;
            UIEventListener.Get(m_Btn_Again).onClick = OnClickAgain;
            Bg.SetMainTexture("Activity/TextureBg/", "songzi_treasure_choose", true, true, false);
        }
        /// <summary>
        /// Restores the background, hides the reward text and retry button, and closes every box
        /// for another round.
        /// </summary>
        void OnClickAgain(GameObject go)
        {
            Bg.gameObject.SetActive(true);
            m_Btn_Again.SetActive(false);
            m_RewardLabel.SetActive(false);
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].ReSetBoxState();
            }
        }

        void OnClickHide(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        public static void CreateUI()
        {
            // Opened on top of the main treasure window, whose flag comes first.
            UIManager.ShowUISync(UIFlag.ui_songzi_treasure, UIFlag.ui_songzi_treasure_open);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_songzi_treasure_open;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Both messages are broadcast by UI_SongZi_Treasure_Button when an extract result
            // arrives.
            Common.Messenger.Messenger<bool, byte>.AddListener("Str_ShowSongZiTreasureMask", IsShowMask);
            Common.Messenger.Messenger<uint, byte>.AddListener("Str_ShowSongZiTreasureStrMagnification", ResetTips);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Common.Messenger.Messenger<bool, byte>.RemoveListener("Str_ShowSongZiTreasureMask", IsShowMask);
            Common.Messenger.Messenger<uint, byte>.RemoveListener("Str_ShowSongZiTreasureStrMagnification", ResetTips);
        }

        void ResetTips(uint arg1, byte arg2)
        {
            // arg1 is in hundredths: 250 gives 2.5, and 1234 gives 12.34 after rounding to two
            // places.
            double times = System.Math.Round(arg1 / 100.0, 2);
            m_RewardLabel.transform.GetComponent<UILabel>().text = string.Format(Localization.Get("恭喜获得{0}倍返利"), times);
            // Invoke looks the method up by name, so the string must match ShowRewardTip.
            Invoke("ShowRewardTip", 3);
        }

        private void ShowRewardTip()
        {
            Bg.gameObject.SetActive(false);
            m_RewardLabel.SetActive(true);
        }

        /// <summary>
        /// Called with true while a box animates and with false when it finishes, which brings back
        /// the retry button.
        /// </summary>
        void IsShowMask(bool arg1, byte keyCount)
        {
            m_Mask.SetActive(arg1);
            lblContent.text = keyCount.ToString();
            if (arg1 == false)
            {
                m_Btn_Again.SetActive(true);
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData != null && wndData.ExData != null)
            {
                // ExData is unboxed as a byte, so the opener must pass a boxed byte; the main
                // window passes its key count.
                keyCount = (byte)wndData.ExData;
            }
            m_Btn_Again.SetActive(false);
            showCount();
            InitBoxs();
        }
        void showCount()
        {
            lblContent.text = keyCount.ToString();
        }
        /// <summary>
        /// Fills three slots by index, creating a button only when none exists yet at that index.
        /// Each button is named after its index and receives the index plus this window.
        /// </summary>
        void InitBoxs()
        {
            int target = 0;
            for (int i = 0; i < 3; i++)
            {
                UI_SongZi_Treasure_Button item;
                // True only when the list has no button at this index yet.
                if (itemList.Count < target + 1)
                {
                    item = GameObject.Instantiate(m_Btn_Obj.gameObject, m_Btn_Grid.transform).GetComponent<UI_SongZi_Treasure_Button>();
                    item.gameObject.SetActive(true);
                    itemList.Add(item);
                }
                else
                {
                    item = itemList[target];
                }
                item.gameObject.name = target.ToString();
                item.Show(target, this);
                ++target;
            }
            m_Btn_Grid.GetComponent<UIGrid>().Reposition();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }
    }
}
