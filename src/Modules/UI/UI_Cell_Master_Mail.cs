/*
 * Shows one mail in the master mailbox and handles its open button. A mail with a non-zero present
 * ID shows its sender and message text, and the open click creates a detail window for it. A mail
 * with present ID zero is described as an experience gift, using the amount from the first master
 * constant row. In that case OnClickOpen passes the mail ID to UI_MasterMailWnd as a one-item
 * reward list. Show must run first, because the click reads the stored mail and window.
 */
using System.Collections.Generic;
using UnityEngine;
using Network;
using JallaRa;
using Modules.UI;

namespace Modules.UI
{
    public class UI_Cell_Master_Mail : MonoBehaviour
    {
        [SerializeField]
        UILabel labelContent;
        [SerializeField]
        UISprite btnOpen;
        [SerializeField]
        UISprite state;

        MasterMailGift mailGift;
        UI_MasterMailWnd baseMailWnd;

        void Awake()
        {
            UIEventListener.Get(btnOpen.gameObject).onClick = OnClickOpen;
        }

        void OnClickOpen(GameObject go)
        {
            // Mails already marked open ignore the click.
            if(!mailGift.isOpen)
            {
                if(mailGift.m_nPresentID != 0)
                {
                    // 前往查看页面
                    UI_MasterMailInfoWnd.CreateUI(mailGift);
                }
                else
                {
                    List<uint> listMail = new List<uint>();
                    listMail.Add(mailGift.m_nID);

                    baseMailWnd.OnSendRewardMsg(listMail);
                }
            }
        }

        public void Show(MasterMailGift gift, UI_MasterMailWnd baseWnd)
        {
            mailGift = gift;
            baseMailWnd = baseWnd;

            bool haveGift = gift.m_nPresentID != 0;
            // The open button is shown only for mails with a present ID.
            btnOpen.gameObject.SetActive(haveGift);
            if (!haveGift)
            {
                Item_t_master_constant masterConstant = Config_t_master_constant.Singleton.Array[0];
                labelContent.text = string.Format(Localization.Get("{0} 向您赠送了 {1} 经验"), gift.m_strSenderName,masterConstant.f_MasterGiveExp);
            }
            else
            {
                labelContent.text = gift.m_strSenderName + ":" + gift.m_strContent;
            }

             
            // Opened mails use icon_mail2 whatever their type. Unopened ones use icon_mail3 with a
            // present and icon_mail1 without. MakePixelPerfect then resizes the sprite to the new
            // image.
            state.spriteName = gift.isOpen ? "icon_mail2" : (haveGift ? "icon_mail3" : "icon_mail1");
            state.MakePixelPerfect();

            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
