/*
 * Drives one challenge entry on the challenge screen. InitInfo stores the challenge type and
 * whether it is open, dims the icon and removes the label outline when it is closed, and for an
 * open idol competition turns on a countdown picked from the competition's current phase. A click
 * reports that the challenge is not open, or checks the player's level before requesting idol
 * competition data, or broadcasts ShowChallengeDetailInfo with the type for any other open
 * challenge.
 */
using UnityEngine;
using ClientData;
using Common;
using JallaRa.Network.Utility;

namespace Modules.UI
{

    public class MainItemCtrl : MonoBehaviour
    {
        [SerializeField]
        UITexture itemTex;
        [SerializeField]
        UILabel timeLbl;
        [SerializeField]
        UILabel nameLbl;
        [SerializeField]
        UI_LabelCountDown m_labelTimeCountDown;


        /// <summary>
        /// Exposes the icon texture under this name, so callers get the same widget as itemTex.
        /// </summary>
        public UITexture RedPointParent
        {
            get { return itemTex; }
        }

        bool isOpenActivity;
        ClientData.eChangeType currType;

        public void SetTextture(Texture2D tex)
        {
            itemTex.mainTexture = tex;
        }

        void Awake()
        {
            // The whole entry object is the click target, not just the icon.
            UIEventListener.Get(gameObject).onClick = ClickBG;
        }

