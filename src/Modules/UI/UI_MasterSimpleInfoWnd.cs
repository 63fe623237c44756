/*
 * Edits the master's tags and online time slot. On show it reads the starting tags and time tag,
 * keeps them as the initial values and works on a copy; tag slots are drawn in OnReadShow. The add
 * buttons and the shown tags open the tag window, whose callback replaces the working list. The
 * online panel picks a time slot by button name. Closing compares current against initial values:
 * a change sends the set-tag request and the window closes when SetTagRes fires, otherwise it
 * closes at once.
 */
using Common.Messenger;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using System.Linq;
using System.Collections.Generic;
using Modules.UI;
using UnityEngine;

namespace Modules.UI
{
    public class UI_MasterSimpleInfoWnd : UI_AutoSortDepthExBase
    {
        [SerializeField]
        private UIGrid tagGrid;
        [SerializeField]
        private GameObject[] addTag;
        [SerializeField]
        private UI_Cell_Master_Tag[] curTags;

        [SerializeField]
        private GameObject online;
        [SerializeField]
        private GameObject onlinePanel;
        [SerializeField]
        private GameObject onlineClose;
        [SerializeField]
        private GameObject[] onlineList;
        [SerializeField]
        private UILabel lblOnline;

        private MasterInfo masterInfo;
        /// <summary>
        /// The starting tags as read on show. This holds the source list itself, not a copy, and is
        /// only compared against.
        /// </summary>
        private List<uint> initTags = new List<uint>();

        /// <summary>
        /// Working tag list, edited through the tag window and sent on close if it differs from
        /// initTags.
        /// </summary>
        private List<uint> listTags = new List<uint>();
        private EMasterApplyTimeTag initTimeTag;
        private EMasterApplyTimeTag timeTag;

        public static void CreateUI()
        {
            UIManager.ShowUISync(UIFlag.ui_master, UIFlag.ui_master_simple_info);
        }

        protected override UIFlag UIFlag => UIFlag.ui_master_simple_info;
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            CSingleton<ClientMaster>.Singleton.SetTagRes += SetTagRes;
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            CSingleton<ClientMaster>.Singleton.SetTagRes -= SetTagRes;
        }

        protected override void InitWndOnAwakeEx()
        {
            for (int i = 0; i < addTag.Length; i++)
            {
                UIEventListener.Get(addTag[i]).onClick = OnClickAddTag;
            }
            UIEventListener.Get(online).onClick = OnClickOnline;
            for (int i = 0; i < onlineList.Length; i++)
            {
                UIEventListener.Get(onlineList[i]).onClick = OnClickOnlineList;
            }
            UIEventListener.Get(onlineClose).onClick = OnClickCloseOnline;
        }

        protected override void OnShowWndEx(UIWndData wndData)
        {
            base.OnShowWndEx(wndData);
            masterInfo = CSingleton<ClientMaster>.Singleton.MasterInfo;

            bool hasMaster = CSingleton<ClientMaster>.Singleton.HasMaster;
            // With a master, the values come from the master player's base record; without one,
            // they come from ClientMaster's own tag list and time tag.
            initTags = hasMaster ? masterInfo.Player.m_nBase.m_setTag : CSingleton<ClientMaster>.Singleton.ListTag;
            timeTag = initTimeTag = hasMaster ? (EMasterApplyTimeTag)masterInfo.Player.m_nBase.m_nTimeTag : (EMasterApplyTimeTag)CSingleton<ClientMaster>.Singleton.TimeTag;

            // Copied so that edits never touch the list initTags points to.
            listTags = new List<uint>(initTags);
            SetOnline(initTimeTag);
        }

