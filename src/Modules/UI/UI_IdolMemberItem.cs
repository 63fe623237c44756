/*
 * Shows one idol-group member as a two-sided card. The front holds level, name, charm and a
 * rendered character; the back holds stats, offline and ban time, and action buttons. The window
 * calls Init with the member and itself, and Unity's Start then loads the two background textures,
 * wires the click handlers, sets the buttons and shows the front. Clicking the card runs a
 * coroutine that turns it edge-on, swaps the faces and turns it back. Remove and transfer clicks
 * go back to the window's ShowDialog for confirmation, while the other buttons act directly
 * through client singletons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;
using NewPlayer;

namespace Modules.UI
{
    public class UI_IdolMemberItem : MonoBehaviour
    {
        #region component

        // background
        [SerializeField] private UITexture m_textureBG;

        // front
        [SerializeField] private GameObject m_front;
        [SerializeField] private UILabel m_frontLabelLevel;
        [SerializeField] private UILabel m_frontLabelName;
        [SerializeField] private UILabel m_frontCharm;
        [SerializeField] private UICharacterTextureCtrl m_characterCtrl;

        // back
        [SerializeField] private GameObject m_back;
        [SerializeField] private UILabel m_backLabelName;
        [SerializeField] private UILabel m_backLabelLevel;
        [SerializeField] private UILabel m_backLabelFeel;
        [SerializeField] private UILabel m_backLabelBeat;
        [SerializeField] private UILabel m_backLabelTechnique;
        [SerializeField] private UILabel m_backLabelShape;
        [SerializeField] private UILabel m_backLabelOfflineTime;
        /// <summary>
        /// Ban countdown; hidden when the member has no ban or the group is not the player's own.
        /// </summary>
        [SerializeField] private UI_LabelCountDown m_backLabelBanTime;

        /// <summary>
        /// Lays out the back buttons; RefreshBtnsState sets its cell width for the visible set and
        /// then repositions it.
        /// </summary>
        [SerializeField] private UICenterGrid m_backBtnsCenterGrid;
        [SerializeField] private GameObject m_backBtnDetail;
        [SerializeField] private GameObject m_backBtnAdd;
        [SerializeField] private GameObject m_backBtnChat;
        [SerializeField] private GameObject m_backBtnRemove;
        /// <summary>
        /// The two Cant buttons get no click handler; they show in place of Add or Chat when that
        /// action does not apply.
        /// </summary>
        [SerializeField] private GameObject m_backBtnCantAdd;
        [SerializeField] private GameObject m_backBtnCantChat;
        [SerializeField] private GameObject m_backBtnTransfer;
        #endregion

        /// <summary>
        /// True while the front face shows; CardReverse also uses it to pick the turning direction.
        /// </summary>
        private bool m_isFront = false;
        /// <summary>
        /// Set while a flip runs, so clicks are ignored until the flip ends.
        /// </summary>
        private bool m_isReverse = false;
        private Transform m_trans;

        /// <summary>
        /// Member shown by this card; set by Init and read by the window, for example for the name
        /// in OnMemberOut.
        /// </summary>
        public ClientIdolMemberInfo item;
        private UI_IdolMemberWnd m_wnd;
        /// <summary>
        /// Model made and later destroyed by the window; this card only points its texture control
        /// at it.
        /// </summary>
        private UIPlayer m_selfCharacter;

        /// <summary>
        /// Each card loads and releases its own copies of both backgrounds, in Start and OnDestroy.
        /// </summary>
        private Common.MainImageAssetItem m_frontTextureAsset;
        private Common.MainImageAssetItem m_backTextureAsset;
        private Texture m_frontTexture;
        private Texture m_backTexture;

        /// <summary>
        /// RefreshBtnsState reads item and m_wnd, which only Init sets, so Init has to run before
        /// this; the window calls it right after instantiating the prefab.
        /// </summary>
        void Start()
        {
            m_trans = transform;

            if (m_frontTextureAsset == null)
            {
                m_frontTextureAsset = new Common.MainImageAssetItem("UI_BG/", "IdolMemberItem_1", true);
                // Loading is asynchronous, and ShowFront may already have set a null texture, so
                // the callback applies the front texture only if the front is still showing.
                m_frontTextureAsset.Load(delegate ()
                {
                    m_frontTexture = m_frontTextureAsset.TexObject;
                    if (m_isFront == true)
                    {
                        m_textureBG.mainTexture = m_frontTexture;
                    }
                });
            }

            if (m_backTextureAsset == null)
            {
                m_backTextureAsset = new Common.MainImageAssetItem("UI_BG/", "IdolMemberItem_2", true);
                // The back texture is only stored; ShowBack picks it up on the next flip.
                m_backTextureAsset.Load(delegate ()
                {
                    m_backTexture = m_backTextureAsset.TexObject;
                });
            }

            UIEventListener.Get(gameObject).onClick = OnClickedCard;
            UIEventListener.Get(m_backBtnDetail).onClick = OnClickedDetail;
            UIEventListener.Get(m_backBtnAdd).onClick = OnClickedAdd;
            UIEventListener.Get(m_backBtnChat).onClick = OnClickedChat;
            UIEventListener.Get(m_backBtnRemove).onClick = OnClickedRemove;
            UIEventListener.Get(m_backBtnTransfer).onClick = OnClickedTransfer;

            RefreshBtnsState();
            ShowFront();
        }

        /// <summary>
        /// Fills both faces from the member data; offline and ban rows appear only when the window
        /// shows the player's own group.
        /// </summary>
        public void Init(ClientIdolMemberInfo item, UI_IdolMemberWnd wnd)
        {
            this.item = item;
            m_wnd = wnd;

            m_frontLabelLevel.text = item.idolLevel.ToString();
            m_frontLabelName.text = item.name.ToString();
            m_frontCharm.text = string.Format(Localization.Get("IdolCharm"), item.charm.ToString());

            m_backLabelName.text = item.name.ToString();
            m_backLabelLevel.text = item.idolLevel.ToString();
            m_backLabelFeel.text = item.feel.ToString();
            m_backLabelBeat.text = item.beat.ToString();
            m_backLabelTechnique.text = item.technique.ToString();
            m_backLabelShape.text = item.shape.ToString();

            if (wnd.isMineGroup == true)
            {
                // Hiding the label's parent removes the whole offline row. It is hidden for the
                // player's own card and for online members, so only offline members other than the
                // player get text from GetPlayerLeftTime, with offlineTime cast to int.
                if (item.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    m_backLabelOfflineTime.cachedTransform.parent.gameObject.SetActive(false);
                }
                else if (item.isOnline == true)
                {
                    m_backLabelOfflineTime.cachedTransform.parent.gameObject.SetActive(false);
                }
                else
                {
                    m_backLabelOfflineTime.text = FriendCommonDef.GetPlayerLeftTime((int)item.offlineTime);                  
                }

                // ban
                int banLeftTime;
                // IsBan returns the remaining time through banLeftTime. A value of 360000 or more
                // selects the playoff ban text; a smaller one, such as 500, selects the ban tip
                // text and passes two extra true flags to the countdown.
                if (item.IsBan(out banLeftTime) == true)
                {
                    if (banLeftTime >= 360000)
                    {
                        m_backLabelBanTime.Show(Localization.Get("IdolPlayoffBan"), banLeftTime);              
                    }
                    else
                    {
                        m_backLabelBanTime.Show(Localization.Get("IdolBanTip"), banLeftTime, true, true);              
                    }
                }
                else
                {
                    m_backLabelBanTime.cachedGameObject.SetActive(false);
                }
            }
            else
            {
                m_backLabelOfflineTime.cachedTransform.parent.gameObject.SetActive(false);
                m_backLabelBanTime.cachedGameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Null is ignored, leaving the character control hidden. The role camera is sized to the
        /// texture's width and height, so the render matches the card's texture area.
        /// </summary>
        public void ShowCharacter(UIPlayer character)
        {          
            if (character != null)
            {
                m_selfCharacter = character;
                m_selfCharacter.CreateRoleCamera(m_characterCtrl.ui_Tx.width, m_characterCtrl.ui_Tx.height);
                m_characterCtrl.TargetPlayer = m_selfCharacter;
                m_characterCtrl.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Hides every back button except Detail, then turns on a set for the viewer. The player's
        /// own card gets the two Cant buttons at width 80. A group leader looking at another member
        /// gets Chat, Add or CantAdd, Remove and Transfer at width 56. Anyone else, including
        /// viewers of another group, gets Chat and Add or CantAdd at width 100. The window calls
        /// this again when the leader changes.
        /// </summary>
        public void RefreshBtnsState()
        {
            m_backBtnDetail.SetActive(true);
            m_backBtnAdd.SetActive(false);
            m_backBtnChat.SetActive(false);
            m_backBtnRemove.SetActive(false);
            m_backBtnCantAdd.SetActive(false);
            m_backBtnCantChat.SetActive(false);
            m_backBtnTransfer.SetActive(false);

            if (m_wnd.isMineGroup == true)
            {
                if (item.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID) // self
                {
                    if (item.isLeader == true)
                    {
                        m_backBtnCantChat.SetActive(true);
                        m_backBtnCantAdd.SetActive(true);
                    }
                    else
                    {
                        m_backBtnCantChat.SetActive(true);
                        m_backBtnCantAdd.SetActive(true);
                    }

                    m_backBtnsCenterGrid.cellWidth = 80f;
                }
                else if (CSingleton<ClientIdol>.Singleton.isLeader == true)
                {
                    m_backBtnChat.SetActive(true);

                    // Friends get CantAdd and others get Add, so only one of the two shows.
                    if (CSingleton<ClientFriend>.Singleton.IsFriend(item.roleId) == true)
                    {
                        m_backBtnCantAdd.SetActive(true);
                    }
                    else
                    {
                        m_backBtnAdd.SetActive(true);
                    }
                    m_backBtnRemove.SetActive(true);
                    m_backBtnTransfer.SetActive(true);

                    m_backBtnsCenterGrid.cellWidth = 56f;
                }
                else
                {
                    m_backBtnChat.SetActive(true);

                    if (CSingleton<ClientFriend>.Singleton.IsFriend(item.roleId) == true)
                    {
                        m_backBtnCantAdd.SetActive(true);
                    }
                    else
                    {
                        m_backBtnAdd.SetActive(true);
                    }

                    m_backBtnsCenterGrid.cellWidth = 100f;
                }
            }
            else
            {           
                m_backBtnChat.SetActive(true);

                if (CSingleton<ClientFriend>.Singleton.IsFriend(item.roleId) == true)
                {
                    m_backBtnCantAdd.SetActive(true);
                }
                else
                {
                    m_backBtnAdd.SetActive(true);
                }

                m_backBtnsCenterGrid.cellWidth = 100f;
            }

            // Runs after all SetActive calls so the grid lays out the final set with the new cell
            // width.
            m_backBtnsCenterGrid.Reposition();
        }

        /// <summary>
        /// Blacklisted roles stop here with a tip. Otherwise the member window's root is hidden and
        /// a profile window opens with ui_idol_member as its origin flag: the personal window for
        /// the player's own card, the other-player window for anyone else.
        /// </summary>
        private void OnClickedDetail(GameObject go)
        {
            if (CSingleton<ClientFriend>.Singleton.IsInBlackList(item.roleId) == true)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
                return;
            }

            UIManager.GetUIWnd(UIFlag.ui_idol_member).CachedGameObject.SetActive(false);

            if (item.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                UI_PersonalInfoNewWnd.Create(UIFlag.ui_idol_member, null);
            }
            else
            {
                UI_OtherPlayerInfoNewWnd.Create(UIFlag.ui_idol_member, item.roleId);
            }           
        }

        private void OnClickedAdd(GameObject go)
        {
            // Sex and name are sent along with the friend request; the buttons are not refreshed
            // here.
            CSingleton<ClientFriend>.Singleton.FriendApply(item.roleId, item.sex, item.name);
        }

        private void OnClickedChat(GameObject go)
        {
            // Offline members get a not-online tip before the blacklist is checked. Online members
            // who are not blacklisted open the chat window over ui_world, with a private chat
            // target built from roleId, name and sex.
            if (item.isOnline == true)
            {
                if (CSingleton<ClientFriend>.Singleton.IsInBlackList(item.roleId) == true)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
                    return;
                }

                ChatParam param = new ChatParam(item.roleId, item.name, 0, false, item.sex);
                UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.ui_world, false, param);                 
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById("Chat_Priv_NotOnLine");
            }
        }

        private void OnClickedRemove(GameObject go)
        {
            // Remove and transfer only ask the window to confirm; the window sends the request.
            m_wnd.ShowDialog(IdolDialogType.RemoveMember, item.roleId, item.name);
        }

        private void OnClickedTransfer(GameObject go)
        {
            m_wnd.ShowDialog(IdolDialogType.ChangeLeader, item.roleId, item.name);
        }

        private void OnClickedCard(GameObject go)
        {
            // Clicks that arrive during a flip are dropped.
            if (m_isReverse == false)
            {
                m_isReverse = true;
                StartCoroutine(CardReverse());
            }
        }

        /// <summary>
        /// Each frame turns 10 degrees. Frames 1 to 9 turn toward 90 degrees, the faces swap at
        /// frame 9, and frames 10 to 18 turn back, so the flip takes 18 frames.
        /// </summary>
        IEnumerator CardReverse()
        {
            int count = 0;
            int step = 10;

            while (m_isReverse)
            {
                // The direction comes from m_isFront, which changes at the midpoint. The second
                // half therefore turns the other way: +90 then -90 when starting from the front,
                // leaving the rotation where it began.
                m_trans.Rotate(Vector3.up * step * (m_isFront ? 1 : -1));

                // At count 9 the card is edge-on, so the swap happens while neither face is
                // visible.
                if (++count == 90 / step)
                {
                    if(m_isFront == true)
                    {
                        ShowBack();
                    }
                    else
                    {
                        ShowFront();
                    }                 
                }

                // Count 18 clears the flag, so a new click can start another flip.
                if (count == 180 / step)
                {
                    m_isReverse = false;
                    break;
                }

                yield return null;
            }
        }

        private void ShowFront()
        {
            m_textureBG.mainTexture = m_frontTexture;
            m_isFront = true;
            m_front.SetActive(true);
            m_back.SetActive(false);
        }

        private void ShowBack()
        {
            m_textureBG.mainTexture = m_backTexture;
            m_isFront = false;
            m_front.SetActive(false);
            m_back.SetActive(true);
        }

        /// <summary>
        /// Drops the texture references before destroying each asset and clears the background. It
        /// also hides the character control, whose model the window destroys separately.
        /// </summary>
        void OnDestroy()
        {
            if (m_frontTextureAsset != null)
            {
                m_frontTexture = null;
                m_frontTextureAsset.Destroy();
                m_frontTextureAsset = null;
            }

            if (m_backTextureAsset != null)
            {
                m_backTexture = null;
                m_backTextureAsset.Destroy();
                m_backTextureAsset = null;
            }

            m_textureBG.mainTexture = null;
            m_characterCtrl.gameObject.SetActive(false);
        }
    }
}