        void ClickBG(GameObject go)
        {
            if (isOpenActivity)
            {
                if (currType == ClientData.eChangeType.IdolCompete)
                {
                    // The unlock level comes from level-lock config 998. If that config is absent,
                    // the click does nothing and shows no message.
                    var config = Config_t_levellock.Singleton.GetConfig(998);
                    if (config != null)
                    {
                        if (CSingleton<ClientPlayer>.Singleton.RoleInfo.Level >= config.f_UnlockLevel)
                        {
                            //偶像大赛信息
                            UIMessageMgr.ShowMsgWait(true, "");
                            // The flag is set before SendMsgGetCompeteMessage is called, so it is
                            // already in place when the request goes out.
                            CSingleton<ClientIdol>.Singleton.isEnterCompeteWnd = true;
                            CSingleton<ClientIdol>.Singleton.SendMsgGetCompeteMessage();
                        }
                        else
                        {
                            // Below the unlock level the player gets an OK-only message box with
                            // the required level filled into the localized format.
                            UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("{0}级才能参加偶像大选（完成活跃任务，可快速提升等级）"), config.f_UnlockLevel));
                        }
                    }
                }
                else
                {
                    // Any open challenge other than the idol competition is not handled here. Its
                    // type is broadcast as ShowChallengeDetailInfo for whatever listens.
                    Common.Messenger.Messenger<eChangeType>.Broadcast("ShowChallengeDetailInfo", currType);
                }
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(Localization.Get("Challenge_NotOpen"));
            }
        }

        /// <summary>
        /// 初始化图标信息
        /// </summary>
        /// <param name="changeType">改造战图标</param>
        /// <param name="isOpen">是否开启活动</param>
        public void InitInfo(eChangeType changeType, bool isOpen = false)
        {
            currType = changeType;
            isOpenActivity = isOpen;
            // A closed challenge gets a black-tinted icon and a plain label, and an open one gets
            // a white tint and an eight-way outline.
            itemTex.color = isOpen ? Color.white : Color.black;
            // The enum name itself is the localization key.
            nameLbl.text = Localization.Get(changeType.ToString());
            nameLbl.effectStyle = isOpen ? UILabel.Effect.Outline8 : UILabel.Effect.None;
            // Both time displays are hidden first, so a reused entry loses any countdown from an
            // earlier InitInfo call. Only an open idol competition turns the countdown back on.
            timeLbl.gameObject.SetActive(false);


            m_labelTimeCountDown.cachedGameObject.SetActive(false);
            gameObject.SetActive(true);
            if (isOpen)
            {
                // For an open CasualBattle the early return has the same effect as falling
                // through, because only IdolCompete enables the countdown.
                if (changeType == ClientData.eChangeType.CasualBattle)
                    return;
                if (changeType == ClientData.eChangeType.IdolCompete)
                {
                    m_labelTimeCountDown.cachedGameObject.SetActive(true);
                    SetIdolCompeteTimeTip();
                }
            }
        }

        public void Clear()
        {
            // Only the texture is released, and the name, tint and countdown stay as InitInfo left
            // them.
            itemTex.mainTexture = null;
        }

        public void SetIdolCompeteTimeTip()
        {
            // Each known phase shows the countdown with its own localized prefix and ClientIdol's
            // remaining time, and PlayoffEnd and CompeteCancel share one prefix key. Any other
            // phase hides the countdown.
            switch (CSingleton<ClientIdol>.Singleton.competeType)
            {
                case ClientData.IdolCompeteType.SignUp:
                    //比赛未开始时间提示
                    m_labelTimeCountDown.Show(Localization.Get("IdolSignTimeTip"), CSingleton<ClientIdol>.Singleton.remainTime, true, true);
                    break;
                case ClientData.IdolCompeteType.Compete:
                    //正在比赛期间
                    m_labelTimeCountDown.Show(Localization.Get("IdolCompeteTimeTip"), CSingleton<ClientIdol>.Singleton.remainTime, true, true);
                    break;
                case ClientData.IdolCompeteType.CompeteEnd:
                    //跨服比赛结束
                    m_labelTimeCountDown.Show(Localization.Get("IdolCompeteEndTimeTip"), CSingleton<ClientIdol>.Singleton.remainTime, true, true);
                    break;
                case ClientData.IdolCompeteType.Playoff_8:
                    //正在比赛期间
                    m_labelTimeCountDown.Show(Localization.Get("IdolPlayoffTimeTip_8"), CSingleton<ClientIdol>.Singleton.remainTime, true, true);
                    break;
                case ClientData.IdolCompeteType.PlayoffEnd_8:
                    //跨服比赛结束
                    m_labelTimeCountDown.Show(Localization.Get("IdolPlayoffEndTimeTip_8"), CSingleton<ClientIdol>.Singleton.remainTime, true, true);
                    break;
                case ClientData.IdolCompeteType.Playoff_4:
                    //正在比赛期间
                    m_labelTimeCountDown.Show(Localization.Get("IdolPlayoffTimeTip_4"), CSingleton<ClientIdol>.Singleton.remainTime, true, true);
                    break;
                case ClientData.IdolCompeteType.PlayoffEnd_4:
                    //跨服比赛结束
                    m_labelTimeCountDown.Show(Localization.Get("IdolPlayoffEndTimeTip_4"), CSingleton<ClientIdol>.Singleton.remainTime, true, true);
                    break;
                case ClientData.IdolCompeteType.Playoff_2:
                    //正在比赛期间
                    m_labelTimeCountDown.Show(Localization.Get("IdolPlayoffTimeTip_2"), CSingleton<ClientIdol>.Singleton.remainTime, true, true);
                    break;
                case ClientData.IdolCompeteType.PlayoffEnd_2:
                    //跨服比赛结束
                    m_labelTimeCountDown.Show(Localization.Get("IdolPlayoffEndTimeTip_2"), CSingleton<ClientIdol>.Singleton.remainTime, true, true);
                    break;
                case ClientData.IdolCompeteType.Playoff_1:
                    //正在比赛期间
                    m_labelTimeCountDown.Show(Localization.Get("IdolPlayoffTimeTip_1"), CSingleton<ClientIdol>.Singleton.remainTime, true, true);
                    break;
                case ClientData.IdolCompeteType.PlayoffEnd_1:
                    //跨服比赛结束
                    m_labelTimeCountDown.Show(Localization.Get("IdolPlayoffEndTimeTip_1"), CSingleton<ClientIdol>.Singleton.remainTime, true, true);
                    break;
                case ClientData.IdolCompeteType.PlayoffEnd:
                    //复赛结束
                    m_labelTimeCountDown.Show(Localization.Get("IdolCompeteNextTimeTip"), CSingleton<ClientIdol>.Singleton.remainTime, true, true);
                    break;
                case ClientData.IdolCompeteType.CompeteCancel:
                    //比赛不在报名时间范围内
                    m_labelTimeCountDown.Show(Localization.Get("IdolCompeteNextTimeTip"), CSingleton<ClientIdol>.Singleton.remainTime, true, true);
                    break;
                default:
                    m_labelTimeCountDown.cachedGameObject.SetActive(false);
                    break;
            }
        }
    }
}
