/*
 * Fills the couple tab of another player's profile. Reset receives the profile and a callback that
 * decides which model the parent window shows. For a single player it passes null back; otherwise
 * it requests the partner's info through the shared "GetOtherRoleInfo" message. That reply builds
 * a two-character AnimationCouple and loads a ring effect when married, while a separate
 * couple-info request fills the heads, declarations, anniversary and intimacy. The partner info
 * and the couple animation are cached, so later Resets reuse them until Dispose clears them.
 */
using Common;
using Common.Messenger;
using ClientData; using NewPlayer;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_OtherPlayer_Couple : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_CoupleRoot;
        [SerializeField]
        private GameObject m_SearchCouple;
        [SerializeField]
        private GameObject m_BtnExpressLove;
        [SerializeField]
        private GameObject m_BtnDiary;
        [SerializeField]
        private GameObject m_RingEffect;
        [SerializeField]
        private UI_PlayerHead m_PlayerHeadLeft;
        [SerializeField]
        private UI_PlayerHead m_PlayerHeadRight;
        [SerializeField]
        private UILabel m_labelIntimacyLevel;
        [SerializeField]
        private UISlider m_BarIntimacyExp;
        [SerializeField]
        private UILabel m_labelIntimacyExp;
        [SerializeField]
        private UILabel m_labelLoveDeclarationLeft;
        [SerializeField]
        private UILabel m_labelLoveDeclarationRight;
        [SerializeField]
        private UILabel m_labelMarryDate;

        /// <summary>
        /// Ring effect asset, loaded at most once: ShowRing does nothing while this is non-null,
        /// and Dispose destroys it.
        /// </summary>
        private EffectAssetItem effectRing;
        /// <summary>
        /// Instance of the ring prefab, parented under m_RingEffect.
        /// </summary>
        private GameObject ring;
        /// <summary>
        /// Profile being shown; ResetContent overwrites it.
        /// </summary>
        private OtherPlayerInfo m_selfInfo;
        /// <summary>
        /// Partner profile. It is null until the reply arrives and again after Dispose, and Reset
        /// uses that null to decide whether to request it.
        /// </summary>
        private OtherPlayerInfo m_otherInfo;

        /// <summary>
        /// Added as a component when the partner reply arrives; holds Character and
        /// CoupleCharacter.
        /// </summary>
        private AnimationCouple m_animCouple;
        /// <summary>
        /// Latest callback from Reset; the couple animation's ready callback calls it.
        /// </summary>
        private Action<UIPlayer> m_howToShowCharacter;

        private UI_OtherPlayerInfoNewWnd m_parent;
        private CCoupleInfo m_CoupleInfo;
        private CoupleDiary m_CoupleDiary;
        /// <summary>
        /// Profile from the last Reset; ClickExpressLove uses its role ID.
        /// </summary>
        private OtherPlayerInfo m_showInfo;
        
        private void Awake()
        {
            UIEventListener.Get(m_BtnDiary).onClick += ClickOpenDiary;
            UIEventListener.Get(m_BtnExpressLove).onClick += ClickExpressLove;
        }

        public void Init(UI_OtherPlayerInfoNewWnd parent)
        {
            m_parent = parent;
        }

        /// <summary>
        /// Takes one of three paths. A single player gets content without a partner, and null is
        /// passed back so the parent shows the own model. If the partner is cached, the couple's
        /// Character is passed back at once and the content and ring are refreshed. Otherwise a
        /// listener is added and the partner is requested by CoupleID, with OnGetPlayerInfoRes
        /// finishing the work.
        /// </summary>
        public void Reset(OtherPlayerInfo otherPlayerInfo, Action<UIPlayer> howToShowCharacter)
        {
            m_howToShowCharacter = howToShowCharacter;
            m_showInfo = otherPlayerInfo;
            if (otherPlayerInfo.IsSingle)
            {
                ResetContent(otherPlayerInfo, null);
                howToShowCharacter(null);
            }
            else
            {
                if (m_otherInfo != null)
                {
                    // m_otherInfo and m_animCouple are both set in OnGetPlayerInfoRes and both
                    // cleared in Dispose.
                    howToShowCharacter(m_animCouple.Character);

                    ResetContent(otherPlayerInfo, m_otherInfo);
                    
                    // Counts as married when the partner is not single and its CoupleDayData is
                    // positive.
                    bool isMarried = !m_otherInfo.IsSingle && m_otherInfo.CoupleDayData > 0;
                    ShowRing(isMarried, m_otherInfo);
                }
                else
                {
                    m_selfInfo = otherPlayerInfo;
                    Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
                    CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(otherPlayerInfo.CoupleID);
                }
            }
        }
        
        /// <summary>
        /// Loads the ring only when married with a nonzero RingID, and only while effectRing is
        /// still null. The prefab name comes from the marry-ring config entry for RingID. Once
        /// loaded, the prefab is instantiated under m_RingEffect at unit scale and zero offset,
        /// given a sorting component, and this panel is activated.
        /// </summary>
        public void ShowRing(bool isMarried, OtherPlayerInfo playerInfo)
        {
            if (isMarried && playerInfo.RingID != 0)
            {
                if (effectRing == null)
                {
                    effectRing = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Ring, Config_t_marry_ring.Singleton.configDic[playerInfo.RingID].f_RingEffect);
                    effectRing.Load(() =>
                    {
                        ring = (GameObject)GameObject.Instantiate(effectRing.Prefab);
                        ring.SetActive(true);
                        ring.transform.parent = m_RingEffect.transform;
                        ring.AddComponent<UISelfParticalEffectAutoSort>();
                        ring.transform.localScale = Vector3.one;
                        gameObject.SetActive(true);
                        ring.transform.localPosition = Vector3.zero;
                    });
                }
            }
        }
        
        /// <summary>
        /// Removes its listener first, so only one reply is taken. Builds the couple animation from
        /// both profiles' models and equipment plus the self profile's CoupleActions. When the
        /// animation is ready, a horse card on the self profile puts that card's item on the main
        /// character; if this yields a vehicle, the partner boards it as a passenger. The main
        /// character is then handed to the parent.
        /// </summary>
        private void OnGetPlayerInfoRes(ClientData.OtherPlayerInfo info)
        {
            Messenger<ClientData.OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
            m_otherInfo = info;

            ResetContent(m_selfInfo, info);

            m_animCouple =gameObject.AddComponent<AnimationCouple>();
            // isShowMount is also passed to the animation's Reset as its last argument.
            bool isShowMount = m_selfInfo.HorseCardID != 0;
            ClientItemData _data = null;
            m_animCouple.Reset(m_selfInfo.ModelID, m_selfInfo.Equip, m_otherInfo.ModelID, m_otherInfo.Equip, m_selfInfo.CoupleActions, () =>
            {
                if (isShowMount)
                {
                    Item_t_animation_card config = Config_t_animation_card.Singleton.GetConfig(m_selfInfo.HorseCardID);
                    if (config != null)
                    {
                        _data = ClientItemData.CreateItem(config.f_item);
                    }
                    
                    if (_data != null)
                    {
                        m_animCouple.Character.PutOnOneCostumes(_data, true);
                        if (m_animCouple.Character.model.CurrentVehicle != null)
                        {
                            m_animCouple.CoupleCharacter.model.PassengerOnVehicle(m_animCouple.Character.model.CurrentVehicle);
                        }
                    }
                }
                
                m_howToShowCharacter(m_animCouple.Character);
            }, isShowMount);

            bool isMarried = !m_selfInfo.IsSingle && m_selfInfo.CoupleDayData != 0;
            ShowRing(isMarried,m_selfInfo);
        }

        /// <summary>
        /// Sets visibility from two facts: whether the shown player is single, and whether the
        /// local player has couple data. The couple root shows only when the shown player has a
        /// partner, and search and express-love show only when both players are single. For a
        /// partnered player with partner info, it then requests couple info by the shown player's
        /// role ID and fills the heads and intimacy in the reply.
        /// </summary>
        private void ResetContent(OtherPlayerInfo selfInfo, OtherPlayerInfo coupleInfo)
        {
            m_selfInfo = selfInfo;
            m_otherInfo = coupleInfo;
            bool bSingle = selfInfo.IsSingle;
            bool bSelfSingle = CSingleton<ClientCouple>.Singleton.CoupleInfo == null;

            if (bSelfSingle && bSingle)
            {
                m_CoupleRoot.SetActive(false);
                m_SearchCouple.SetActive(true);
                m_BtnExpressLove.SetActive(true);
            }
            else if (bSelfSingle && !bSingle)
            {
                m_CoupleRoot.SetActive(true);
                m_SearchCouple.SetActive(false);
                m_BtnExpressLove.SetActive(false);
            }
            else if (!bSelfSingle && !bSingle)
            {
                m_CoupleRoot.SetActive(true);
                m_SearchCouple.SetActive(false);
                m_BtnExpressLove.SetActive(false);
            }
            else if (!bSelfSingle && bSingle)
            {
                m_CoupleRoot.SetActive(false);
                m_SearchCouple.SetActive(false);
                m_BtnExpressLove.SetActive(false);
            }
            
            //情侣日记开关
            if (CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_CoupleDiary))
            {
                // The diary button shows only when the switch is open and the shown player is not
                // single.
                m_BtnDiary.SetActive(!bSingle);
            }
            else
            {
                m_BtnDiary.SetActive(false);
            }

            if (bSingle)
            {
                return;
            }
            // The heads need the partner's profile, so without it the method logs and stops before
            // sending the request.
            if (!bSingle && coupleInfo == null)
            {
                Debug.LogError("!single && coupleInfo == null");
                return;
            }
            
            UIMessageMgr.ShowMsgWait(true, "");
            Common.AppInterface.ClientHandle.SendMsg_Couple_GetCoupleInfo(selfInfo.RoleID, (r) =>
            {
                UIMessageMgr.ShowMsgWait(false, "");
                m_CoupleInfo = r.m_coupleInfo;
                m_CoupleDiary = r.m_coupleDiary;
                // A VIP level of 0 is passed when the player hides their VIP status.
                m_PlayerHeadLeft.Reset(selfInfo.RoleID, selfInfo.SereverID, selfInfo.IsHideVIP ? 0 : selfInfo.VipLevel, selfInfo.RoleSex, selfInfo.Name, selfInfo.Level, selfInfo.HeadFrame);
                m_PlayerHeadRight.Reset(coupleInfo.RoleID, coupleInfo.SereverID, coupleInfo.IsHideVIP ? 0 : coupleInfo.VipLevel, coupleInfo.RoleSex, coupleInfo.Name, coupleInfo.Level,coupleInfo.HeadFrame);
                
                m_PlayerHeadLeft.Show = true;
                m_PlayerHeadRight.Show = true;

                {//亲密度
                    m_labelLoveDeclarationLeft.text = UI_CoupleInfo.GetDeclaration(r.m_coupleInfo, selfInfo.RoleID);
                    m_labelLoveDeclarationRight.text = UI_CoupleInfo.GetDeclaration(r.m_coupleInfo, coupleInfo.RoleID);
                    
                    bool isMarried = !selfInfo.IsSingle && selfInfo.CoupleDayData != 0;
                    m_labelMarryDate.transform.parent.gameObject.SetActive(isMarried);
                    if (isMarried)
                    {
                        // CoupleDayData is an integer date converted by CommonFunc and printed
                        // zero-padded as YYYY/MM/DD.
                        DateTime dt = CommonFunc.ConvertIntDateTime(selfInfo.CoupleDayData);
                        string sAniversaryDate = string.Format("{0}/{1}/{2}", dt.Year.ToString("D4"), dt.Month.ToString("D2"), dt.Day.ToString("D2"));
                        m_labelMarryDate.text = sAniversaryDate;
                    }

                    uint nMaxExp;
                    uint nCurExp; 
                    // Splits total intimacy into a level and the progress within it. The bar fills
                    // to nCurExp/nMaxExp; for example, 30 of 120 fills a quarter and reads 30/120.
                    uint nlevel = UI_CoupleInfo.CalcIntimacyLevel((uint)r.m_coupleInfo.m_nIntimacy, out nCurExp, out nMaxExp);
                    m_labelIntimacyLevel.text = string.Format(Localization.Get("LV{0}"), nlevel);
                    m_BarIntimacyExp.value = nCurExp / (float)nMaxExp;
                    m_labelIntimacyExp.text = string.Format("{0}/{1}", nCurExp, nMaxExp);
                }

            });
        }
        
        /// <summary>
        /// Clears the partner profile so the next non-single Reset requests it again. Also destroys
        /// the couple animation, the ring asset and the ring instance, but keeps m_selfInfo and the
        /// couple data.
        /// </summary>
        public void Dispose()
        {
            m_otherInfo = null;
            if (m_animCouple)
            {
                m_animCouple.Destroy();
                m_animCouple = null;
            }
            if (effectRing != null)
            {
                effectRing.Destroy();
                effectRing = null;
            }
            if (ring != null)
            {
                Destroy(ring);
                ring = null;
            }
        }

        /// <summary>
        /// Builds diary name data keyed by role ID. A mixed-sex couple colours the Boy (24,170,255)
        /// and the other (255,59,128). A same-sex couple colours the higher role ID (222,152,42)
        /// and the lower (84,154,1).
        /// </summary>
        private void ClickOpenDiary(GameObject go)
        {
            var roleData = new Dictionary<uint, UI_LoverDiaryWnd.DiaryRoleData>();
            roleData[m_selfInfo.RoleID] = new UI_LoverDiaryWnd.DiaryRoleData();        
            roleData[m_selfInfo.RoleID].roleID = m_selfInfo.RoleID;
            roleData[m_selfInfo.RoleID].name = m_selfInfo.Name;
            
            roleData[m_otherInfo.RoleID] = new UI_LoverDiaryWnd.DiaryRoleData();
            roleData[m_otherInfo.RoleID].roleID = m_otherInfo.RoleID;
            roleData[m_otherInfo.RoleID].name = m_otherInfo.Name;

            if (m_selfInfo.RoleSex != m_otherInfo.RoleSex)
            {
                if (m_selfInfo.RoleSex == (byte) ClientData.Sex_Type.Boy)
                {
                    roleData[m_selfInfo.RoleID].nameColor = new Color32(24, 170, 255, 255);
                    roleData[m_otherInfo.RoleID].nameColor = new Color32(255, 59, 128, 255);
                }
                else
                {
                    roleData[m_otherInfo.RoleID].nameColor = new Color32(24, 170, 255, 255);
                    roleData[m_selfInfo.RoleID].nameColor = new Color32(255, 59, 128, 255);
                }
            }
            else
            {
                if (m_selfInfo.RoleID > m_otherInfo.RoleID)
                {
                    roleData[m_selfInfo.RoleID].nameColor = new Color32(222, 152, 42, 255);
                    roleData[m_otherInfo.RoleID].nameColor = new Color32(84, 154, 1, 255);
                }
                else
                {
                    roleData[m_otherInfo.RoleID].nameColor = new Color32(222, 152, 42, 255);
                    roleData[m_selfInfo.RoleID].nameColor = new Color32(84, 154, 1, 255);
                }
            }
            
            UI_LoverDiaryWnd.CreateWnd(false, m_CoupleInfo, m_CoupleDiary, roleData);
        }
        /// <summary>
        /// Opens the express-love window for the shown player if that player is online; otherwise
        /// shows a localized tip.
        /// </summary>
        private void ClickExpressLove(GameObject go)
        {
            if (UI_ExpressLoveWnd.IsOnline(m_showInfo.RoleID))
            {
                UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_express_love, UIFlag.ui_other_player_info_new, false, 
                    m_showInfo.RoleID, UIFlag.none);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家不在线"));
            }
        }
    }
}
