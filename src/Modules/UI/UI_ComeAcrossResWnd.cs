/*
 * Plays a one-shot banner for an encounter result, either friends or lovers, and closes itself
 * once the animation's show callback fires. Create opens it through UIManager with the result as
 * the last argument, and OnShowWnd casts ExData back to EMeetRes.
 */
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 偶遇成功恋爱成功窗体
    /// </summary>
    public class UI_ComeAcrossResWnd : UI_AutoSortDepthWnd
    {
        [SerializeField] BackAndForthWindow anim;
        [SerializeField] UISprite tipSpr;

        EMeetRes currMeetRes;

        protected override UIFlag UIFlag
        {
            get
            {
                return UIFlag.ui_come_across_res;
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Without extra data, currMeetRes keeps its previous value, which is the enum default
            // on the first show.
            if (wndData != null && wndData.ExData != null)
            {
                currMeetRes = (EMeetRes)wndData.ExData;
            }

            // Results other than friend or couple leave the sprite name empty.
            string sprName = "";
            if (currMeetRes == EMeetRes.EMeetRes_BeFriend)
            {
                sprName = "become_friends";
            }
            else if (currMeetRes == EMeetRes.EMeetRes_BeCouple)
            {
                sprName = "become_lovers";
            }
            tipSpr.spriteName = sprName;


            // The callback is reassigned on every show, so only one Close handler is ever
            // attached.
            anim.OnShow = () =>
            {
                Close();
            };
            anim.Show();
        }

        public static void Create(EMeetRes meetRes)
        {
            UIManager.ShowUISync(UIFlag.ui_come_across, UIFlag.ui_come_across_res, UIFlag.none, false, meetRes);
        }
    }
}