        public override void OnReadShow()
        {
            // Tag slots are drawn here rather than in OnShowWndEx.
            SetTags();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        protected override void OnClickClose(GameObject go)
        {
            // The change test runs in three steps: time tag, then tag count, then membership. By
            // the third step the counts are equal, so newMore is false and each current tag is
            // looked up in initTags; order alone doesn't count as a change. Example: initial {1,2}
            // and current {2,5} have equal counts, and since 5 is missing from initTags, sendM is
            // set.
            bool sendM = initTimeTag != timeTag;
            if (!sendM)
            {
                sendM = listTags.Count != initTags.Count;
            }
            if (!sendM)
            {
                bool newMore = listTags.Count < initTags.Count;
                int max = newMore ? initTags.Count : listTags.Count;
                for (int i = 0; i < max; i++)
                {
                    if (newMore)
                    {
                        if (!listTags.Contains(initTags[i]))
                        {
                            sendM = true;
                            break;
                        }
                    }
                    else
                    {
                        if (!initTags.Contains(listTags[i]))
                        {
                            sendM = true;
                            break;
                        }
                    }
                }
            }
            if (sendM)
            {
                // The window closes only when SetTagRes fires for the server's reply.
                CSingleton<ClientMaster>.Singleton.SendMasterSetTag(timeTag, listTags);
            }
            else
            {
                SetTagRes();
            }
        }
        private void SetTagRes()
        {
            // Calls the base close directly to skip the change test in the override.
            base.OnClickClose(null);
        }

        private void OnClickAddTag(GameObject go)
        {
            // The callback swaps in the list handed back and redraws the slots.
            System.Action<List<uint>> action = (List<uint> tags) =>
            {
                listTags = tags;
                SetTags();
            };
            // The tag window works on a copy of listTags; only its confirm hands the new list back.
            UI_MasterTagWnd.CreateUI(new MasterTagParam() { curTags = listTags, action = action });
        }

        private void SetTags()
        {
            // Assumes addTag has at least as many entries as curTags. Example: with 2 tags and 3
            // slots, slots 0 and 1 show tags and slot 2 shows the add button.
            int max = curTags.Length;
            for (int i = 0; i < max; i++)
            {
                addTag[i].SetActive(listTags.Count <= i);
                if (listTags.Count > i)
                {
                    Item_t_master_tag tag = Config_t_master_tag.Singleton.GetConfig(listTags[i]);
                    curTags[i].Show(tag, ActionTag);
                }
                else
                {
                    curTags[i].Hide();
                }
            }
            tagGrid.Reposition();
        }

        private void ActionTag(Item_t_master_tag tag)
        {
            // Clicking any shown tag reopens the tag window; the tag passed in isn't used.
            OnClickAddTag(null);
        }

        private void OnClickOnline(GameObject go)
        {
            onlinePanel.SetActive(true);
        }

        private void OnClickCloseOnline(GameObject go)
        {
            onlinePanel.SetActive(false);
        }

        private void OnClickOnlineList(GameObject go)
        {
            // The time slot comes from the clicked button's GameObject name, and a name that
            // doesn't parse leaves 0. The value is cast through byte to the enum.
            int timeTag = 0;
            int.TryParse(go.name, out timeTag);
            SetOnline((EMasterApplyTimeTag)(byte)timeTag);
            onlinePanel.SetActive(false);
        }

        private void SetOnline(EMasterApplyTimeTag timeTag)
        {
            // Only the pending value and the label change here; the value is sent on close.
            this.timeTag = timeTag;
            lblOnline.text = GetStrOnline(timeTag);
        }

        public static string GetStrOnline(EMasterApplyTimeTag timeTag)
        {
            // Values outside the four cases return an empty string.
            string str = "";
            switch (timeTag)
            {
                case EMasterApplyTimeTag.EMasterApplyTimeTag_All:
                    str = Localization.Get("全天");
                    break;
                case EMasterApplyTimeTag.EMasterApplyTimeTag_Morning:
                    str = Localization.Get("上午");
                    break;
                case EMasterApplyTimeTag.EMasterApplyTimeTag_Afternoon:
                    str = Localization.Get("下午");
                    break;
                case EMasterApplyTimeTag.EMasterApplyTimeTag_Night:
                    str = Localization.Get("晚上");
                    break;
            }
            return str;
        }
    }
}
